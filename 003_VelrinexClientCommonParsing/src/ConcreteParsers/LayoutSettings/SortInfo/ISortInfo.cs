namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo;
/// <summary>
/// Represents an interface that contains information about how the datasource of a Grid is sorted.
/// Here we store the field name by which the grid is sorted and the order. (Ascending or Descending)
/// </summary>
public interface ISortInfo
{
    /// <summary>
    /// If the grid is sorted by a single column, the fieldname by which the grid is sorted is stored here.
    /// </summary>
    string FieldName { get; set; }
    /// <summary>
    /// Represents the sort order of the current grid, based on the fieldname stored in the FieldName property.
    /// </summary>
    SortOrders SortOrder { get; set; }
}
/// <summary>
/// None means the grid is not sorted by the stored FieldName, so FieldName has no effect on the
/// order.
/// </summary>
public enum SortOrders
{
    None,
    Ascending,
    Descending,
}
