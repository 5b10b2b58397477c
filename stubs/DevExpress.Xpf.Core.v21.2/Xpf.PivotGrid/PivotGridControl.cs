// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a WPF
// control that keeps its fields; it lays out and draws no cells.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridControl : Control
    {
        public PivotGridControl()
        {
            Fields.CollectionChanged += (sender, e) =>
            {
                foreach (PivotGridField field in e.NewItems ?? new PivotGridField[0])
                {
                    field.Owner = this;
                }
            };
        }

        public event EventHandler<PivotFieldAreaChangingEventArgs> FieldAreaChanging;

        public ObservableCollection<PivotGridField> Fields { get; } = new ObservableCollection<PivotGridField>();

        private int updateLock;

        /// <summary>The rows the grid sums up; kept, the stand-in computes no cells from them.</summary>
        public object DataSource { get; set; }

        /// <summary>Whether the grid shows its loading panel.</summary>
        public bool ShowLoadingPanel { get; set; }

        /// <summary>True between BeginUpdate and the matching EndUpdate.</summary>
        public bool IsLoading => updateLock > 0;

        /// <summary>Holds back the grid's updates until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            updateLock++;
        }

        public void EndUpdate()
        {
            if (updateLock > 0)
            {
                updateLock--;
            }
        }

        /// <summary>A source the layout is taken from; kept, the stand-in reads no layout from it.</summary>
        public object LayoutSource { get; set; }

        /// <summary>The number of the grid's fields that stand in the area.</summary>
        public int GetFieldCountByArea(FieldArea area)
        {
            return Fields.Count(field => field.Area == area);
        }

        /// <summary>The stand-in lays out no cells, so there are no widths to fit.</summary>
        public void BestFit()
        {
        }

        /// <summary>The stand-in keeps no layout: nothing is written to the stream.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
        }

        internal bool OnFieldAreaChanging(PivotGridField field, FieldArea newArea)
        {
            var args = new PivotFieldAreaChangingEventArgs(field, newArea);
            FieldAreaChanging?.Invoke(this, args);
            return args.Allow;
        }
    }
}
