#region

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.DefaultControls.ControlFieldHelpers;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

#endregion

namespace Velrinex.Client.Windows.Controls;

[UsedByPlugins]
public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable,
    ITransversableElement, IFocusableElement
{
    private static readonly DependencyProperty ShowFullPathProperty;

    private static readonly DependencyProperty FullPathProperty;

    private IServerConnector serverConnector;

    private eControlType controlType;

    /// <summary>
    ///     Definition dieser Spalte
    /// </summary>
    private cField dataField;

    private IFocusableElement PrimaryFocusable;

    private string currentText;

    private IFocusableElement SecondaryFocusable;

    private bool isInitialized;

    private CheckBox checkBox;

    private VelrinexDateTimePicker dateTimePicker;

    private VelrinexImageViewer imageViewer;

    private PasswordBox passwordBox;

    private PhoneBox phoneBox;

    private RTFBox rtfBox;

    private VelrinexSyntaxEditor syntaxEditor;

    private int widthValue;

    private int heightValue;

    private TextBox textBox;

    private TextBoxWithButton textBoxWithButton;

    private string labelText;

    private List<CSetProperty> designModeCache;

    private VelrinexComboBox comboBox;

    private VelrinexSelectionbox selectionBox;

    private string selectedObjectName;

    private string selectedFieldName;

    private string selectedFieldInfo;

    private bool changed;

    private bool isSetupDone;

    private readonly List<CSetProperty> setPropertyList;

    private bool designMode;

    private bool isRequiredChecked;

    private bool isReadOnly;

    private VelrinexDetailViewEx detailView;

    private VelrinexDesktop desktop;

    private string fieldname;

    private ControlFieldTextHelper textHelper;

    private bool anchorBottom;

    private bool anchorLeft;

    private bool anchorRight;

    private bool anchorTop;

    private bool isDirty;

    private FormDesignerControlProperties designerProperties;

    [UsedByPlugins]
    public ControlFieldValidateFunction ControlFieldValidate;

    private TextChangedEventHandler textChangedHandler;

    internal Grid MyGrid;

    internal ColumnDefinition ColCaption;

    internal ColumnDefinition ColText;

    internal Grid GridLabel;

    internal RowDefinition ColLabel;

    internal RowDefinition ColHelpline;

    internal Grid LabelGrid;

    internal TextBlock labelCaption;

    internal TextBlock GridRequired;

    internal Rectangle rectangle1;

    internal Border BorderMain;

    internal Grid GridTextBox;

    internal ColumnDefinition ColText2;

    internal ColumnDefinition ColSelectRecord;

    internal ColumnDefinition ColSelectRecordInfo;

    internal Border InputField;

    internal Button ButtonSelectRecord;

    internal TextBlock TextBlockSelectRecordInfo;

    /// <summary>
    /// Where Tab/Enter (and Shift+Tab) move the focus when the field does not sit in a detail
    /// view; set by the field's host, null when it has none.
    /// </summary>
    private Action focusNextAction;

    private Action focusPreviousAction;

    static VelrinexControlField()
    {
        // ShowFullPath defaults to false; the property is registered once per type in the static
        // constructor.
        VelrinexControlField.ShowFullPathProperty =
            System.Windows.DependencyProperty.Register("ShowFullPath", typeof(bool), typeof(VelrinexControlField),
                new UIPropertyMetadata(false));
        // FullPath defaults to an empty string, so the getter never returns null unless null is
        // set explicitly.
        VelrinexControlField.FullPathProperty = DependencyProperty.Register("FullPath", typeof(string),
            typeof(VelrinexControlField), new UIPropertyMetadata(string.Empty));
    }

    public override string ToString()
    {
        // Diagnostic text in the form "Name / control type / content".
        return $"{Name} / {controlType} / {Content}";
    }

    /// <summary>
    /// Depth-first search through the visual descendants of the element for the first Panel with
    /// IsItemsHost set. Each child is checked itself before its subtree is searched. Returns null
    /// when no such panel exists. The element must be a DependencyObject or the cast throws.
    /// </summary>
    private static Panel FindParentPanel(object element)
    {
        for (var index = 0; index < VisualTreeHelper.GetChildrenCount((DependencyObject)element); index++)
        {
            var panel = VisualTreeHelper.GetChild((DependencyObject)element, index) as Panel;
            if (panel != null && panel.IsItemsHost)
            {
                return panel;
            }

            var childPanel = FindParentPanel(VisualTreeHelper.GetChild((DependencyObject)element, index));
            if (childPanel != null)
            {
                return childPanel;
            }
        }

        return null;
    }

    public VelrinexComboBox ComboBoxValue
    {
        get => comboBox;
        set => comboBox = value;
    }

    public VelrinexSelectionbox SelectionBoxValue
    {
        get => selectionBox;
        set => selectionBox = value;
    }

    public string SelectDatabaseObjectName
    {
        get => selectedObjectName;
        set => selectedObjectName = value;
    }

    public string SelectFieldName
    {
        get => selectedFieldName;
        set => selectedFieldName = value;
    }

    public string SelectFieldNameInfo
    {
        get => selectedFieldInfo;
        set => selectedFieldInfo = value;
    }

    public bool ShowFullPath
    {
        get => (bool)GetValue(VelrinexControlField.ShowFullPathProperty);
        set => SetValue(VelrinexControlField.ShowFullPathProperty, value);
    }

    public string FullPath
    {
        get => (string)GetValue(VelrinexControlField.FullPathProperty);
        set => SetValue(VelrinexControlField.FullPathProperty, value);
    }

    private string BuildFullPath()
    {
        // Without a field definition the path is empty rather than null.
        if (dataField == null)
        {
            return string.Empty;
        }

        // The arguments are listed Caption, ControlType, allowedtype, but the indices put Caption
        // last. For example, Caption "Name", ControlType Text and allowedtype String give
        // "ControlType=Text,DataType=String,Caption=Name".
        return string.Format("ControlType={1},DataType={2},Caption={0}",
            dataField.Caption, dataField.ControlType, dataField.Type);
    }

    public bool IsRTF
    {
        // True only while an RTF editor instance is held in this field.
        get { return rtfBox != null; }
    }

    public bool IsSyntaxEditor
    {
        // True only while a syntax editor instance is held in this field.
        get { return syntaxEditor != null; }
    }

    public IFocusableElement PreviousControl
    {
        get
        {
            var control = SecondaryFocusable;
            // Walks backwards from the stored neighbour, skipping every element whose TabStop
            // is false; returns null when the chain runs out before a tab stop is found.
            while (control != null && !control.TabStop)
            {
                control = control.PreviousControl;
            }

            return control;
        }
        // The setter stores the direct neighbour as given; skipping of non-tab-stop elements
        // happens only when the getter is read.
        set => SecondaryFocusable = value;
    }

    public IFocusableElement NextControl
    {
        get
        {
            // Mirror of PreviousControl: follows NextControl links from the stored neighbour until
            // an element with TabStop set is reached, or null at the end of the chain.
            var control = PrimaryFocusable;
            while (control != null && !control.TabStop)
            {
                control = control.NextControl;
            }

            return control;
        }
        set => PrimaryFocusable = value;
    }

    public bool Changed
    {
        // Plain flag with no change notification; callers set and clear it themselves.
        get => changed;
        set => changed = value;
    }

    public bool StoreTabStop
    {
        // StoreTabStop is backed by isSetupDone, so neighbouring fields skip this field in tab
        // traversal until the flag is set.
        get => isSetupDone;
        set => isSetupDone = value;
    }

    /// <summary>
    /// Marks the field's value as changed (or not) by the user or by a load.
    /// </summary>
    private void SetChanged(bool value)
    {
        Changed = value;
    }

    /// <summary>
    /// Clears the changed mark, for example after the record was saved.
    /// </summary>
    public void ResetModified()
    {
        Changed = false;
    }
    /// <summary>
    /// True when the control only shows a value and is not bound to a field of the record.
    /// </summary>
    public bool OnlyShow { get; set; }

    /// <summary>
    /// True when the control is a bound editor of a Velrinex detail view: it sits in a detail view
    /// and edits a record field rather than only showing a value. Only such a control is bound
    /// again to its field when the field is replaced.
    /// </summary>
    public bool IsVelrinexBE => detailView != null && !OnlyShow;

    /// <summary>
    /// Binds the control to the record field fieldName (dataField): an edit, marked by Changed,
    /// is written into the record through the detail view when the editor loses focus. Called
    /// again on every new field, so the handler is attached once only.
    /// </summary>
    private void BindToField(string fieldName)
    {
        LostFocus -= OnBoundEditorLostFocus;
        if (dataField != null && !OnlyShow && !string.IsNullOrEmpty(fieldName))
            LostFocus += OnBoundEditorLostFocus;
    }

    private async void OnBoundEditorLostFocus(object sender, RoutedEventArgs e)
    {
        if (!Changed || isReadOnly || dataField == null || OnlyShow)
            return;
        if (GetVisuelleParentFrmVelrinexDetailViewEx() is not VelrinexDetailViewEx view)
            return;
        // The Value getter of a bound control returns the field's value, so the edit is read
        // from the editor.
        await view.SetFieldValueAsync(dataField, GetSolvedValue(), this);
        Changed = false;
    }

    /// <summary>
    /// Whether the field may be changed in the record's current mode, as the detail view works it
    /// out (ConfigureFieldState); set together with IsReadonly, except for a locked field.
    /// </summary>
    public bool IsEditable { get; set; } = true;

    /// <summary>
    /// A field locked in the design (placed by the design, not to be changed by the user); the
    /// detail view then takes it as not editable.
    /// </summary>
    public bool IsLocked { get; set; }

    /// <summary>
    /// The detail view (the form) that shows this field control, or null outside one.
    /// </summary>
    private VelrinexDetailViewEx ParentForm => GetVisuelleParentFrmVelrinexDetailViewEx() as VelrinexDetailViewEx;

    /// <summary>
    /// The record field this control shows.
    /// </summary>
    private cField FormField => dataField;

    /// <summary>
    /// The detail view that holds this control: the first VelrinexDetailViewEx up the visual tree,
    /// or null.
    /// </summary>
    private object GetVisuelleParentFrmVelrinexDetailViewEx()
    {
        DependencyObject parent = VisualTreeHelper.GetParent(this);
        while (parent != null && parent is not VelrinexDetailViewEx)
            parent = VisualTreeHelper.GetParent(parent);
        return parent;
    }

    // Members the other pieces of the field call.

    /// <summary>
    /// The text box of a field that shows record IDs; no editor of this version builds one, so it
    /// stays null.
    /// </summary>
    private TextBox textForIDs;

    /// <summary>
    /// The spin editor of a Spin field (the suite's numeric edit); no editor of this version
    /// builds one, so it stays null.
    /// </summary>
    private DevExpress.Xpf.Editors.TextEdit NumericEdit;

    /// <summary>
    /// The related record a ListButtons field stands for; while one is set, the field's value is
    /// its RelationID instead of the text.
    /// </summary>
    private FieldRelation RelationContainer { get; set; }

    /// <summary>
    /// The list F3 looks the field's value up in; null when the field offers none.
    /// </summary>
    private FieldLookupDefinition lookupDefinition;

    /// <summary>
    /// A related record: its key.
    /// </summary>
    public sealed class FieldRelation
    {
        public string RelationID { get; set; }
    }

    /// <summary>
    /// A text field with an input mask: the plain text box (a WPF text box enforces no mask).
    /// </summary>
    private void CreateMaskedTextBox(bool subscribeEvents)
    {
        InitializeTextBox(subscribeEvents);
    }

    /// <summary>
    /// A zip code field: the plain text box.
    /// </summary>
    private void CreateZipBox()
    {
        InitializeTextBox(true);
    }

    /// <summary>
    /// A text field that takes plain, RTF or HTML text (TextAutomatic): the rich text box, which
    /// tells the kinds apart (RTFBox.SetTextAutomatic).
    /// </summary>
    private void CreateAutoTextBox()
    {
        InitializeRtfBox(true);
    }

    /// <summary>
    /// An HTML field: the rich text box; the field's value is its HtmlText.
    /// </summary>
    private void CreateHtmlBox()
    {
        InitializeRtfBox(true);
    }

    /// <summary>
    /// A URL field: the text box with a button; the button opens the entered address, as the
    /// executable-path box runs its file.
    /// </summary>
    private void CreateWebLinkBox()
    {
        InitializeButtonTextBox();
        textBoxWithButton.ButtonClick += OnCancelButtonClick;
    }

    /// <summary>
    /// Applies what the code editor made of a key: the key is handled when the editor says so,
    /// and focus moves to the previous or next field of the detail view when the editor hands it
    /// on.
    /// </summary>
    private void HandleKeyHandlingResult(KeyHandlingResult result, System.Windows.Input.KeyEventArgs e)
    {
        if (result.Handled)
            e.Handled = true;

        if (!result.ChangeFocusToOtherControl || detailView == null)
            return;

        if (result.IsPrevious)
            detailView.FocusPreviousControl();
        else
            detailView.FocusNextControl();
        e.Handled = true;
    }

    /// <summary>
    /// The code editor's text changed: the field counts as changed and its text-changed listeners
    /// are told, as for the other editors (not while the field is being filled).
    /// </summary>
    private void OnSnapshotChanged(ActiproSoftware.Windows.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs e)
    {
        if (!isInitialized)
            return;

        Changed = true;
        textChangedHandler?.Invoke(this, new TextChangedEventArgs(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent, UndoAction.None));
    }

    /// <summary>
    /// Plays the sound set for the field (by its key) and occasion in VelrinexPropertyField.SoundFiles;
    /// a field without one, or a file that is not there, plays nothing.
    /// </summary>
    private System.Threading.Tasks.Task PlaySound(string fieldId, VelrinexPropertyField.eSoundType soundType)
    {
        if (fieldId == null
            || !VelrinexPropertyField.SoundFiles.TryGetValue((fieldId, soundType), out var soundFile)
            || !System.IO.File.Exists(soundFile))
            return System.Threading.Tasks.Task.CompletedTask;

        return System.Threading.Tasks.Task.Run(() =>
        {
            using (var player = new System.Media.SoundPlayer(soundFile))
                player.PlaySync();
        });
    }

    /// <summary>
    /// The binding of the control's value: along the path "field.Value" from the record's field
    /// the control shows.
    /// </summary>
    public VelrinexControlProperty VelrinexControlProperty => new VelrinexControlProperty { BindingPath = Fieldname + ".Value" };

    /// <summary>
    /// Whether the detail view sets the control's editable/read-only state from the record (on
    /// unless a design turns it off).
    /// </summary>
    public bool AllowReadOnly { get; set; } = true;

    /// <summary>
    /// Whether the control shows its label when the detail view shows a record.
    /// </summary>
    public bool DefaultShowLabel { get; set; } = true;

    /// <summary>
    /// The control's validation formula (see cField.Validierung); empty for none.
    /// </summary>
    public string Validierung { get; set; } = string.Empty;

    /// <summary>
    /// The form the control asks for when its value is double-clicked; null for none.
    /// </summary>
    public string OnValueDblClickedFormRequest { get; set; }

    /// <summary>
    /// The list or property grid the control shows in place of a value; null for a plain field.
    /// </summary>
    public VelrinexControlView View { get; set; }
}

/// <summary>
/// The list (GridControl) or property grid (PropGrid) a field control shows in place of a value.
/// </summary>
public class VelrinexControlView
{
    public VelrinexGrid GridControl { get; set; }

    public VelrinexPropertyGrid PropGrid { get; set; }
}

/// <summary>
/// How a field control's value is bound: the path from the record's field ("field.property").
/// </summary>
public class VelrinexControlProperty
{
    public string BindingPath { get; set; }
}
