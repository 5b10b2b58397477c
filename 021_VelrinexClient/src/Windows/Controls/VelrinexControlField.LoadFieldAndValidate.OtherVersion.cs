using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Media;
using Velrinex.Database;
using Mail = System.Net.Mail;
using WinColor = System.Windows.Media.Color;
using Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using ActiproSoftware.Text;
using Velrinex.Client.Windows.Controls;
using Newtonsoft.Json;
using System.Linq;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexControlField.xaml
    /// </summary>
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {

        async Task LoadFieldAsync(cField field)
        {
            // An empty ApplicationIdle dispatch is awaited so that pending layout and template
            // work finish before the control is changed. If the dispatcher shuts down first, the
            // operation is cancelled, and that is ignored.
            var dispatcherOp = Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { }));
            if (dispatcherOp != null)
            {
                try
                {
                    await dispatcherOp;
                }
                catch (TaskCanceledException)
                {
                    // It's ok to ignore this exception.
                }
            }
            // The field is stored before the BIT branch, because the checkbox set-up reads from
            // it.
            this.dataField = field;
            if (textBox != null)
            {
                if (field.Type == eFieldType.Boolean)
                {
                    RowDefinition rd = CheckboxRow;
                    GridLength rh = rd.Height;
                    FrameworkElementFactory panelFactory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
                    panelFactory.SetValue(VirtualizingStackPanel.ScrollUnitProperty, ScrollUnit.Pixel);

                    cField valueField = new cField();

                    // The caption without spaces becomes the value field's name, and the checkbox
                    // row's current height is passed along.
                    valueField.Init(field.Caption.Replace(" ", ""), eFieldType.Integer, true, false, (int)rh.Value);
                    ValueSelectTemplate<int> vixEdit = new ValueSelectTemplate<int>();
                    // The checkbox starts checked only when the text is exactly "1". Any other
                    // text, including "true", starts it unchecked.
                    vixEdit.Init(null, valueField, new List<int> { 0, 1 }, new List<string> { "False", "True" }, true, valueAsObject: textBox.Text.Equals("1"));
                    vixEdit.Name = "CheckboxLegacyField";
                    vixEdit.Margin = margin;

                    ControlTemplate template = new ControlTemplate(typeof(ContentPresenter));
                    template.VisualTree = panelFactory;
                    ItemsPanelTemplate = template;

                    var list = new List<IXPFComponent> { vixEdit };
                    AddListVariableToContainingPanel(list);
                    MainContainer.Children.Add(vixEdit);
                    // The checkbox takes the text box's grid cell before the text box is removed.
                    Grid.SetRow(vixEdit, Grid.GetRow(textBox));
                    Grid.SetColumn(vixEdit, Grid.GetColumn(textBox));
                    MainContainer.Children.Remove(textBox);
                    // With textBox null, the other members skip text handling, and GetSolvedValue
                    // returns Value instead.
                    textBox = null;
                    isInitialized = FormulaHandler.Instance.RegisterFormulaCompatibleComponent(this);
                }
            }
            isInitialized = FormulaHandler.Instance.RegisterFormulaCompatibleComponent(this);
        }

    /// <summary>
    /// As an async void event handler, any exception escaping here could not be awaited by the
    /// caller, so the whole body is wrapped and failures are logged instead.
    /// </summary>
    private async void ButtonPhone_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (dataField == null)
                return;

            var beforePhoneCall = new EventBeforePhoneCall(dataField.Name, dataField.Attributes.XmlNode, dataField.EntityTypeId, Text, ControlFieldManager.CurrentUser);
            await EventDispatcher.RaiseAsync(this, beforePhoneCall, "STRING_184004");
            // A listener that takes over supplies its own number; a blank or whitespace-only
            // number means no call is placed.
            if (beforePhoneCall.InhibitFurtherProcessing)
            {
                if (beforePhoneCall.PhoneNumber.Trim() != string.Empty)
                    dataField.PhoneHandler.Call(beforePhoneCall.PhoneNumber, true);
            }
            else
            {
                await dataField.PhoneHandler.CallAsync(dataField.Attributes.XmlNode, dataField.EntityTypeId, Value, true);
            }
        }
        catch (Exception ex)
        {
            this.Log(ex, null, true, LogLevel.Error, "STRING_184038");
        }
    }


        public void SetRequired()
        {
            // Hidden first so that every early return below leaves the required marker collapsed.
            GridRequired.Visibility = Visibility.Collapsed;

            bool required = false;

            // Only a name with the separator after position 0 counts as a sub-field and takes its
            // Required flag from the parent field. A separator at position 0, or none at all,
            // falls back to the field's own flag.
            if (dataField.Name.IndexOf(NameLookup.Get(5342), StringComparison.Ordinal) > 0)
            {
                // A failed parent lookup is logged and leaves required false, so no marker is
                // shown.
                try
                {
                    string parentName = dataField.Name.Substring(0, dataField.Name.IndexOf(NameLookup.Get(5342), StringComparison.Ordinal));

                    if (!this.ExcludedFields.Contains(parentName) && this.ParentForm != null)
                    {
                        required = this.ParentForm.ConnectorDataTable.Fields[parentName].Required;
                    }
                }
                catch (Exception ex)
                {
                    Shared.LogError(this, ex, NameLookup.Get(51652));
                }
            }
            else
            {
                required = dataField.Required;
            }

            // Each check from here on hides the marker when the field cannot be left empty in
            // practice: it is read-only, has a non-DBNull default, has list items, or is a
            // division.
            if (!required)
                return;

            if (this.IsReadonly)
                return;

            if (dataField.DefaultValue != null && !(dataField.DefaultValue is DBNull))
                return;

            if (dataField.ListItems.Count != 0)
                return;

            if (this.FormField.Type == eFieldType.Division)
                return;

            // A linked selection box that already holds a non-empty value counts as filled.
            VelrinexControlField linkedField = this.ParentForm?.ActiveControls.FirstOrDefault(IsSameField);

            string value = null;

            if (linkedField != null)
            {
                VelrinexSelectionbox selection_box = linkedField.LinkedSelectionBox;

                if (selection_box != null)
                {
                    value = selection_box.Value;
                }
            }

            if (!string.IsNullOrEmpty(value))
                return;

            // Items in this control's own selection box also suppress the marker.
            if (this.SelectionBox != null && this.SelectionBox.Source.Items.Count != 0)
                return;

            // The marker only appears when the control sits inside a parent form.
            if (this.ParentForm != null)
            {
                GridRequired.Visibility = Visibility.Visible;
            }
        }


    private void ApplyKeyHandlingResult(DefaultControls.KeyHandlingResult result, KeyEventArgs e)
    {
      // Cancelling the key event and updating the validation indicator are independent; the
      // indicator only changes when ValidationChanged is set.
      e.Handled = result.CancelKeyEvent;

      if (result.ValidationChanged)
      {
        if (result.ValueIsInvalid)
        {
          ValidationIndicator.ShowError();
        }
        else
        {
          ValidationIndicator.HideError();
        }
      }
    }

    
        // moved unchanged from VelrinexControlField.TextBoxSetup.cs: written against the other version
        // (VelrinexDetailViewEx.ViewModel stands nowhere); no piece calls it
        private void ShowDetailView(string viewName)
        {
            // Without a detail view as visual parent there is nothing to show, so the call does
            // nothing.
            VelrinexDetailViewEx frmVelrinexDetailViewEx = this.GetVisuelleParentFrmVelrinexDetailViewEx() as VelrinexDetailViewEx;
            if (frmVelrinexDetailViewEx == null)
            {
                return;
            }

            // Surrounding whitespace in the view name is removed before the lookup.
            frmVelrinexDetailViewEx.ViewModel.ShowDetailView(viewName.Trim());
        }

        // moved unchanged from VelrinexControlField.TextBoxSetup.cs and .TextImagePasswordBoxes.cs: written against the other
        // version (RTFBox.CreateRTFContent, cField.Reference_DisplayFieldName stand nowhere); no piece calls them
        public void CreateRTFBoxRTFContent()
        {
            RTFBox rTFBox = rtfBox;
            if (rTFBox == null)
            {
                return;
            }

            rTFBox.CreateRTFContent();
        }
    private void InitializeSelectionBox() {
        SelectionBoxValue = new VelrinexSelectionbox
        {
            Keyboard_EnableTabAndUpDownNavigations = true,
        };

        SelectionBoxValue.ValueChanged += SelectionBoxValue_ValueChanged;
        SelectionBoxValue.LostFocus += TextBoxValue_LostFocus;
        SelectionBoxValue.GotFocus += TextBoxValue_GotFocus;
        SelectionBoxValue.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
        SelectionBoxValue.DataContext = dataField;
        SelectionBoxValue.Tag = Name;
        SelectionBoxValue.Loaded += OnControlLoaded;
        SelectionBoxValue.OpenRecordInDetailViewClick += HandleOpenRecordInDetailView;
        SelectionBoxValue.Connector = serverConnector;
        SelectionBoxValue.Background = Brushes.Transparent;
        SelectionBoxValue.GotKeyboardFocus += OnTextBoxFocusChanged;
        SelectionBoxValue.PreviewMouseLeftButtonDown += OnTextBoxFocusChanged;
        SelectionBoxValue.MouseDoubleClick += OnEditorClicked;
        // Opening the lookup popup raises this field to z-index 1 so the popup draws above
        // neighbouring fields in the same panel; closing it drops the field back to 0.
        SelectionBoxValue.RequestSendToTop += OnSelectionDismissed;
        SelectionBoxValue.RequestSendToBottom += OnValueCommitted;

        InputField.Child = SelectionBoxValue;
        SelectionBoxValue.FontFamily = SystemFonts.MessageFontFamily;
        SelectionBoxValue.DisplayFieldName = dataField.Reference_DisplayFieldName;
    }

        public void SolveTextBoxValue()
        {
            if (MainContainer == null)
            {
                return;
            }
            if (textBox == null)
            {
                return;
            }
            // Double fields are reformatted to the field's decimals with the group separator, so
            // the stored Value is a formatted string.
            if (dataField.Type == eFieldType.Double)
            {
                Value = ConvertDoubleToFieldValue(ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType), dataField.DecimalPlaces, true);
            }
            else
            {
                Value = ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType);
            }
        }

        public async Task<bool> Validate()
        {
            // Auto-increment fields, fields with a default value and nullable fields always pass,
            // and no border change is made for them.
            if (dataField.autoinc || dataField.defaultValue.Length > 0 || dataField.isNullable)
            {
                return true;
            }
            // The idle wait below happens after validation, so the template border is available
            // when it is restyled.
            bool validated = await dataField.Validate(textBox.Text);
            var dispatcherOp = Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { }));
            if (dispatcherOp != null)
            {
                try
                {
                    await dispatcherOp;
                }
                catch (TaskCanceledException)
                {
                    // It's ok to ignore this exception.
                }
            }
            if (validated == false)
            {
                Border border = (Border)textBox.Template.FindName("Bd", textBox);
                AnimateRedErrorFlickerOnControlBorder(this.textBox, 2250);
                // The failing field keeps a red 2-pixel border until it validates again.
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(255, 0, 0)); ;
                border.BorderThickness = new Thickness(2);
            }
            else
            {
                // A passing field gets the default gray 1-pixel border back, which clears any
                // earlier red.
                Border border = (Border)textBox.Template.FindName("Bd", textBox);
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(0xAB, 0xAD, 0xB3)); ;
                border.BorderThickness = new Thickness(1);
            }
            return validated;
        }

        private static bool HasMatchingProperty(List<CSetProperty> properties, object propertyName)
        {
            // Returns true only when an entry for the name exists and its Value is
            // set; if several entries share the name, only the first one found decides.
            return properties.Exists(x => x.Name.Equals(propertyName)) && (bool)properties.Find(x => x.Name.Equals(propertyName)).Value;
        }
        private FontFamily GetFontFamily()
        {
            bool UseSemiboldFont = string.Equals(this.Label_FontName, "Segoe UI Semibold");
            bool UseRegularFont = string.Equals(this.Label_FontName, "Segoe UI");

            // Transversable fields take their font from the input font name, all others from the
            // caption font name.
            if (this.IsTransversable)
            {
                UseSemiboldFont = string.Equals(this.Inputfield_FontName, "Segoe UI Semibold");
                UseRegularFont = string.Equals(this.Inputfield_FontName, "Segoe UI");
            }

            // Only the two exact names are recognised: "Segoe UI Semibold" gives Backup, "Segoe
            // UI" gives Secondary, and any other name, including null, gives Primary.
            if (UseSemiboldFont)
            {
                return UseRegularFont ? FieldFonts.Tertiary : FieldFonts.Backup;
            }

            return UseRegularFont ? FieldFonts.Secondary : FieldFonts.Primary;
        }
        internal bool HasValueChanged()
        {
            // A null original and a DBNull current value, or the reverse, count as unchanged, so a
            // database null round-tripping as a CLR null does not mark the field dirty.
            object OriginalValue = this.ValueSource.OriginalValue;
            object CurrentValue = this.Value;

            if (OriginalValue != null && object.Equals(OriginalValue, CurrentValue))
                return false;
            if (OriginalValue == null && CurrentValue == DBNull.Value)
                return false;
            if (OriginalValue == DBNull.Value && CurrentValue == null)
                return false;
            return true;
        }
        private bool IsSameField(VelrinexControlField other)
        {
            // Compares the other control's element name with this control's data field name, not
            // with the other's data field.
            return string.Equals(other.Name, dataField.Name);
        }
    public bool FontBold
    {
        get
        {
            // Both SemiBold and Bold count as bold.
            if (this.FontFamily.ToString() == VelrinexFonts.SemiBold.ToString())
                return true;
            return this.FontFamily.ToString() == VelrinexFonts.Bold.ToString();
        }
        set 
        {
            // Bold is expressed by swapping font families rather than FontWeight. Medium maps to
            // Bold and any other family to SemiBold; clearing maps Bold back to Medium and
            // anything else to Regular. So Medium, set bold then cleared, returns to Medium, while
            // a custom family ends up as Regular.
            if (value)
            {
                this.FontFamily = this.FontFamily.ToString() == VelrinexFonts.Medium.ToString() ? VelrinexFonts.Bold : VelrinexFonts.SemiBold;
            }
            else
            {
                this.FontFamily = this.FontFamily.ToString() == VelrinexFonts.Bold.ToString() ? VelrinexFonts.Medium : VelrinexFonts.Regular;
            }
        }
    }
    

        /// <summary>
        /// Gets the HTML content of the rich text box, or an empty string if there is none.
        /// </summary>
        public string HTMLText
        {
            get
            {
                // Only the RTF editor is read here; for every other type, including HTML, this
                // returns an empty string.
                if (rtfBox != null)
                    return WebBrowserExtensions.GetHTML(rtfBox);
                return string.Empty;
            }
        }

        private void ConfigureControls(bool subscribeEvents)
        {
            // Editable, so free text is allowed besides the value provider's items.
            VelrinexComboBox comboBox = new VelrinexComboBox();
            comboBox.Editable = true;
            comboBox.DataContext = DataContext;
            comboBox.ItemsSource = ValueProvider.Items;
            comboBox.Style = (Style)Application.Current.Resources["BasisVelrinexControleField"];
            ComboBoxValue = comboBox;
            if (subscribeEvents)
            {
                ComboBoxValue.TextChanged += OnTextBoxTextChanged;
                ComboBoxValue.LostFocus += TextBoxValue_LostFocus;
                ComboBoxValue.GotFocus += TextBoxValue_GotFocus;
                ComboBoxValue.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
                ComboBoxValue.SelectionChanged += ComboBoxValue_SelectionChanged;
                ComboBoxValue.MouseDoubleClick += OnTextBoxFocusChanged;
                ComboBoxValue.GotKeyboardFocus += OnTextBoxFocusChanged;
                ComboBoxValue.PreviewMouseLeftButtonDown += OnEditorClicked;
            }

            ComboBoxValue.BorderThickness = new System.Windows.Thickness(0);
            ComboBoxValue.BorderBrush = Brushes.Transparent;
            InputField.Child = ComboBoxValue;
            ComboBoxValue.MaxLength = dataField.Length;
            ComboBoxValue.FontFamily = SystemFonts.MessageFontFamily;
        }

    /// <summary>
    /// Handles both requests from the lookup box: creating a new referenced record or opening the
    /// one the field currently points to.
    /// </summary>
    private void HandleOpenRecordInDetailView(object sender, VelrinexSelectionbox.OpenRecordInDetailViewEventArgs e) {
        cField __field = Field;
        bool RecordOpened = false;

        // A null field value leaves the load key empty instead of failing on ToString.
        string LoadKeyValue = string.Empty;
        if (__field.Value != null) {
            LoadKeyValue = __field.Value.ToString();
        }

        // The referenced table name is passed both as the object's name and as its table.
        VelrinexObject velrinexObject = new(__field.LinkDatabaseObject, __field.LinkDatabaseObject, __field.Reference_KeyFieldName, null, true, LoadKeyValue);

        // A create request always returns here; without insert rights on the referenced table
        // nothing opens and no message is shown.
        if (e.OpenNewRecord) {
            if (serverConnector.HasInsertRight(velrinexObject.TableName)) {
                WriteWindows.OpenRecordInDetailView(Name, velrinexObject, true, e.ValueForCreateNew);
            }
            return;
        }

        object currentValue = __field.Value;
        // Opening needs a non-empty value; null and an empty string both count as no selection.
        if (currentValue != null && currentValue.ToString().Length > 0) {
            WriteWindows.OpenRecordInDetailView(Name, velrinexObject, false, e.ValueForCreateNew);
            RecordOpened = true;
        }

        // Reached only when there is nothing to open, so the user is told no record is selected.
        if (!RecordOpened) {
            VelrinexMessageBox.Show(LocalizedTexts.Selectionbox_NoRecordSelected, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        }
    }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            if (this.SelectionBox.IsReadOnly)
            {
                this.SelectionBox.Style = SelectionBoxStyles.ReadOnly;
            }
        }

        /// <summary>
        /// Runs on the UI thread. It can only make a collapsed field visible, once the sender has
        /// an index state that is neither null nor -1. It never hides the field.
        /// </summary>
        private async void SelectionBoxValue_ValueChanged(object sender, EventArgs e)
        {
            await Dispatcher.InvokeAsync(() =>
            {
                VelrinexSelectionbox sender_box = sender as VelrinexSelectionbox;

                if (sender_box == null)
                    return;

                if (sender_box.IndexState != -1 && sender_box.IndexState != null && this.Visibility == Visibility.Collapsed)
                {
                    this.Visibility = Visibility.Visible;
                }

            });
        }

        private async void ComboBoxValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The half-second wait lets the drop-down close and the text settle before the
            // parameter is applied; during it the control stays enabled.
            await Task.Delay(500);
            // Disabled for the duration so no further selection starts a second run; the finally
            // block always re-enables it.
            this.IsEnabled = false;
            try
            {
                VelrinexDetailViewEx frmVelrinexDetailViewEx = this.GetVisuelleParentFrmVelrinexDetailViewEx() as VelrinexDetailViewEx;
                // The parameter name is the control name without its "actrlField_" prefix, e.g.
                // "actrlField_Kunde" gives "Kunde". A missing detail view ends in the catch and is
                // only logged.
                frmVelrinexDetailViewEx!.paramSetzen(null, this.Name.Replace("actrlField_", ""), true);
            }
            catch (Exception ex)
            {
                ClientLogExtensions.LogError(this, ex);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }
}
}
