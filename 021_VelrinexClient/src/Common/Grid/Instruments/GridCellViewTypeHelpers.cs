/*
 * Maps a field's data type to the kind of grid cell view that shows it, and gives each cell view
 * kind its default horizontal alignment. The two extension methods can be chained: a field type
 * first becomes a view type, which then picks an alignment.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using System;
using System.Windows;
namespace Velrinex.Client.Common.Grid.Instruments;
public static class GridCellViewTypeHelpers
{
    /// <summary>
    /// Field types not listed here map to None rather than throwing, and None still gets a Center
    /// alignment below.
    /// </summary>
    public static GridCellViewType ToGridCellViewType(this eFieldType eFieldType) => eFieldType switch
    {
        eFieldType.Boolean => GridCellViewType.CheckBox,
        eFieldType.Image => GridCellViewType.ImageView,

        eFieldType.Time or eFieldType.DateTime or eFieldType.Date => GridCellViewType.DateTime,
        eFieldType.TimeSpan => GridCellViewType.TimeSpan,

        eFieldType.SmallInt or eFieldType.Integer or eFieldType.Long or eFieldType.Double => GridCellViewType.Number,

        eFieldType.Text => GridCellViewType.TextField,
        eFieldType.Memo => GridCellViewType.TextArea,

        _ => GridCellViewType.None,
    };
    /// <summary>
    /// The field type is used only in the exception message. StaticFirst and StaticLast never come
    /// out of ToGridCellViewType, so callers must get them elsewhere. Any value outside the listed
    /// cases, such as an out-of-range cast, throws.
    /// </summary>
    public static HorizontalAlignment GetDefaultHorizontalAlignment(this GridCellViewType cellViewType, eFieldType eFieldType) => cellViewType switch
    {
        GridCellViewType.None => HorizontalAlignment.Center,
        GridCellViewType.TextField => HorizontalAlignment.Left,
        GridCellViewType.CheckBox => HorizontalAlignment.Center,
        GridCellViewType.ImageView => HorizontalAlignment.Stretch,
        GridCellViewType.DateTime => HorizontalAlignment.Left,
        GridCellViewType.TimeSpan => HorizontalAlignment.Left,
        GridCellViewType.Number => HorizontalAlignment.Right,
        GridCellViewType.TextArea => HorizontalAlignment.Left,
        GridCellViewType.StaticFirst => HorizontalAlignment.Center,
        GridCellViewType.StaticLast => HorizontalAlignment.Center,
        _ => throw new UnexpectedCaseException(nameof(GridCellViewTypeHelpers), $"cellViewType == {cellViewType}, eFieldType == {eFieldType}"),
    };
}
