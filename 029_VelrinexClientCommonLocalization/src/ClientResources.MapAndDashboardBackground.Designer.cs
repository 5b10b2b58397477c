namespace Velrinex.Client.Common.Localization {
    public partial class ClientResources {
        public static string MainWindow__ttShowContacts_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(58780), resourceCulture);
            }
        }
        
        public static string MainWindow__ttShowSpreadsheet_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(58846), resourceCulture);
            }
        }
        
        public static string MainWindow__txbAuthentication_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(58918), resourceCulture);
            }
        }
        
        public static string MainWindow__txbLanguage_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(58990), resourceCulture);
            }
        }
        
        public static string MainWindow__txbLoginSetting_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59050), resourceCulture);
            }
        }
        
        public static string MainWindow__txbPassword_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59118), resourceCulture);
            }
        }
        
        public static string MainWindow__txbPort_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59178), resourceCulture);
            }
        }
        
        public static string MainWindow__txbServer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59230), resourceCulture);
            }
        }
        
        public static string MainWindow__txbUsername_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59286), resourceCulture);
            }
        }
        
        public static string MainWindow_LogViewer_Tooltip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59346), resourceCulture);
            }
        }
        
        public static string MapControl__BackToCurrentLocation {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59406), resourceCulture);
            }
        }
        
        public static string MapControl__Cancel {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59476), resourceCulture);
            }
        }
        
        public static string MapControl__CurrentLocation {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59516), resourceCulture);
            }
        }
        
        public static string MapControl__ErrorCaption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59574), resourceCulture);
            }
        }
        
        public static string MapControl__LocServiceNotAvailable {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59626), resourceCulture);
            }
        }
        
        public static string MapControl__LocServiceNotAvailable2 {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59698), resourceCulture);
            }
        }
        
        public static string MapControl__NoAddressFound {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59772), resourceCulture);
            }
        }
        
        public static string MapControl__Retry {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59828), resourceCulture);
            }
        }
        
        public static string MapControl__ShowContactsNearby {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59866), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__actBtn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59930), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__appearanceSettingsPath_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(59990), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__asAverage_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60082), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__asCount_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60148), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__asNon_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60210), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__asSum_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60268), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundColor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60326), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_AddPicture_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60404), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_ClearPictures_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60530), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_DashboardItemSpace_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60662), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_DashboardLayerSpace_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60798), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_DashboardScaleX_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(60936), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_DashboardScaleY_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61066), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_DeletePicture_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61196), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EmailSettings_Automatic_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61322), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EmailSettings_Internal_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61468), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EmailSettings_Outlook_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61612), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EmailSettings_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61754), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EmailSettings_Thunderbird_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(61880), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EnableTAPI_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62030), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EnableTAPIEverywhere_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62150), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_EnableTAPIOnCurrentServer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62290), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_MenuBackgroundColor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62440), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_MenuBackgroundOpacity_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62578), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RefreshMin_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62720), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RestartVelrinex_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62840), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RoundedCornerSettings_High {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(62966), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RoundedCornerSettings_Label {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63108), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RoundedCornerSettings_None {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63252), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_RoundedCornerSettings_Normal {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63394), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_ShowLogviewer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63540), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_TabHeaderWidth_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63666), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__backgroundPictureSettings_TAPIServer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63794), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__barChartBtn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63914), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__BaseSettings_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(63984), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__baseSettings_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64060), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__bbiDelete_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64132), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__bbiNewFieldItem_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64204), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__bbiNewGroupOperator_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64288), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__bbiNewSubfilter_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64380), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__beepWhenRefresh_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64464), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__BenchmarkValue_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64542), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueDbObject_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64622), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueFormatString_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64714), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueLua_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64814), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueSource_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64896), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueSql_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(64984), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__benchmarkValueTitle_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65066), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__btnCreateReport_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65152), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__casArgumentDataMember_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65236), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__casValueDataMember_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65326), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__color_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65410), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__columnAlign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65468), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__columnHeader_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65538), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__columnWidth_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65610), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csBeginsWith_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65680), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csBetween_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65752), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csContains_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65818), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csContainsText_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65886), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csContainsWord_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(65962), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csEndsWith_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66038), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csEquals_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66106), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csEqualsCaseSensitive_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66170), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csFullText_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66260), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csGreater_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66328), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csGreaterOrEqual_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66394), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csIn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66474), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csIsEmpty_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66530), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csIsNotEmpty_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66596), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csLess_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66668), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csLessOrEqual_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66728), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotBeginsWith_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66802), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotContains_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66880), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotContainsText_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(66954), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotContainsWord_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67036), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotEndsWith_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67118), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotEquals_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67192), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__csNotIn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67262), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsBooleanEditor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67324), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsDatePicker_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67404), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsDateRange_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67478), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsFilterText_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67550), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsNone_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67624), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsRelativeDateControl_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67686), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsSelectionBox_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67778), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ctsTextBox_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67856), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__dashboardBtn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67924), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__DBObject_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(67996), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__dbObject_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68064), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__delete_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68128), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__desktopExtensionEditor_BaseSettingsTab_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68188), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__desktopExtensionEditor_LuaScriptTab_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68316), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__desktopExtensionEditor_Path_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68438), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__desktopExtensionEditor_PathColor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68540), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__displayCalcDiff_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68652), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__DisplayField_Header {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68730), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__dosVertical_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68806), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__dosVerticalWrapped_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68876), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnApplyFilter_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(68960), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnBackToMainMenu_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(69044), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnCreateNewDashboard_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(69134), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnCreateNewTile_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(69232), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnCreateNewVariable_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(69320), resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ebtnSave_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(69416), resourceCulture);
            }
        }
    }
}
