/*
 * Kinds of grid, from normal and drop-down to selection, BI, Lua, tile and object info grids.
 */
namespace Velrinex.Client.Common.Grid;

public enum GridType {
    Normal         = 0,
    DropDown       = 1,
    Detail         = 2,
    Selection      = 3,
    MultiSelection = 4,
    BI             = 5,
    Lua            = 6,
    Tile           = 7,
    ObjectInfo     = 8,
}
