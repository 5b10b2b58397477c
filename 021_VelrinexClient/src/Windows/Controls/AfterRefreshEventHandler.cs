namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The after refresh event handler.
    /// </summary>
    public delegate void AfterRefreshEventHandler(object sender, GridAfterRefreshEventArgs e);

    /// <summary>
    /// The after refresh grid.
    /// </summary>
    public delegate void AfterRefreshGrid(object sender, System.EventArgs e);

    /// <summary>
    /// The after select row event handler.
    /// </summary>
    public delegate void AfterSelectRowEventHandler(object sender, GridDetailObjectEventArgs e);

    /// <summary>
    /// The change tab item header event handler.
    /// </summary>
    public delegate void ChangeTabItemHeaderEventHandler(object sender, TabItemHeaderEventArgs e);

    /// <summary>
    /// The close desktop event handler.
    /// </summary>
    public delegate void CloseDesktopEventHandler(object sender, CloseDesktopEventArgs args);

    /// <summary>
    /// Filter state shown on a desktop tab. NotFiltered means filtering is impossible on that tab,
    /// which is different from Normal, where filtering is possible but none is applied.
    /// </summary>
    public enum DesktopGroupItemFilterState {
        /// <summary>
        /// No Filter is applied on this tab
        /// </summary>
        Normal,
        /// <summary>
        /// At least one Filter is applied on the this tab
        /// </summary>
        Filtered,
        /// <summary>
        /// NO Filter can be applied on this tab
        /// </summary>
        NotFiltered
    }

    /// <summary>
    /// The desktop menu click event handler.
    /// </summary>
    public delegate void DesktopMenuClickEventHandler(object sender, DesktopMenuClickEventArgs e);

    /// <summary>
    /// The desktop menu do object event handler.
    /// </summary>
    public delegate void DesktopMenuDoObjectEventHandler(object sender, DesktopDoObject e);

    /// <summary>
    /// The desktop menu double click event handler.
    /// </summary>
    public delegate void DesktopMenuDoubleClickEventHandler(object sender, DesktopMenuClickEventArgs e);

    /// <summary>
    /// The 'do change client' event handler.
    /// </summary>
    public delegate void DoChangeClientEventHandler(object sender, System.EventArgs args);

    /// <summary>
    /// The get new desktop event handler.
    /// </summary>
    public delegate void GetNewDesktopEventHandler(object sender, GetNewDesktopEventArgs args);

    /// <summary>
    /// The grid click event handler.
    /// </summary>
    public delegate void GridClickEventHandler(object sender, GridClickEventArgs e);

    /// <summary>
    /// The grid double click event handler.
    /// </summary>
    public delegate void GridDoubleClickEventHandler(object sender, GridClickEventArgs e);

    /// <summary>
    /// The grid set connector data table handler.
    /// </summary>
    public delegate void GridSetConnectorDataTableHandler(object sender, GridSetConnectorDataTableEventArgs e);

    /// <summary>
    /// The c p_ property type g u i ds.
    /// </summary>
    public static class CP_PropertyTypeGUIDs
    {

        /// <summary>
        /// The text.
        /// </summary>
        public const string Text = "25450da4-2636-4942-8fc0-de54bd3938f9";

        /// <summary>
        /// The integer.
        /// </summary>
        public const string Integer = "3ecfbe45-8ed5-4cd5-a2ac-5291513896e4";

        /// <summary>
        /// The double.
        /// </summary>
        public const string Double = "62722b9f-edb1-48aa-9c40-57eb7e353f35";

        /// <summary>
        /// The interval integer.
        /// </summary>
        public const string IntervalInteger = "3e08c1c8-f9da-4a63-bacb-91847a9ba3b4";

        /// <summary>
        /// The interval double.
        /// </summary>
        public const string IntervalDouble = "a964b860-9aef-4112-83a5-59f9f54bea1e";

        /// <summary>
        /// The date.
        /// </summary>
        public const string Date = "6da3610a-f9e9-4eb0-bbb7-40a9287ad256";

        /// <summary>
        /// The date time.
        /// </summary>
        public const string DateTime = "1f0749cc-4353-4e2c-83a1-f7240fabbe32";

        /// <summary>
        /// The time.
        /// </summary>
        public const string Time = "6384f40d-2abd-4f75-b0b5-0e229aa7dbb4";

        /// <summary>
        /// The guid.
        /// </summary>
        public const string GUID = "94c9bae5-bace-48c5-ac38-e7f16b2075cf";

        /// <summary>
        /// The bool.
        /// </summary>
        public const string Bool = "4271625a-4e4d-4aae-9498-548dab8ebfab";

        /// <summary>
        /// The memo.
        /// </summary>
        public const string Memo = "da7f4cfd-3a53-4bfd-b7d6-f4d92a82922b";

        /// <summary>
        /// The Selectionbox.
        /// </summary>
        public const string Selectionbox = "c2ac9fee-0b55-40c5-9f1b-da7ddacb0148";
    }

    /// <summary>
    /// Asynchronous validation hook for a control field. The field being validated is passed as the
    /// sender, and callers should await the returned task before treating the value as valid.
    /// </summary>
    public delegate System.Threading.Tasks.Task ControlFieldValidateFunction(VelrinexControlField sender);

    /// <summary>
    /// Role a grid plays. It decides how the grid is used, for example as a plain list, a dropdown,
    /// or a single or multiple selection; Report is the reporting use.
    /// </summary>
    public enum GridType
    {

        /// <summary>
        /// The normal.
        /// </summary>
        Normal,

        /// <summary>
        /// The dropdown in grid.
        /// </summary>
        DropDown,

        /// <summary>
        /// The detail.
        /// </summary>
        Detail,

        /// <summary>
        /// The selection.
        /// </summary>
        Selection,

        /// <summary>
        /// The multi selection.
        /// </summary>
        MultiSelection,

        /// <summary>
        /// A grid shown as an element of a dashboard. Its layout is saved on the server only, like
        /// BI (VelrinexGrid.SaveSetting keeps the local layout cache for the types outside
        /// Element..BI), so it stands right before BI.
        /// </summary>
        Element,

        /// <summary>
        /// The BI
        /// </summary>
        BI,

        /// <summary>
        /// Grid used to show report output.
        /// </summary>
        Report,

        /// <summary>
        /// The complex list; supported next to Report (VelrinexGrid.supportedGridTypes).
        /// </summary>
        Complex
    }

    /// <summary>
    /// How rows are arranged: as a flat list, as a tree, or as master rows with expandable detail
    /// rows.
    /// </summary>
    public enum GridHierarchyType
    {

        /// <summary>
        /// The flat.
        /// </summary>
        Flat,

        /// <summary>
        /// The tree view.
        /// </summary>
        TreeView,

        /// <summary>
        /// The master detail.
        /// </summary>
        MasterDetail
    }

    /// <summary>
    /// The grid setting type.
    /// </summary>
    public enum GridSettingType
    {

        /// <summary>
        /// The header.
        /// </summary>
        Header,

        /// <summary>
        /// The table.
        /// </summary>
        Table,

        /// <summary>
        /// The column.
        /// </summary>
        Column
    }
}
