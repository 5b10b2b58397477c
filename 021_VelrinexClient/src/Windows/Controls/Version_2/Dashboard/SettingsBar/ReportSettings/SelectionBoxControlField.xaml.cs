/*
 * A grid-backed selection field for a report variable: the user types a dotted path such as
 * object.field, and typing or the drop-down button opens a popup of rows. Picking a row writes its
 * key and display text into the VariableModel held in DataContext. The server connector and the
 * object name both come from VariablesEditorViewModel, so that property has to be set before the
 * popup is used. Whenever the data context changes, the text box is refilled from the model's
 * Field.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ConstantInfos;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls.Version_2.Database.Definitions.FieldDefinitions;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings
{
    public partial class SelectionBoxControlField : VelrinexGridControlFieldBase
    {
        #region DependencyProperties

        public VariablesEditorViewModel VariablesEditorViewModel
        {
            get => (VariablesEditorViewModel)GetValue(VariablesEditorViewModelProperty);
            set => SetValue(VariablesEditorViewModelProperty, value);
        }
        public static readonly DependencyProperty VariablesEditorViewModelProperty = DependencyProperty.Register(nameof(VariablesEditorViewModel), typeof(VariablesEditorViewModel), typeof(SelectionBoxControlField));


        public string FieldId
        {
            get => (string)GetValue(FieldIdProperty);
            set => SetValue(FieldIdProperty, value);
        }
        public static readonly DependencyProperty FieldIdProperty = DependencyProperty.Register(nameof(FieldId), typeof(string), typeof(SelectionBoxControlField));
        /// <summary>
        /// A new cField is built from FieldId on each read.
        /// </summary>
        public cField Field => new(FieldId);

        #endregion

        #region Constructors
        public SelectionBoxControlField()
        {
            InitializeComponent();

            EditText.Loaded += EditText_Loaded;
            DataContextChanged += SelectionBoxControlField_DataContextChanged;
        }

        private void SelectionBoxControlField_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a VariableModel with a Field replaces the text; any other context leaves the
            // box as it is.
            var model = DataContext as VariableModel;
            if (model?.Field != null)
                EditText.Text = model.Field.ToString();
        }
        #endregion

        #region Combobox Handling
        protected override void CreatePopupUp()
        {
            base.CreatePopupUp();

            _myPopup.Focus();
            // Removing the handler before adding it keeps the key handler from being attached
            // twice when the popup is created again.
            _myPopup.PreviewKeyDown -= Grid_PreviewKeyDown;
            _myPopup.PreviewKeyDown += Grid_PreviewKeyDown;
        }

        protected override async Task SetValueFromActiveRow()
        {
            try
            {
                var key = ActiveRow.GetKey(true);
                // The segment after the first dot is used as the column name, so "Orders.Name"
                // reads column "Name". Text without a dot throws here, and the catch below reports
                // it.
                var text = ActiveRow[EditText.Text.Split('.')[1]] as string;

                // If the row holds no string for that column, the value is loaded from the server
                // by matching ID, using the last path segment as the field.
                if (text == null)
                {
                    var fieldName = EditText.Text.Split('.').Last();
                    var dataTable = new ServerConnectorDataTable(Connector, await GetDatabaseObjectName(), new cFieldNames { fieldName });

                    var filter = new cFilter();
                    filter.Comparisons.Add(new cFilterComparison("ID", eFieldComparison.Equal, key));

                    await dataTable.Load(filter, null);

                    // When no row matches, the text, the model and the popup stay unchanged.
                    if (dataTable.Table.Rows.Count <= 0)
                        return;

                    text = dataTable.Fields[fieldName].ToString();
                }

                EditText.Text = text;

                var model = DataContext as VariableModel;
                if (model != null)
                {
                    // The row key becomes the variable's value; the text is kept only for display.
                    model.Value = key;
                    model.DisplayText = text;
                }

                // Focus and a full selection go back to the edit box before the popup closes.
                EditText.Focus();
                EditText.SelectAll();
                _myPopup.IsOpen = false;
            }
            catch (Exception ex)
            {
                ErrorReporter.Report(ex, LogProvider.GetLogger(), true, this, LogLevel.Error, "Error while setting the value from the active row");
            }
        }

        protected override async void Grid_GridClick(object sender, GridClickEventArgs e)
        {
            await SetValueFromActiveRow();
        }

        protected override async void ButtonDropDown_Click(object sender, RoutedEventArgs e)
        {
            await ShowPopup(true, PopupFilter);
            e.Handled = true;
        }
        #endregion
        #region Autocompletion

        private async void EditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set while the box lacks focus, as in the data context handler, opens no popup.
            if (EditText.IsFocused)
                await ShowPopup(false, PopupFilter);
        }

        protected override async Task<string> GetDatabaseObjectName()
        {
            // Everything before the last dot is the object name, so "Sales.Orders.Name" gives
            // "Sales.Orders".
            var objectName = EditText.Text.Substring(0, EditText.Text.LastIndexOf('.'));

            var table = await VariablesEditorViewModel.Connector.FetchContent(string.Empty);

            // The indexer's result is discarded; only the lookup itself is performed.
            _ = table[objectName];

            return objectName;
        }
        #endregion

        /// <summary>
        /// The view model's connector is shared, so row loading and object lookup go to the same
        /// server.
        /// </summary>
        protected override IServerConnector Connector => VariablesEditorViewModel.Connector;
    }
}
