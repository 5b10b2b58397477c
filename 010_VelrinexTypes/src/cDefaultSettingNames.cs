/*
 * Setting name strings kept as constants in one place, so every reader and writer of a setting
 * uses the same text.
 */
using System;

namespace Velrinex.Types
{
    public static class cDefaultSettingNames
    {
        public const String BI = "BI";  // BI
        public const String BIGrid = "BIGrid";  // BIGrid
        /// <summary>
        /// This value and four others end in an underscore that the remaining names lack; the
        /// underscore is part of the value, so any key built from it keeps the underscore.
        /// </summary>
        public const String CustomizedSetting = "CustomizedSetting_";  // CustomizedSetting_
        public const String Dashboard = "Dashboard";  // Dashboard
        public const String DetailGrid = "DetailGrid_";  // DetailGrid_
        public const String DockManagerState = "DockManagerState";  // DockManagerState
        public const String DropDownGrid = "DropDownGrid";  // DropDownGrid
        public const String Filter = "Filter";  // Filter
        public const String Formular = "Formular";  // Formular
        /// <summary>
        /// FormularV2 starts with the text of Formular, so a prefix match on Formular also matches
        /// it.
        /// </summary>
        public const String FormularV2 = "FormularV2";  // FormularV2
        public const String Grid = "Grid";  // Grid
        public const String MasterDetail = "MasterDetail_";  // MasterDetail_
        public const String PrintDesignBILabel = "PrintDesignBILabel_";  // PrintDesignBILabel_
        public const String PrintDesignBIList = "PrintDesignBIList_";  // PrintDesignBIList_
        public const String PrintDesignLabel = "PrintDesignLabel";  // PrintDesignLabel
        public const String PrintDesignList = "PrintDesignList";  // PrintDesignList
        public const String SelectionBoxGrid = "SelectionBoxGrid";  // SelectionBoxGrid
        public const String Tile = "Tile";  // Tile
    }
}
