// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the areas a
// field may be put in.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    [Flags]
    public enum FieldAllowedAreas
    {
        None = 0,
        RowArea = 1,
        ColumnArea = 2,
        FilterArea = 4,
        DataArea = 8,
        All = RowArea | ColumnArea | FilterArea | DataArea
    }
}
