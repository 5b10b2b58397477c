/*
 * Extension method that maps a Lua sort order onto the grid column sort order, with no sorting as
 * the fallback.
 */
using DevExpress.Data;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls.Converters
{
    public static class LuaOrderToColumnSortOrderConverter
    {
        public static ColumnSortOrder ToColumnSortOrder(this LuaOrder order)
        {
            switch (order)
            {
                case LuaOrder.NONE:
                    return ColumnSortOrder.None;
                case LuaOrder.ASC:
                    return ColumnSortOrder.Ascending;
                case LuaOrder.DESC:
                    return ColumnSortOrder.Descending;
                // Any value outside the three named orders means no sorting rather than an error.
                default:
                    return ColumnSortOrder.None;
            }
        }
    }
}
