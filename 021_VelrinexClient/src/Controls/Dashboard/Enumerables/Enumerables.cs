namespace Velrinex.Client.Controls.Dashboard.Enumerables
{
    using System.Collections.Generic;

    /// <summary>
    /// Specifies the setting type.
    /// </summary>
    public enum SettingType
    {

        /// <summary>
        /// Tiles setting.
        /// </summary>
        TILES,

        /// <summary>
        /// The s d ashboards.
        /// </summary>
        DASHBOARDS,

        /// <summary>
        /// The s variables.
        /// </summary>
        VARIABLES,

        /// <summary>
        /// The grid.
        /// </summary>
        GRID,

        /// <summary>
        /// The detail view.
        /// </summary>
        DETAILVIEW,

        /// <summary>
        /// The filters.
        /// </summary>
        FILTERS,

        /// <summary>
        /// The desktop extensions.
        /// </summary>
        DESKTOP_EXTENSIONS,

        /// <summary>
        /// The reports.
        /// </summary>
        REPORTS,

        /// <summary>
        /// The pivot grid.
        /// </summary>
        PIVOTGRID,

        /// <summary>
        /// The expression fields.
        /// </summary>
        EXPRESSION_FIELDS,

        /// <summary>
        /// The Lua summary extensions.
        /// </summary>
        SUMMARY_EXTENSIONS
    }

    /// <summary>
    /// The operator.
    /// </summary>
    public enum Operator
    {

        /// <summary>
        /// The and.
        /// </summary>
        AND,

        /// <summary>
        /// The or.
        /// </summary>
        OR
    }

    /// <summary>
    /// The criteria.
    /// </summary>
    public enum Criteria
    {

        /// <summary>
        /// The equals.
        /// </summary>
        EQUALS,

        /// <summary>
        /// The greater.
        /// </summary>
        GREATER,

        /// <summary>
        /// The less.
        /// </summary>
        LESS,

        /// <summary>
        /// The greater or equal.
        /// </summary>
        GREATER_OR_EQUAL,

        /// <summary>
        /// The less or equal.
        /// </summary>
        LESS_OR_EQUAL,

        /// <summary>
        /// The begins with.
        /// </summary>
        BEGINS_WITH,

        /// <summary>
        /// The between.
        /// </summary>
        BETWEEN,

        /// <summary>
        /// The contains.
        /// </summary>
        CONTAINS,

        /// <summary>
        /// The contains text.
        /// </summary>
        CONTAINS_TEXT,

        /// <summary>
        /// The contains word.
        /// </summary>
        CONTAINS_WORD,

        /// <summary>
        /// The ends with.
        /// </summary>
        ENDS_WITH,

        /// <summary>
        /// The equals case sensitive.
        /// </summary>
        EQUALS_CASE_SENSITIVE,

        /// <summary>
        /// The full text.
        /// </summary>
        FULL_TEXT,

        /// <summary>
        /// The in.
        /// </summary>
        IN,

        /// <summary>
        /// The is empty.
        /// </summary>
        IS_EMPTY,

        /// <summary>
        /// The is not empty.
        /// </summary>
        IS_NOT_EMPTY,

        /// <summary>
        /// The not begins with.
        /// </summary>
        NOT_BEGINS_WITH,

        /// <summary>
        /// The not contains.
        /// </summary>
        NOT_CONTAINS,

        /// <summary>
        /// The not contains text.
        /// </summary>
        NOT_CONTAINS_TEXT,

        /// <summary>
        /// The not contains word.
        /// </summary>
        NOT_CONTAINS_WORD,

        /// <summary>
        /// The not ends with.
        /// </summary>
        NOT_ENDS_WITH,

        /// <summary>
        /// The not in.
        /// </summary>
        NOT_IN,

        /// <summary>
        /// The unequal.
        /// </summary>
        UNEQUAL
    }

    /// <summary>
    /// The ordering.
    /// </summary>
    public enum OrderBy
    {

        /// <summary>
        /// The non.
        /// </summary>
        NON,

        /// <summary>
        /// The a s c.
        /// </summary>
        ASC,

        /// <summary>
        /// The d e s c.
        /// </summary>
        DESC
    }

    /// <summary>
    /// The aggregation.
    /// </summary>
    public enum Aggregation
    {

        /// <summary>
        /// The non.
        /// </summary>
        NON,

        /// <summary>
        /// The s u m.
        /// </summary>
        SUM,

        /// <summary>
        /// The a v g.
        /// </summary>
        AVG,

        /// <summary>
        /// The c o u n t.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// The control type.
    /// </summary>
    public enum ControlType
    {

        /// <summary>
        /// The date picker.
        /// </summary>
        DatePicker,

        /// <summary>
        /// The date range.
        /// </summary>
        DateRange,

        /// <summary>
        /// The text box.
        /// </summary>
        TextBox,

        /// <summary>
        /// The selection box.
        /// </summary>
        SelectionBox,

        /// <summary>
        /// The bool editor.
        /// </summary>
        BoolEditor,

        /// <summary>
        /// The filter text.
        /// </summary>
        FilterText,

        /// <summary>
        /// The relative date control.
        /// </summary>
        RelativeDateControl,

        /// <summary>
        /// The none.
        /// </summary>
        None,

        /// <summary>
        /// The combo box.
        /// </summary>
        ComboBox
    }

    /// <summary>
    /// The check box variable type.
    /// </summary>
    public enum CheckboxVariableType
    {

        /// <summary>
        /// The all.
        /// </summary>
        ALL,

        /// <summary>
        /// The yes.
        /// </summary>
        YES,

        /// <summary>
        /// The no.
        /// </summary>
        NO
    }

    /// <summary>
    /// The default variable value.
    /// </summary>
    public enum DefaultVariableValue
    {

        /// <summary>
        /// The today.
        /// </summary>
        Today,

        /// <summary>
        /// The tomorrow.
        /// </summary>
        Tomorrow,

        /// <summary>
        /// The yesterday.
        /// </summary>
        Yesterday,

        /// <summary>
        /// The day after tomorrow.
        /// </summary>
        DayAfterTomorrow,

        /// <summary>
        /// The day befor yesterday.
        /// </summary>
        DayBeforYesterday,

        /// <summary>
        /// The active client.
        /// </summary>
        ActiveClient,

        /// <summary>
        /// The this week start.
        /// </summary>
        ThisWeekStart = 7,

        /// <summary>
        /// The this month start.
        /// </summary>
        ThisMonthStart,

        /// <summary>
        /// The this year start.
        /// </summary>
        ThisYearStart,

        /// <summary>
        /// The previous week start.
        /// </summary>
        PreviousWeekStart,

        /// <summary>
        /// The previous month start.
        /// </summary>
        PreviousMonthStart,

        /// <summary>
        /// The previous year start.
        /// </summary>
        PreviousYearStart,

        /// <summary>
        /// The next week start.
        /// </summary>
        NextWeekStart,

        /// <summary>
        /// The next month start.
        /// </summary>
        NextMonthStart,

        /// <summary>
        /// The next year start.
        /// </summary>
        NextYearStart,

        /// <summary>
        /// The this week end.
        /// </summary>
        ThisWeekEnd,

        /// <summary>
        /// The this month end.
        /// </summary>
        ThisMonthEnd,

        /// <summary>
        /// The this year end.
        /// </summary>
        ThisYearEnd,

        /// <summary>
        /// The previous week end.
        /// </summary>
        PreviousWeekEnd,

        /// <summary>
        /// The previous month end.
        /// </summary>
        PreviousMonthEnd,

        /// <summary>
        /// The previous year end.
        /// </summary>
        PreviousYearEnd,

        /// <summary>
        /// The next week end.
        /// </summary>
        NextWeekEnd,

        /// <summary>
        /// The next month end.
        /// </summary>
        NextMonthEnd,

        /// <summary>
        /// The next year end.
        /// </summary>
        NextYearEnd,

        /// <summary>
        /// The active user.
        /// </summary>
        ActiveUser,

        /// <summary>
        /// The yes.
        /// </summary>
        Yes,

        /// <summary>
        /// The no.
        /// </summary>
        No,

        /// <summary>
        /// The last complete 12 months.
        /// </summary>
        LastComplete12Months,

        /// <summary>
        /// The last 12 months start.
        /// </summary>
        Last12MonthsStart,

        /// <summary>
        /// The client group.
        /// </summary>
        ClientGroup,

        /// <summary>
        /// The location.
        /// </summary>
        Location,

        /// <summary>
        /// The none.
        /// </summary>
        None,

        /// <summary>
        /// The all.
        /// </summary>
        All,

        /// <summary>
        /// The active location.
        /// </summary>
        ActiveLocation,

        /// <summary>
        /// The active client group.
        /// </summary>
        ActiveClientGroup,

        /// <summary>
        /// The active purchase unit.
        /// </summary>
        ActivePurchaseUnit,

        /// <summary>
        /// The active sales unit.
        /// </summary>
        ActiveSalesUnit,

        /// <summary>
        /// A client chosen by the user (no fixed default, like ClientGroup and Location).
        /// </summary>
        Client
    }

    /// <summary>
    /// The report output.
    /// </summary>
    public enum ReportOutput
    {

        /// <summary>
        /// The list.
        /// </summary>
        List,

        /// <summary>
        /// The preview.
        /// </summary>
        Preview,

        /// <summary>
        /// The print out.
        /// </summary>
        PrintOut,

        /// <summary>
        /// The pivot grid.
        /// </summary>
        PivotGrid,

        /// <summary>
        /// The excel.
        /// </summary>
        Excel
    }

    /// <summary>
    /// The dashboard orientation.
    /// </summary>
    public enum DashboardOrientation
    {

        /// <summary>
        /// The vertical.
        /// </summary>
        Vertical,

        /// <summary>
        /// The vertical wrapped.
        /// </summary>
        VerticalWrapped
    }

    /// <summary>
    /// The date interval measurement.
    /// </summary>
    public enum DateIntervalMeasurement
    {

        /// <summary>
        /// The day.
        /// </summary>
        Day,

        /// <summary>
        /// The week.
        /// </summary>
        Week
    }

    /// <summary>
    /// The tile size.
    /// </summary>
    public enum TileSize
    {

        /// <summary>
        /// The size 1 x 1.
        /// </summary>
        Size1x1,

        /// <summary>
        /// The size 2 x 1.
        /// </summary>
        Size2x1,

        /// <summary>
        /// The size 2 x 2.
        /// </summary>
        Size2x2,

        /// <summary>
        /// The size 3 x 1.
        /// </summary>
        Size3x1,

        /// <summary>
        /// The size 3 x 2.
        /// </summary>
        Size3x2,

        /// <summary>
        /// The size 3 x 3.
        /// </summary>
        Size3x3,

        /// <summary>
        /// The size 4 x 3.
        /// </summary>
        Size4x3,

        /// <summary>
        /// The size 5 x 3.
        /// </summary>
        Size5x3,

        /// <summary>
        /// The size 05 x 05.
        /// </summary>
        Size05x05
    }

    /// <summary>
    /// The tile color.
    /// </summary>
    public enum TileColor
    {

        /// <summary>
        /// The gray.
        /// </summary>
        Gray,

        /// <summary>
        /// The placid blue.
        /// </summary>
        PlacidBlue,

        /// <summary>
        /// The comfrey.
        /// </summary>
        Comfrey,

        /// <summary>
        /// The freesia.
        /// </summary>
        Freesia,

        /// <summary>
        /// The cayenne.
        /// </summary>
        Cayenne,

        /// <summary>
        /// The magenta purple.
        /// </summary>
        MagentaPurple,

        /// <summary>
        /// The purple haze.
        /// </summary>
        PurpleHaze,

        /// <summary>
        /// The paloma.
        /// </summary>
        Paloma,

        /// <summary>
        /// The sand.
        /// </summary>
        Sand,

        /// <summary>
        /// The celosia orange.
        /// </summary>
        CelosiaOrange,

        /// <summary>
        /// The dazzling blue.
        /// </summary>
        DazzlingBlue,

        /// <summary>
        /// The red.
        /// </summary>
        Red,

        /// <summary>
        /// The white.
        /// </summary>
        White,

        /// <summary>
        /// The violet tulip.
        /// </summary>
        VioletTulip,

        /// <summary>
        /// The hemlock.
        /// </summary>
        Hemlock,

        /// <summary>
        /// The radiant orchid.
        /// </summary>
        RadiantOrchid,

        /// <summary>
        /// The quanoza blue.
        /// </summary>
        QuanozaBlue,

        /// <summary>
        /// The quanoza green.
        /// </summary>
        QuanozaGreen,
    }

    /// <summary>
    /// The tile type.
    /// </summary>
    public enum TileType
    {

        /// <summary>
        /// The dashboard.
        /// </summary>
        Dashboard,

        /// <summary>
        /// The KPI.
        /// </summary>
        KPI,

        /// <summary>
        /// The list.
        /// </summary>
        List,

        /// <summary>
        /// The pie chart.
        /// </summary>
        PieChart,

        /// <summary>
        /// The bar chart.
        /// </summary>
        BarChart,

        /// <summary>
        /// The funnel chart.
        /// </summary>
        FunnelChart,

        /// <summary>
        /// The object link list.
        /// </summary>
        ObjectLinkList,

        /// <summary>
        /// The report.
        /// </summary>
        Report,

        /// <summary>
        /// The pivot grid.
        /// </summary>
        PivotGrid,

        /// <summary>
        /// The object info.
        /// </summary>
        ObjectInfo,

        /// <summary>
        /// The action button.
        /// </summary>
        ActionButton,

        /// <summary>
        /// The contact person.
        /// </summary>
        ContactPerson
    }

    /// <summary>
    /// The source type.
    /// </summary>
    public enum KpiTileSource
    {

        /// <summary>
        /// The sql.
        /// </summary>
        Sql,

        /// <summary>
        /// The lua.
        /// </summary>
        Lua,

        /// <summary>
        /// The database object.
        /// </summary>
        DatabaseObject,

        /// <summary>
        /// The none.
        /// </summary>
        None
    }

    /// <summary>
    /// The list tile source.
    /// </summary>
    public enum ListTileSource
    {

        /// <summary>
        /// The sql.
        /// </summary>
        Sql,

        /// <summary>
        /// The lua sql.
        /// </summary>
        LuaSql,

        /// <summary>
        /// The lua object.
        /// </summary>
        LuaDataTable,

        /// <summary>
        /// The database object.
        /// </summary>
        DatabaseObject,

        /// <summary>
        /// The XML design of an object.
        /// </summary>
        XmlObjectDesign
    }

    /// <summary>
    /// The layer a tile is drawn in.
    /// </summary>
    public enum TileDisplayOrder
    {
        BackgroundLowest
    }

    /// <summary>
    /// Where a tile's content sits inside the tile.
    /// </summary>
    public enum TilePosition
    {
        Center
    }
}
