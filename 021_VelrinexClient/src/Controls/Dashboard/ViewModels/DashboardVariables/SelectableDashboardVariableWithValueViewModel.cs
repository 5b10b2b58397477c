/*
 * Presents a dashboard variable whose value is picked from a database object, wrapping a
 * SelectableDashboardVariableWithValueModel kept in the base view model. Its properties store
 * state and raise change notifications for the bound view. Field and SelectedDatabaseObjectName
 * resolve their values through fallback chains over this view model and the variable model.
 * Desktop must be set before ConnectorDataTable or GetAvailableFilters is used, as both read its
 * Connector. The parameter constructor fills the model, displayed field and database object, and
 * the selection command records the last chosen item's identifier as text.
 */
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Types;
using String = System.String;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables
{
    public class SelectableDashboardVariableWithValueViewModel : DashboardVariableWithValueViewModel
    {
        /// <summary>
        /// The desktop supplies the server connector that ConnectorDataTable and
        /// GetAvailableFilters read.
        /// </summary>
        public IParent Desktop
        {
            get { return desktop; }
            set
            {
                desktop = value;
                OnPropertyChanged("DashboardAggregatedFiltersList");
            }
        }

        /// <summary>
        /// A new table object is built on every read from the current connector and DatabaseObject,
        /// so a change to either takes effect on the next access.
        /// </summary>
        public ServerConnectorDataTable ConnectorDataTable
        {
            get
            {
                return new ServerConnectorDataTable(Desktop.Connector, DatabaseObject);
            }
        }

        public string DatabaseObject
        {
            get { return databaseObject; }
            set
            {
                databaseObject = value;
                OnPropertyChanged(nameof(DatabaseObject));
            }
        }

        public cField DisplayedField
        {
            get { return displayedField; }
            set
            {
                displayedField = value;
                OnPropertyChanged(nameof(DisplayedField));
            }
        }

        public cField DefaultDisplayedField
        {
            get { return VariableModel.DefaultDisplayField; }
        }
        public cField Field
        {
            get
            {
                // Fallback order is the explicit display field, then the default from
                // the variable model, then a placeholder string field. A field with a null name
                // counts as unset.
                if (DisplayedField != null && DisplayedField.Name != null) return DisplayedField;
                // For example, a DisplayedField whose Name is null and a default named Customer
                // yields the default; if both names are null, the placeholder text field is
                // returned.
                if (DefaultDisplayedField != null && DefaultDisplayedField.Name != null) return DefaultDisplayedField;
                return new cField("select value", eFieldType.Text);
            }
        }

        public string SelectedDatabaseObjectName
        {
            get
            {
                if (VariableModel == null)
                    return null;
                if (VariableModel.SelectedDatabaseObjectName == null && VariableModel.SelectedDatabaseObject == null)
                    return null;
                // An empty SelectedDatabaseObjectName with a selected object named Orders passes
                // the check above and returns Orders from the next branch; an empty name with no
                // object reaches the final return and gives null.
                if (!String.IsNullOrEmpty(VariableModel.SelectedDatabaseObjectName))
                    return VariableModel.SelectedDatabaseObjectName;
                if (VariableModel.SelectedDatabaseObject != null)
                    return VariableModel.SelectedDatabaseObject.Name;
                return null;
            }
            set
            {
                // The setter writes into the variable model without the null check the getter makes.
                VariableModel.SelectedDatabaseObjectName = value;
                OnPropertyChanged(nameof(SelectedDatabaseObjectName));
            }
        }

        /// <summary>
        /// Created on first read and reused after that; its can-execute check always returns true,
        /// so the command is never disabled.
        /// </summary>
        public RelayCommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new RelayCommand(SelectionChanged, ()=>true));

        public SelectableDashboardVariableWithValueModel VariableModel
        {
            // The as cast yields null when the base model is of another type, so members that read
            // through this property need a SelectableDashboardVariableWithValueModel to be set.
            get { return base.VariableModel as SelectableDashboardVariableWithValueModel; }
            set
            {
                base.VariableModel = value;
                OnPropertyChanged(nameof(VariableModel));
            }
        }

        /// <summary>
        /// Reads the filter through the base model directly, so it does not depend on the cast done
        /// in VariableModel.
        /// </summary>
        public cFilter SelectionBoxFilter => base.VariableModel.SelectionBoxFilter;
        public cFilter CalculatedSelectionBoxFilter
        {
            get { return calculatedSelectionBoxFilter; }
            set
            {
                calculatedSelectionBoxFilter = value;
                OnPropertyChanged(nameof(CalculatedSelectionBoxFilter));
            }
        }

        public async Task<IEnumerable<SettingObjectModel>> GetAvailableFilters()
        {
            // Fetches all filter settings for DatabaseObject, then keeps only those whose GUID
            // appears in the variable's SelectedFilters. The result is lazily evaluated, so the list
            // is checked when the caller enumerates it.
            var result = await Desktop.Connector.GetSettingObjectsAsync(DatabaseObject, String.Empty, SettingType.FILTERS, false, false);
            return result.Where(a => VariableModel.SelectedFilters.Any(sf=> sf.GUID == a.GUID));
        }

        public SelectableDashboardVariableWithValueViewModel() : base() {}

        public SelectableDashboardVariableWithValueViewModel(VariableViewModelParametersWrapper variableParameters) :
            base(variableParameters)
        {
            // Each assignment goes through the public setter, so change notifications fire during
            // construction.
            VariableModel = variableParameters.VariableWithValueModel as SelectableDashboardVariableWithValueModel;
            DisplayedField = variableParameters.DisplayedField;
            DatabaseObject = variableParameters.DatabaseObject;
            optionalObjects = variableParameters.OptionalAssociatedDatabaseObjects;
            adaptableWithStandardFilter = variableParameters.AdaptableWithStandardFilter;
        }

        private string databaseObject;
        private cField displayedField;
        private IEnumerable<string> optionalObjects;
        private bool adaptableWithStandardFilter;
        private string onSelectOfItem;
        private Interfaces.IParent desktop;

        /// <summary>
        /// Returns selectionModeIsMulti, which only this class can change through the private
        /// setter.
        /// </summary>
        public bool EnableMultiSelect
        {
            get { return selectionModeIsMulti; }
            private set { selectionModeIsMulti = value; }
        }

        /// <summary>
        /// The guid of the item last selected in the editor, as text (set by SelectionChangedCommand).
        /// </summary>
        public string OnSelectOfItem
        {
            get { return onSelectOfItem; }
            set
            {
                onSelectOfItem = value;
                OnPropertyChanged(nameof(OnSelectOfItem));
            }
        }

        private void SelectionChanged(object guid)
        {
            // The command parameter must be non-null, since ToString is called on it directly; the
            // text replaces OnSelectOfItem and notifies bindings.
            OnSelectOfItem = guid.ToString();
        }

        static SelectableDashboardVariableWithValueViewModel()
        {
            // The static constructor sets the shared Separator to a comma before any instance is
            // created; as a public static field it can be reassigned, and the new value then
            // applies to every instance.
            Separator = ',';
        }

        private RelayCommand selectionChangedCommand;
        public static char Separator;
        private cFilter calculatedSelectionBoxFilter;
        private bool selectionModeIsMulti;

    }
}
