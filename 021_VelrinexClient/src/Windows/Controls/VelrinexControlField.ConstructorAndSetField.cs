/*
 * Builds a field control for a form and binds it to a server field definition. The constructor
 * sets its flags and defaults, loads the XAML, applies the brushes and texts, and hooks up the
 * unload and select-record handlers. SetField and FieldWithoutAll store the field definition in
 * dataField and bind it using Fieldname. SetField then refreshes only when a connector is set, the
 * control is initialized and a field is stored. Connector and IsTabStop pass their values on to
 * whichever inner editor or detail view exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.DefaultControls.ControlFieldHelpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Image = System.Windows.Controls.Image;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexControlField.xaml
    /// </summary>
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IDisposable, ITransversableElement, IFocusableElement, IFormDesignerControlWithFont
    {
        public string Caption
        {
            // The getter reads from the check box when one exists and otherwise from the label,
            // but the setter always writes to the label as well.
            get => checkBox != null ? checkBox.Content.ToString() : labelCaption.Text;
            set
            {
                if (checkBox != null) checkBox.Content = value;
                labelCaption.Text = value;
            }
        }

        public VelrinexDetailViewEx DetailViewEx
        {
            get => detailView;
            set => detailView = value;
        }

        public IServerConnector? Connector
        {
            get => serverConnector;
            set
            {
                serverConnector = value;
                // Inner controls that exist when the connector changes receive the new connector
                // immediately; inner controls created later are not updated by this setter.
                if (SelectionBoxValue != null) SelectionBoxValue.Connector = Connector;
                if (DetailViewEx != null) DetailViewEx.Connector = Connector;
            }
        }

        public VelrinexDesktop? Desktop
        {
            get => desktop;
            set => desktop = value;
        }

        public string Fieldname
        {
            get => fieldname;
            // BindToField reads this name in FieldWithoutAll and SetField, so it should be set
            // before a field is bound; the constructor starts it empty.
            set
            {
                fieldname = value;
            }
        }

        public cField? Field => dataField;

        public async Task SetField(cField value)
        {
            // For example, if the stored field is "Name" and value is "Total", only dataField is
            // replaced, with no binding and no refresh. If value is also "Name", or either field
            // is null, the full path below runs.
            if (value != null && dataField != null)
                if (value.Name != dataField.Name) //We need to do this for Calculated or Profile fields
                {
                    dataField = value;
                    return;
                }

            // Calling this with null clears dataField and still runs BindToField; the refresh
            // below is then skipped because dataField is null.
            FieldWithoutAll = value;
            if (serverConnector != null && isInitialized && dataField != null)
            {
                // For IsVelrinexBE controls, BindToField runs a second time here, after the setter
                // above has already bound the field.
                if (IsVelrinexBE) BindToField(Fieldname);

                Refresh();
            }
        }

        public cField? FieldWithoutAll
        {
            set
            {
                // This setter has no getter; every assignment, even the same field again, binds
                // the field again.
                dataField = value;
                BindToField(Fieldname);
            }
        }

        public bool IsTabStop
        {
            get
            {
                // The checks run in a fixed order, and the first inner control found decides the
                // result. An image viewer always reports false, and a control with none of these
                // inner controls reports IsEnabled.
                if (SelectionBoxValue != null) return SelectionBoxValue.IsTabStop;
                if (checkBox != null) return checkBox.IsTabStop;
                if (passwordBox != null) return passwordBox.IsTabStop;
                if (rtfBox != null) return rtfBox.IsTabStop;
                if (DetailViewEx != null) return DetailViewEx.IsTabStop;
                if (textBox != null) return textBox.IsTabStop;
                if (imageViewer != null) return false;
                if (dateTimePicker != null) return dateTimePicker.IsTabStop;
                if (syntaxEditor != null) return syntaxEditor.IsTabStop;
                return IsEnabled;
            }
            set
            {
                // This uses the same order as the getter but has no image-viewer branch, so a
                // control with only an image viewer falls through to setting IsEnabled.
                if (SelectionBoxValue != null) SelectionBoxValue.IsTabStop = value;
                else if (checkBox != null) checkBox.IsTabStop = value;
                else if (passwordBox != null) passwordBox.IsTabStop = value;
                else if (rtfBox != null) rtfBox.IsTabStop = value;
                else if (DetailViewEx != null) DetailViewEx.IsTabStop = value;
                else if (textBox != null) textBox.IsTabStop = value;
                else if (dateTimePicker != null) dateTimePicker.IsTabStop = value;
                else if (syntaxEditor != null) syntaxEditor.IsTabStop = value;
                else IsEnabled = value;
            }
        }

        /// <summary>
        /// The list is created on first read, and every later read returns that same list.
        /// </summary>
        public List<CSetProperty> DesignModeCache => designModeCache ?? (designModeCache = new List<CSetProperty>());

        /// <summary>
        /// The key of the detail view that the field opens, taken from the field's definition when
        /// the view binds the field.
        /// </summary>
        public string? DetailViewGuid { get; set; }

        public ControlFieldTextHelper? TextHelper
        {
            get => textHelper;
            set => textHelper = value;
        }

        public VelrinexControlField(VelrinexDesktop? desktop, IServerConnector connector)
        {
            // These flags and defaults are set before InitializeComponent, so any handlers raised
            // while the XAML loads already see them.
            isInitialized = true;
            isSetupDone = true;
            setPropertyList = new List<CSetProperty>();
            designMode = true;
            isReadOnly = true;
            fieldname = string.Empty;
            textHelper = new ControlFieldTextHelper();
            anchorLeft = true;
            anchorTop = true;
            designerProperties = new FormDesignerControlProperties();
            InitializeComponent();
            // With the grid's DataContext set to the control, XAML bindings inside the grid
            // resolve against this control's properties.
            MyGrid.DataContext = this;
            ColHelpline.Height = new GridLength(0.2);
            // FindResource throws if a key is missing, and the as-cast leaves the brush null if
            // the resource is not a SolidColorBrush.
            rectangle1.Fill = FindResource(VelrinexClassicBrushes.VelrinexBlue) as SolidColorBrush;
            labelCaption.Foreground = FindResource(VelrinexClassicBrushes.VelrinexGrey) as SolidColorBrush;
            Desktop = desktop;
            // The connector is set after InitializeComponent, so its setter can pass the connector
            // to the inner controls that exist at that point.
            Connector = connector;
            Unloaded += OnControlUnloaded;
            Caption = string.Empty;
            HelpText = string.Empty;
            ToolTipText = string.Empty;
            // Passing the empty texts leaves the ToolTip null rather than an empty string.
            ApplyTexts(Caption, HelpText, ToolTipText);
            ButtonSelectRecord.Click += OnSelectRecordClick;
        }

        /// <summary>
        /// The select-record button (shown by SetSelectDatabaseObject): opens the list of the
        /// object to select from on the desktop.
        /// </summary>
        private async void OnSelectRecordClick(object sender, RoutedEventArgs e)
        {
            // Without a desktop or an object name, the click does nothing.
            if (Desktop == null || string.IsNullOrEmpty(SelectDatabaseObjectName))
                return;

            // The object name is passed for all three name arguments of the VelrinexObject.
            await Desktop.ShowObjectGridAsync(new VelrinexObject(SelectDatabaseObjectName, SelectDatabaseObjectName, SelectDatabaseObjectName, false), true);
        }

        /// <summary>
        /// The field's help text (kept with the field; no help line is shown for it yet).
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// The text shown as the field's tooltip; empty shows none.
        /// </summary>
        public string ToolTipText { get; set; }

        /// <summary>
        /// Puts the caption on the label and the tooltip text on the control.
        /// </summary>
        private void ApplyTexts(string caption, string helpText, string toolTipText)
        {
            Caption = caption;
            HelpText = helpText;
            // Only the toolTipText argument is used here; the ToolTipText property itself is not
            // read.
            ToolTip = string.IsNullOrEmpty(toolTipText) ? null : toolTipText;
        }

        /// <summary>
        /// The anchor properties only store their flags; the constructor sets left and top to true,
        /// while right and bottom keep their default of false.
        /// </summary>
        public bool AnchorBottom
        {
            get => anchorBottom;
            set
            {
                anchorBottom = value;
            }
        }

        public bool AnchorLeft
        {
            get => anchorLeft;
            set
            {
                anchorLeft = value;
            }
        }

        public bool AnchorRight
        {
            get => anchorRight;
            set
            {
                anchorRight = value;
            }
        }

        public bool AnchorTop
        {
            get => anchorTop;
            set
            {
                anchorTop = value;
            }
        }
    }
}
