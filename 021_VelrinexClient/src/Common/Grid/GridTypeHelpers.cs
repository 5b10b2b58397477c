/*
 * Converts grid types between the GridType and eGridType enums in both directions and classifies
 * grid types by behaviour. Converting a GridType to eGridType folds Normal, Lua, Tile and
 * ObjectInfo into eGridType.Normal, so converting back returns GridType.Normal and the original
 * kind is lost. Values not listed in a switch throw ArgumentOutOfRangeException.
 */
using System;
using Velrinex.Types;

namespace Velrinex.Client.Common.Grid
{
	public static class GridTypeHelpers
    {
        /// <summary>
        /// Several kinds collapse into one target value. For example, GridType.Tile becomes
        /// eGridType.Normal, the same result as GridType.Normal.
        /// </summary>
        public static eGridType ToEGridType(this GridType gridType)
        {
            switch (gridType)
            {
                case GridType.Normal:
                case GridType.Lua:
                case GridType.Tile:
                case GridType.ObjectInfo:
                    return eGridType.Normal;
                case GridType.DropDown:
                    return eGridType.DropDown;
                case GridType.Detail:
                    return eGridType.Detail;
                case GridType.Selection:
                    return eGridType.Selection;
                case GridType.MultiSelection:
                    return eGridType.MultiSelection;
                case GridType.BI:
                    return eGridType.BI;
                default:
                    throw new ArgumentOutOfRangeException("Unhandled enum an GridTypeHelpers");
            }
        }

        /// <summary>
        /// This overload shares its name with the method above but converts the other way.
        /// eGridType.Normal always maps to GridType.Normal, so a Lua, Tile or ObjectInfo grid
        /// cannot be recovered from an eGridType.
        /// </summary>
        public static GridType ToEGridType(this eGridType gridType)
        {
            switch (gridType)
            {
                case eGridType.Normal:
                    return GridType.Normal;
                case eGridType.DropDown:
                    return GridType.DropDown;
                    case eGridType.Detail:
                    return GridType.Detail;
                case eGridType.Selection:
                    return GridType.Selection;
                case eGridType.MultiSelection:
                    return GridType.MultiSelection;
                case eGridType.BI:
                    return GridType.BI;
                default:
                    throw new ArgumentOutOfRangeException("Unhandled enum an GridTypeHelpers");
            }
        }

        /// <summary>
        /// A multi selection picks the child records to link, so a double click does not end it.
        /// </summary>
        public static bool IsChildSelection(this GridType gridType)
        {
            return gridType == GridType.MultiSelection;
        }

        public static bool IsNormal(this GridType gridType)
        {
            // Goes through the eGridType conversion, so Lua, Tile and ObjectInfo grids also count
            // as normal here. A value that conversion does not handle throws instead of returning
            // false.
            return gridType.ToEGridType() == eGridType.Normal;
        }

        /// <summary>
        /// Each case is listed explicitly, so a value not named here reaches default and throws
        /// instead of returning false.
        /// </summary>
        public static bool IsDragAndDropType(this GridType gridType)
        {
            switch (gridType)
            {
                case GridType.Normal:
                case GridType.Detail:
                case GridType.ObjectInfo:
                    return true;
                case GridType.DropDown:
                case GridType.Selection:
                case GridType.MultiSelection:
                case GridType.BI:
                case GridType.Lua:
                case GridType.Tile:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("Unhandled enum an GridTypeHelpers");
            }
        }
    }
}
