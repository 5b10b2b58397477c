// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the table view of
// a grid: editing switch, format rules and cell events. It draws nothing.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class TableView : Control
    {
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(TableView));

        public event CellValueChangedEventHandler CellValueChanged;

        public event ShowingEditorEventHandler ShowingEditor;

        public event GridCellValidationEventHandler ValidateCell;

        public bool AllowEditing
        {
            get => (bool)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public ObservableCollection<FormatConditionBase> FormatConditions { get; } = new ObservableCollection<FormatConditionBase>();

        /// <summary>The stand-in lays out no rows, so no point is in a row.</summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d)
        {
            return new TableViewHitInfo();
        }
    }
}
