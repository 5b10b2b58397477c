/*
 * View model for a settings bar that defines a computed grid field from an expression and saves
 * it. Its properties read and write a shared ExpressionFieldModel and raise change notifications.
 * OpenExpressionEditor checks the name and caption, puts an editable column into the grid and
 * opens the grid's unbound expression editor. Handlers attached when that editor is created copy
 * the grid window's theme and set the column's unbound type from a trial evaluation. VelrinexGrid
 * must be set before OpenExpressionEditor, and OpenExpressionEditor must run before
 * WriteToDatabase, which reads the column's type.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;
using Velrinex.Client.Windows.Controls;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public class NewExpressionFieldSettingsBarViewModel : ModelBase
{
    private IServerConnector _connector;
    private ExpressionFieldModel _expressionFieldModel;

    public ExpressionFieldModel ExpressionFieldModel
    {
        get => _expressionFieldModel;
        set
        {
            _expressionFieldModel = value;
            OnPropertyChanged(nameof(ExpressionFieldModel));
        }
    }

    /// <summary>
    /// Setting FieldName also overwrites Caption, so a separate caption must be set after the field
    /// name.
    /// </summary>
    public string FieldName
    {
        get => ExpressionFieldModel.FieldName;
        set
        {
            ExpressionFieldModel.FieldName = value;
            OnPropertyChanged(nameof(FieldName));
            ExpressionFieldModel.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }

    public string Caption
    {
        get => ExpressionFieldModel.Caption;
        set
        {
            ExpressionFieldModel.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }

    public string Expression
    {
        get => ExpressionFieldModel.UnboundExpression;
        set
        {
            ExpressionFieldModel.UnboundExpression = value;
            OnPropertyChanged(nameof(Expression));
        }
    }

    public IServerConnector Connector
    {
        get => _connector;
        set
        {
            _connector = value;
            OnPropertyChanged(nameof(Connector));
        }
    }

    public DatabaseObjectModel SelectedDatabaseObject
    {
        get => ExpressionFieldModel.SelectedDatabaseObject;
        set
        {
            ExpressionFieldModel.SelectedDatabaseObject = value;
            OnPropertyChanged(nameof(SelectedDatabaseObject));
            OnPropertyChanged(nameof(SelectedDatabaseObjectName));
        }
    }

    /// <summary>
    /// The setter swaps in a new DatabaseObjectModel that carries only the name, so other
    /// properties of the previous object are dropped.
    /// </summary>
    public string SelectedDatabaseObjectName
    {
        get
        {
            var selectedObject = SelectedDatabaseObject;
            return selectedObject?.Name;
        }
        set
        {
            SelectedDatabaseObject = new DatabaseObjectModel
            {
                Name = value
            };

            OnPropertyChanged(nameof(SelectedDatabaseObjectName));
        }
    }
    public string DatabaseObjectGuid
    {
        get => ExpressionFieldModel.DatabaseObjectGuid;
        set
        {
            ExpressionFieldModel.DatabaseObjectGuid = value;
            OnPropertyChanged(nameof(DatabaseObjectGuid));
        }
    }

    private VelrinexGrid _velrinexGrid;
    /// <summary>
    /// Raises no change notification; OpenExpressionEditor and the editor handlers dereference this
    /// grid, so it must be assigned first.
    /// </summary>
    public VelrinexGrid VelrinexGrid
    {
        get { return _velrinexGrid; }
        set
        {
            _velrinexGrid = value;
        }
    }
    /// <summary>
    /// Built on the first OpenExpressionEditor call and reused afterwards; WriteToDatabase
    /// dereferences it.
    /// </summary>
    private GridColumn _unboundExpressionEditorColumn;

    /// <summary>
    /// The model is created here because every forwarding property dereferences it without a null
    /// check.
    /// </summary>
    public NewExpressionFieldSettingsBarViewModel()
    {
        ExpressionFieldModel = new ExpressionFieldModel();
    }
    /// <summary>
    /// Runs each time the grid creates an expression editor and hooks both load handlers onto that
    /// control.
    /// </summary>
    private void ExpressionEditorSetDataAccessor(object sender, UnboundExpressionEditorEventArgs e)
    {
        var control = (ExpressionEditorControl)e.ExpressionEditorControl;
        control.Loaded += ExpressionEditorControl_Loaded;
        control.Loaded += UnboundExpressionEditor_Loaded;
    }

    private void ExpressionEditorControl_Loaded(object sender, RoutedEventArgs e)
    {
        var control = sender as ExpressionEditorControl;
        // Unsubscribes itself so the theme is copied only once per control.
        control.Loaded -= ExpressionEditorControl_Loaded;

        var theme = ThemeManager.GetTheme(Window.GetWindow(_velrinexGrid));
        ThemeManager.SetTheme(Window.GetWindow(control), theme);
    }
    private void UnboundExpressionEditor_Loaded(object sender, RoutedEventArgs e)
    {
        var control = sender as ExpressionEditorControl;
        Expression = control.Expression;

        // The grid's current row serves as sample data; with no current row the evaluation is
        // given a null item.
        var exampleData = _velrinexGrid.Grid.CurrentItem;

        var expressionEvaluator = new ExpressionEvaluator(TypeDescriptor.GetProperties(exampleData), CriteriaOperator.Parse(Expression));
        var expressionResult = expressionEvaluator.Evaluate(exampleData);
        // The type comes from one sample result: for example [Price] * 2 with a double Price gives
        // double, so Decimal. A null result selects Object, and DateTime is stored as String.
        Type objType = expressionResult == null ? null : expressionResult.GetType();

        if (objType == typeof(string))
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.String;
        else if (objType == typeof(double))
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.Decimal;
        else if (objType == typeof(int))
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.Integer;
        else if (objType == typeof(bool))
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.Boolean;
        else if (objType == typeof(DateTime))
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.String;
        else
            _unboundExpressionEditorColumn.UnboundType = UnboundColumnType.Object;

        // Removing the creation handler keeps later OpenExpressionEditor calls from stacking
        // duplicate subscriptions.
        _velrinexGrid.Grid.View.UnboundExpressionEditorCreated -= ExpressionEditorSetDataAccessor;
    }

    public void OpenExpressionEditor()
    {
        // Both name and caption are required, because the column is identified by FieldName and
        // shown under Caption.
        if (string.IsNullOrEmpty(FieldName) || string.IsNullOrEmpty(Caption))
        {
            VelrinexMessageBox.Show(WindowLanguage.U59087, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            return;
        }

        // Removes earlier editable columns with this field name, including the reused editor
        // column, while read-only columns of the same name stay.
        VelrinexGrid.Grid.Columns.RemoveAll(IsExpressionEditorColumn);
        // After the first call this returns the existing column, so later changes to name, caption
        // or expression are not applied to it.
        _unboundExpressionEditorColumn = CreateColumn();
        VelrinexGrid.Grid.Columns.Add(_unboundExpressionEditorColumn);

        // Subscribes before showing the editor so the creation event is caught.
        _velrinexGrid.Grid.View.UnboundExpressionEditorCreated += ExpressionEditorSetDataAccessor;
        VelrinexGrid.Grid.View.ShowUnboundExpressionEditor(_unboundExpressionEditorColumn);
    }

    private GridColumn CreateColumn()
    {
        if (_unboundExpressionEditorColumn != null)
            return _unboundExpressionEditorColumn;

        return new GridColumn()
        {
            FieldName = string.Format("{0}", FieldName),
            Name = string.Format("{0}", FieldName),
            ReadOnly = false,
            AllowUnboundExpressionEditor = true,
            UnboundExpression = Expression,
            Visible = true,
            Header = Caption,
        };
    }

    internal async Task<bool> WriteToDatabase()
    {
        bool success;
        // The type chosen during editing is copied onto the model before it is saved through the
        // connector.
        ExpressionFieldModel.UnboundType = _unboundExpressionEditorColumn.UnboundType;
        success = await ExpressionFieldModel.WriteToDatabase(Connector);
        return success;
    }

    private bool IsExpressionEditorColumn(GridColumn column)
    {
        // A column matches only on the exact field name and only when it is editable.
        if (column.FieldName != string.Format("{0}", FieldName))
            return false;

        return !column.ReadOnly;
    }
}
