namespace Velrinex.Types;

/// <summary>
///     Typen von <see cref="DbObjectDesign.DesignType" />
/// </summary>
public static class DbObjectDesignTypes
{
    /// <summary>
    ///     PrintDesignBIList
    /// </summary>
    public const string PrintDesignBiList = "PrintDesignBIList";

    /// <summary>
    ///     PrintDesignList
    /// </summary>
    public const string PrintDesignList = "PrintDesignList";

    /// <summary>
    ///     DetailGrid
    /// </summary>
    public const string DetailGrid = "DetailGrid";

    /// <summary>
    ///     Formular
    /// </summary>
    public const string Formular = "Formular";

    /// <summary>
    ///     FormularV2
    /// </summary>
    public const string FormularV2 = "FormularV2";

    /// <summary>
    ///     Filter
    /// </summary>
    public const string Filter = "Filter";

    /// <summary>
    ///     Dashboard
    /// </summary>
    public const string Dashboard = "Dashboard";

    /// <summary>
    ///     Tile
    /// </summary>
    public const string Tile = "Tile";

    /// <summary>
    ///     Grid
    /// </summary>
    public const string Grid = "Grid";

    /// <summary>
    ///     ObjectDesktopExtension
    /// </summary>
    public const string ObjectDesktopExtension = "ObjectDesktopExtension";

    /// <summary>
    ///     Report
    /// </summary>
    public const string Report = "Report";

    /// <summary>
    ///     Filters
    /// </summary>
    public const string Filters = "Filters";

    /// <summary>
    ///     FilterVariables
    /// </summary>
    public const string FilterVariables = "FilterVariables";
}
