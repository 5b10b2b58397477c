/*
 * Holds the settings for a new summary extension (field name, caption, summary display type,
 * expression and database object) and passes most of them through to a SummaryExtensionModel,
 * raising change notifications for bindings. The pivot grid must be assigned before
 * OpenExpressionEditor is called. That method builds a hidden temporary field from the current
 * settings and adds it to the grid only around the call that shows the unbound expression editor.
 * Expression edits on that field come back through the grid's expression-changed event and are
 * copied into Expression. WriteToDatabase hands the model and connector to the model's own write.
 */
namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

using Common.DataLayer.ServerClasses;
using Controls.Dashboard.Extensions;
using Controls.Dashboard.Models.ExpressionFieldModels;
using DevExpress.Xpf.Core;
using Models;
using Velrinex.Client.Windows.Controls.PivotGrid;
using Velrinex.Client.Windows.Controls.PivotGrid.Wrappers;
using System.Collections.Generic;
using System.Threading.Tasks;

public class NewSummaryExtensionSettingBarViewModel : ModelBase
{
    private IServerConnector _Connector;

    private PivotGrid _PivotGrid;

    private SummaryExtensionModel _SummaryExtensionModel;

    private SummaryDisplayTypeWrapper _selectedSummaryDisplayField;

    private bool _IsExpressionEnabled;

    /// <summary>
    /// The field last built for the expression editor, kept so the event handler can tell its edits
    /// apart from those on other fields.
    /// </summary>
    private DevExpress.Xpf.PivotGrid.PivotGridField tempField;

    public SummaryExtensionModel SummaryExtensionModel
    {
        get { return this._SummaryExtensionModel; }
        set
        {
            this._SummaryExtensionModel = value;
            OnPropertyChanged(nameof(SummaryExtensionModel));
        }
    }

