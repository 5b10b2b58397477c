/*
 * Supplies the per-field data a grid needs: field name, display format, the field and its type,
 * and how its cells render.
 */
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Grid;

public interface IGridFieldDataProvider {
    GridCellViewType CellViewType { get; }

    string FieldName { get; }

    string DisplayFormat { get; }

    cField Field { get; }

    eFieldType FieldType { get; }
}
