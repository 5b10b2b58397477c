using System;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables
{
    /// <summary>
    /// ViewModel <see cref="DashboardVariableWithValueModel"/>.
    /// </summary>
    public partial class DashboardVariableWithValueViewModel : DashboardVariableViewModel
    {
        /// <summary>
        /// Set only through Grid; assigning it raises a change notice for Value so bindings re-read
        /// the value against the new grid.
        /// </summary>
        private VelrinexGrid grid;

        /// <summary>
        /// Set by the Value setter and never cleared here; once true, Value returns the stored
        /// value even when it is null, so a cleared entry does not snap back to the default.
        /// </summary>
        private bool isValueDirty;

        /// <summary>
        /// Grid, auf dem das Control aufgezeichnet werden soll.
        /// </summary>
        public VelrinexGrid Grid
        {
            get => this.grid;
            set
            {
                this.grid = value;
                this.OnPropertyChanged(nameof(this.Value));
            }
        }

        /// <summary>
        /// Wert des GridControls.
        /// </summary>
        public object Value
        {
            get 
            {
                // The default is used only while no value is stored, a default exists and the user
                // has not yet written a value.
                if (this.VariableModel.Value != null || this.VariableModel.DefaultValue == null || this.isValueDirty)
                {
                    return this.VariableModel.Value;
                }

                // A new converter is built on each read, so the default is converted again every
                // time and is never written back into the model.
                return new DashboardVariableToDefaultValueConverter(this.Connector).Convert(this.VariableModel.DefaultValue, null, null, null);
            }

            set
            {
                this.VariableModel.Value = value;
                this.isValueDirty = true;
                this.OnPropertyChanged(nameof(this.Value));
            }
        }

        /// <summary>
        /// ViewModel model
        /// </summary>
        public DashboardVariableWithValueModel VariableModel
        {
            // The cast throws if Model holds a different model type; subclasses depend on this
            // getter for the typed model.
            get => (DashboardVariableWithValueModel)base.VariableModel;
            set
            {
                base.VariableModel = value;
                this.OnPropertyChanged(nameof(this.VariableModel));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardVariableWithValueViewModel"/> class.
        /// </summary>
        public DashboardVariableWithValueViewModel()
        {
        }

        /// <summary>
        /// Takes the variable with its value, the connection and the grid from the parameters.
        /// </summary>
        public DashboardVariableWithValueViewModel(VariableViewModelParametersWrapper variableParameters)
        {
            this.Connector = variableParameters.Connector;
            this.VariableModel = variableParameters.VariableWithValueModel;
            this.Grid = variableParameters.Grid;
        }

        /// <summary>
        /// Liefert das in Abhängigkeit des Controltyps zu verwendende ViewModel.
        /// </summary>
        /// <param name="variableParameters">Variablenparameter.</param>
        /// <returns>Instanz der Klasse <see cref="DashboardVariableWithValueViewModel"/>, abhängig vom variablen-Typ.</returns>
        public static DashboardVariableWithValueViewModel GetVariableViewModel(VariableViewModelParametersWrapper variableParameters)
        {
            // Throws if the wrapper, its model or its variable is null, since no null check is
            // made before reading Type.
            var controlType = variableParameters.VariableWithValueModel.ControlType.Type;

            switch (controlType)
            {
                case Enumerables.ControlType.SelectionBox:
                    return new SelectableDashboardVariableWithValueViewModel(variableParameters);
                case Enumerables.ControlType.FilterText:
                case Enumerables.ControlType.None:
                    return new DashboardVariableWithValueViewModel(variableParameters);
                case Enumerables.ControlType.RelativeDateControl:
                    return new RelativeDateDashboardVariableWithValueViewModel(variableParameters);
                case Enumerables.ControlType.BoolEditor:
                    return new CheckboxDashboardVariableWithValueViewModel(variableParameters);
            }

            // Any control type not listed in the switch falls back to the plain variant, the same
            // as FilterText and None.
            return new DashboardVariableWithValueViewModel(variableParameters);
        }

        /// <summary>
        /// Setzt den Wert ohne PropertyChanged vorbei? daher eher verborgen!;-)
        /// </summary>
        /// <param name="value">Neuer Wert.</param>
        public void SetValueWithoutUpdate(object value)
        {
            // No change notice is raised and the dirty flag stays unchanged, so bindings keep
            // showing the old value and the default can still win while the stored value is null.
            this.VariableModel.Value = value;
        }
    }

    /// <summary>
    /// Helfer Klasse.
    /// </summary>
    public static class DashboardVariableWithValueViewModelHelpers
    {
        /// <summary>
        /// Liefert das Datum des DashboardVariableViewModel.
        /// </summary>
        /// <param name="variable">Variable der Dashboardansicht.</param>
        /// <returns>Datum.</returns>
        public static DateTime? GetDateTimeValueSafe(this DashboardVariableWithValueViewModel variable)
        {
            // Value is read several times below and may be converted from the default on each
            // read.
            if (variable.Value is null)
            {
                return null;
            }

            if (variable.Value is DateTime value)
            {
                return value;
            }

            // A non-null value that is not a DateTime is logged with the variable's type, field
            // and value type, then treated as missing.
            Log.Error(variable, new ForDataException(new { ControlType = variable.VariableModel.ControlType, FieldType = variable.VariableModel.FieldType, FieldName = variable.VariableModel.DefaultDisplayField?.Name, Name = variable.VariableModel.Name, Value = variable.Value, ValueType = variable.Value.GetType().FullName }));
            return null;
        }
    }
}
