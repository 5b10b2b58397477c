namespace Velrinex.Client.Common.Localization {
    public partial class ClientResources {
        
        public static string Global__tbCheckIn_Tooltip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33432), resourceCulture);
            }
        }
        
        public static string Global__tbCheckOut_Tooltip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33486), resourceCulture);
            }
        }
        
        public static string Global__tbCopyToClipboard_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33542), resourceCulture);
            }
        }
        
        public static string Global__tbCustomerGroups_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33612), resourceCulture);
            }
        }
        
        public static string Global__tbCustomers_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33680), resourceCulture);
            }
        }
        
        public static string Global__tbDate_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33738), resourceCulture);
            }
        }
        
        public static string Global__tbDay_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33786), resourceCulture);
            }
        }
        
        public static string Global__tbDelete_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33832), resourceCulture);
            }
        }
        
        public static string Global__tbEdit_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33884), resourceCulture);
            }
        }
        
        public static string Global__tbExportExcel_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33932), resourceCulture);
            }
        }
        
        public static string Global__tbHistory_Tooltip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(33994), resourceCulture);
            }
        }
        
        public static string Global__tbLast2Years_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34048), resourceCulture);
            }
        }
        
        public static string Global__tbLast3Years_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34108), resourceCulture);
            }
        }
        
        public static string Global__tbLast4Years_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34168), resourceCulture);
            }
        }
        
        public static string Global__tbLastMonth_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34228), resourceCulture);
            }
        }
        
        public static string Global__tbLastQuarter_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34286), resourceCulture);
            }
        }
        
        public static string Global__tbLastYear_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34348), resourceCulture);
            }
        }
        
        public static string Global__tbMonth_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34404), resourceCulture);
            }
        }
        
        public static string Global__tbNewName_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34454), resourceCulture);
            }
        }
        
        public static string Global__tbPreview_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34502), resourceCulture);
            }
        }
        
        public static string Global__tbPrint_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34556), resourceCulture);
            }
        }
        
        public static string Global__tbPrintDesign_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34606), resourceCulture);
            }
        }
        
        public static string Global__tbProductGroups_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34668), resourceCulture);
            }
        }
        
        public static string Global__tbProducts_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34734), resourceCulture);
            }
        }
        
        public static string Global__tbProjectName {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34790), resourceCulture);
            }
        }
        
        public static string Global__tbPurchaseProductGroups_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34836), resourceCulture);
            }
        }
        
        public static string Global__tbPurchaseProducts_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34918), resourceCulture);
            }
        }
        
        public static string Global__tbQuarter_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(34990), resourceCulture);
            }
        }
        
        public static string Global__tbSelectAll_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35044), resourceCulture);
            }
        }
        
        public static string Global__tbSolutionName_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35102), resourceCulture);
            }
        }
        
        public static string Global__tbSolutionPath_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35160), resourceCulture);
            }
        }
        
        public static string Global__tbSubtables_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35218), resourceCulture);
            }
        }
        
        public static string Global__tbSupplierGroups_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35276), resourceCulture);
            }
        }
        
        public static string Global__tbSuppliers_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35344), resourceCulture);
            }
        }
        
        public static string Global__tbWeek_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35402), resourceCulture);
            }
        }
        
        public static string Global__tbYear_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35450), resourceCulture);
            }
        }
        
        public static string Global__TextBoxInput_SMS {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35498), resourceCulture);
            }
        }
        
        public static string Global__textForCloseDetailViewConfirm_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35550), resourceCulture);
            }
        }
        
        public static string Global__TextInput_ChangeName {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35638), resourceCulture);
            }
        }
        
        public static string Global__TextInput_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35698), resourceCulture);
            }
        }
        
        public static string Global__TextInput_Title {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35746), resourceCulture);
            }
        }
        
        public static string Global__TicketChannelEmail {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35796), resourceCulture);
            }
        }
        
        public static string Global__TicketChannelPhoneCall {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35852), resourceCulture);
            }
        }
        
        public static string Global__TicketChannelWebPortal {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35916), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Cayenne {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(35980), resourceCulture);
            }
        }
        
        public static string Global__TileColor_CelosiaOrange {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36034), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Comfrey {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36100), resourceCulture);
            }
        }
        
        public static string Global__TileColor_DazzlingBlue {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36154), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Freesia {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36218), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Gray {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36272), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Hemlock {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36320), resourceCulture);
            }
        }
        
        public static string Global__TileColor_MagentaPurple {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36374), resourceCulture);
            }
        }
        
        public static string Global__TileColor_QuanozaBlue {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36440), resourceCulture);
            }
        }
        
        public static string Global__TileColor_QuanozaGreen {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36502), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Paloma {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36566), resourceCulture);
            }
        }
        
        public static string Global__TileColor_PlacidBlue {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36618), resourceCulture);
            }
        }
        
        public static string Global__TileColor_PurpleHaze {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36678), resourceCulture);
            }
        }
        
        public static string Global__TileColor_RadiantOrchid {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36738), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Red {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36804), resourceCulture);
            }
        }
        
        public static string Global__TileColor_Sand {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36850), resourceCulture);
            }
        }
        
        public static string Global__TileColor_VioletTulip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36898), resourceCulture);
            }
        }
        
        public static string Global__TileColor_White {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(36960), resourceCulture);
            }
        }
        
        public static string Global__tileLoadingError_Message {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37010), resourceCulture);
            }
        }
        
        public static string Global__tileLoadingError_TileCaption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37078), resourceCulture);
            }
        }
        
        public static string Global__tileLoadingError_TileTitle {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37154), resourceCulture);
            }
        }
        
        public static string Global__ttNewDesktopExtension {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37226), resourceCulture);
            }
        }
        
        public static string Global__txbDisplayedUsers_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37288), resourceCulture);
            }
        }
        
        public static string Global__txbExprFields_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37352), resourceCulture);
            }
        }
        
        public static string Global__txbFields_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37408), resourceCulture);
            }
        }
        
        public static string Global__txbFilters_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37456), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37506), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoDesignNone_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37570), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoFilter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37642), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoFilterNone_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37706), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoRecords_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37778), resourceCulture);
            }
        }
        
        public static string Global__txbGridInfoSelected_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37844), resourceCulture);
            }
        }
        
        public static string Global__txbGroupBy_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37912), resourceCulture);
            }
        }
        
        public static string Global__txbHierarchy_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(37962), resourceCulture);
            }
        }
        
        public static string Global__txbLoading_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38016), resourceCulture);
            }
        }
        
        public static string Global__txbLuaExtensions_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38066), resourceCulture);
            }
        }
        
        public static string Global__txbQuickSelector_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38128), resourceCulture);
            }
        }
        
        public static string Global__txbSearch_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38190), resourceCulture);
            }
        }
        
        public static string Global__txbSelectedView_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38238), resourceCulture);
            }
        }
        
        public static string Global__txbTimeInterval_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38298), resourceCulture);
            }
        }
        
        public static string Global__txbTimeScale_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38358), resourceCulture);
            }
        }
        
        public static string Global__txbToolbar_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38412), resourceCulture);
            }
        }
        
        public static string Global__txbVariables_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38462), resourceCulture);
            }
        }
        
        public static string Global__txbViews_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38516), resourceCulture);
            }
        }
        
        public static string Global__txbWidth_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38562), resourceCulture);
            }
        }
        
        public static string Global__txbWorkflowLegendCriticalChange {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38608), resourceCulture);
            }
        }
        
        public static string Global__txbWorkflowLegendNoChangeAllowed {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38690), resourceCulture);
            }
        }
        
        public static string Global__txt_Close_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38774), resourceCulture);
            }
        }
        
        public static string Global__txt_CopyRecords_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38822), resourceCulture);
            }
        }
        
        public static string Global__txt_Delete_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38882), resourceCulture);
            }
        }
        
        public static string Global__txt_Pre_view_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38932), resourceCulture);
            }
        }
        
        public static string Global__txt_Print_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(38986), resourceCulture);
            }
        }
        
        public static string Global__txt_Save_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39034), resourceCulture);
            }
        }
        
        public static string Global__txtAc_tions_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39080), resourceCulture);
            }
        }
        
        public static string Global__txtActionExecuted_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39132), resourceCulture);
            }
        }
        
        public static string Global__txtActionF12_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39196), resourceCulture);
            }
        }
        
        public static string Global__txtActions_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39250), resourceCulture);
            }
        }
        
        public static string Global__txtAdd_New_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39300), resourceCulture);
            }
        }
        
        public static string Global__txtAddNew_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39350), resourceCulture);
            }
        }
        
        public static string Global__txtAddToCampaign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39398), resourceCulture);
            }
        }
        
        public static string Global__txtAddToPrintStack_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39460), resourceCulture);
            }
        }
        
        public static string Global__txtAlign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39526), resourceCulture);
            }
        }
        
        public static string Global__txtAnchor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39572), resourceCulture);
            }
        }
        
        public static string Global__txtApplications_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39620), resourceCulture);
            }
        }
        
        public static string Global__txtARDFile_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39680), resourceCulture);
            }
        }
        
        public static string Global__txtAttachDocument_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39730), resourceCulture);
            }
        }
        
        public static string Global__txtAttachFile_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39794), resourceCulture);
            }
        }
        
        public static string Global__txtAttachObject_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39850), resourceCulture);
            }
        }
        
        public static string Global__txtBefore_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39910), resourceCulture);
            }
        }
        
        public static string Global__txtBefore1Day_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(39958), resourceCulture);
            }
        }
        
        public static string Global__txtBefore2Days_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40014), resourceCulture);
            }
        }
        
        public static string Global__txtBeforeDate_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40072), resourceCulture);
            }
        }
        
        public static string Global__txtBeforeLong_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40128), resourceCulture);
            }
        }
        
        public static string Global__txtBIF7_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40184), resourceCulture);
            }
        }
        
        public static string Global__txtBold_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40228), resourceCulture);
            }
        }
        
        public static string Global__txtBoth_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40272), resourceCulture);
            }
        }
        
        public static string Global__txtBottom_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40316), resourceCulture);
            }
        }
        
        public static string Global__txtBoxesF8_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40364), resourceCulture);
            }
        }
        
        public static string Global__txtBuild_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40414), resourceCulture);
            }
        }
        
        public static string Global__txtCalculator_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40460), resourceCulture);
            }
        }
        
        public static string Global__txtCalF6_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40516), resourceCulture);
            }
        }
        
        public static string Global__txtCall_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40562), resourceCulture);
            }
        }
        
        public static string Global__txtCallTapi_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40606), resourceCulture);
            }
        }
        
        public static string Global__txtCance_l_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40658), resourceCulture);
            }
        }
        
        public static string Global__txtCancel_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40708), resourceCulture);
            }
        }
        
        public static string Global__txtChoosePdf_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40756), resourceCulture);
            }
        }
        
        public static string Global__txtClear_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40810), resourceCulture);
            }
        }
        
        public static string Global__txtClickHereToSeeAllRecords_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40856), resourceCulture);
            }
        }
        
        public static string Global__txtClose_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetString(40940), resourceCulture);
            }
        }
    }
}