    public string FieldName
    {
        // Reads and writes go straight to SummaryExtensionModel, which the constructor creates, so
        // that property must not be left null.
        get { return this.SummaryExtensionModel.FieldName; }
        set
        {
            this.SummaryExtensionModel.FieldName = value;
            OnPropertyChanged(nameof(FieldName));
            // Setting FieldName also overwrites Caption; for example, FieldName "Total" makes
            // Caption "Total", so a different caption must be set afterwards.
            this.SummaryExtensionModel.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }

    public string Caption
    {
        get { return this.SummaryExtensionModel.Caption; }
        set
        {
            this.SummaryExtensionModel.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }

    public IEnumerable<SummaryDisplayTypeWrapper> AvailableSummaryDisplayFields => SummaryDisplayTypeWrapper.GetAvailableSummaryDisplayFields();

    public SummaryDisplayTypeWrapper SelectedSummaryDisplayField
    {
        get { return this._selectedSummaryDisplayField; }
        set
        {
            this._selectedSummaryDisplayField = value;

            // Only the Default display type enables expression editing, because GenerateNewField
            // uses the expression only in that case; a null selection disables it.
            if (value != null && value.Type == DevExpress.Xpf.PivotGrid.FieldSummaryDisplayType.Default)
            {
                this.IsExpressionEnabled = true;
            }
            else
            {
                this.IsExpressionEnabled = false;
            }

            OnPropertyChanged(nameof(SelectedSummaryDisplayField));
        }
    }

    public bool IsExpressionEnabled
    {
        get { return _IsExpressionEnabled; }
        set
        {
            _IsExpressionEnabled = value;
            OnPropertyChanged(nameof(IsExpressionEnabled));
        }
    }

    public string Expression
    {
        get { return this.SummaryExtensionModel.Expression; }
        set
        {
            this.SummaryExtensionModel.Expression = value;
            OnPropertyChanged(nameof(Expression));
        }
    }

    public IServerConnector Connector
    {
        get { return this._Connector; }
        set
        {
            this._Connector = value;
            OnPropertyChanged(nameof(Connector));
        }
    }

    public DatabaseObjectModel SelectedDatabaseObject
    {
        get { return this.SummaryExtensionModel.SelectedDatabaseObject; }
        set
        {
            this.SummaryExtensionModel.SelectedDatabaseObject = value;
            OnPropertyChanged(nameof(SelectedDatabaseObject));
            // The name is derived from the object, so its binding is notified as well.
            OnPropertyChanged(nameof(SelectedDatabaseObjectName));
        }
    }

    public string SelectedDatabaseObjectName
    {
        get { return this.SelectedDatabaseObject?.Name; }
        set
        {
            // Replaces the whole object with a new one that carries only the name; no other values
            // from the previous object are kept.
            this.SelectedDatabaseObject = new DatabaseObjectModel()
            {
                Name = value,
            };
            OnPropertyChanged(nameof(SelectedDatabaseObjectName));
        }
    }


    public PivotGrid PivotGrid
    {
        get { return this._PivotGrid; }
        set
        {
            this._PivotGrid = value;
            // Each assignment adds another handler to the new grid's control, and a null grid
            // throws here.
            this._PivotGrid.PivotGridControl.FieldUnboundExpressionChanged += OnFieldUnboundExpressionChanged;
        }
    }

    public NewSummaryExtensionSettingBarViewModel()
    {
        this.SummaryExtensionModel = new SummaryExtensionModel();
        // Uses the wrapper's explicit conversion, which also enables expression editing through
        // the setter.
        this.SelectedSummaryDisplayField = (SummaryDisplayTypeWrapper)DevExpress.Xpf.PivotGrid.FieldSummaryDisplayType.Default;
    }

    private void OnFieldUnboundExpressionChanged(object sender, DevExpress.Xpf.PivotGrid.PivotFieldEventArgs e)
    {
        // Only expression changes made on the temporary field are copied into this model's Expression.
        if (e.Field != this.tempField)
            return;
        this.Expression = e.Field.UnboundExpression;
    }

    public void OpenExpressionEditor()
    {
        // Both values are needed because they form the temporary field's name and caption.
        if (string.IsNullOrEmpty(this.FieldName) || string.IsNullOrEmpty(this.Caption))
        {
            DXMessageBox.Show(Resources.SettingBar.DXMessageBoxResources.YouNeedToSaveYourReport);
            return;
        }

        // Removes visible fields named after the unmodified FieldName; temporary fields built
        // below are hidden and so not matched.
        this.PivotGrid.Fields.RemoveAll(x => x.Name == string.Format("PivotGridFieldNew{0}Field", this.FieldName) && x.Visible);
        // The cached tempField is cleared first, so the field shown in the editor reflects the
        // current FieldName, Caption, display type and expression.
        this.tempField = null;
        this.tempField = this.GenerateNewField();
        // The field is in the grid only for the editor call and is removed right after it.
        this.PivotGrid.Fields.Add(this.tempField);
        this.PivotGrid.PivotGridControl.ShowUnboundExpressionEditor(this.tempField);
        this.PivotGrid.Fields.Remove(this.tempField);
    }

    private DevExpress.Xpf.PivotGrid.PivotGridField GenerateNewField()
    {
        // Returns the cached field; OpenExpressionEditor clears the cache first, so there a new
        // field is always built.
        if (this.tempField != null)
            return this.tempField;

        var field = new DevExpress.Xpf.PivotGrid.PivotGridField(this.FieldName, DevExpress.Xpf.PivotGrid.FieldArea.DataArea)
        {
            Name = string.Format("PivotGridFieldNew{0}Field", this.FieldName.Replace(" ", string.Empty)),
            Caption = this.Caption,
            Visible = false,
            AllowFilter = true,
            AllowUnboundExpressionEditor = true,
            AllowSort = true,
            AllowDrag = true
        };

        // Default means an expression-based unbound field of type Object, returned without a
        // summary display type.
        if ((DevExpress.Xpf.PivotGrid.FieldSummaryDisplayType)this.SelectedSummaryDisplayField == DevExpress.Xpf.PivotGrid.FieldSummaryDisplayType.Default)
        {
            field.UnboundExpression = this.Expression;
            field.UnboundType = DevExpress.Xpf.PivotGrid.FieldUnboundColumnType.Object;
            return field;
        }

        // Other display types set the summary display type through the dependency property instead
        // of an expression, and the field is listed in the customization form.
        field.SetValue(DevExpress.Xpf.PivotGrid.PivotGridField.SummaryDisplayTypeProperty,
            this.SelectedSummaryDisplayField.Type);
        field.ShowInCustomizationForm = true;

        return field;
    }

    internal async Task<bool> WriteToDatabase()
    {
        // The result is the model's own write result, passed back unchanged.
        var databaseResult =
            await this.SummaryExtensionModel.WriteToDatabase(this.Connector);
        return databaseResult;
    }
}
