namespace Velrinex.Client.Common.Localization {
    public partial class ClientResources {
        
        public static string VelrinexDashboard__ebtnSetAsDefaultDesign_ToolTip {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ebtnSetAsDefaultDesign_ToolTip", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__EditExpression_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__EditExpression_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__enableHeaders_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__enableHeaders_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__featureIsNotSupported_Caption {
            get {
                return ResourceManager.GetString("VelrinexDashboard__featureIsNotSupported_Caption", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__featureIsNotSupported_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__featureIsNotSupported_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__fieldName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__fieldName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__fields_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__fields_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__fieldSettings_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__fieldSettings_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__filter_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__filter_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__formatString_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__formatString_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__from_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__from_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsBoolean_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsBoolean_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsDate_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsDate_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsDateTime_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsDateTime_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsDouble_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsDouble_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsFilter_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsFilter_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsGuid_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsGuid_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsInteger_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsInteger_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsMemo_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsMemo_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsText_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsText_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsTime_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsTime_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ftsTimeSpan_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ftsTimeSpan_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__funnelBtn_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__funnelBtn_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcAggregation_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcAggregation_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcChartOption_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcChartOption_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcFieldName_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcFieldName_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcFormatString_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcFormatString_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcOrderByType_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcOrderByType_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__gcWidth_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__gcWidth_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__getLuaInformations_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__getLuaInformations_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__kpiBtn_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__kpiBtn_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblCaption_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblCaption_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblControlType_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblControlType_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblDefaultValue_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblDefaultValue_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblExpression_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblExpression_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblFieldName_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblFieldName_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblFieldType_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblFieldType_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblName_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblName_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblOrientation_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblOrientation_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblSumDisplayType_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblSumDisplayType_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblTileSize_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblTileSize_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__lblTileType_Content {
            get {
                return ResourceManager.GetString("VelrinexDashboard__lblTileType_Content", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__listBtn_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__listBtn_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__luaScript_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__luaScript_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__MainValue_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__MainValue_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueDbObject_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueDbObject_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueFormatString_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueFormatString_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueLua_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueLua_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueSource_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueSource_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueSql_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueSql_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mainValueTitle_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mainValueTitle_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbClickToCopyClipboard_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbClickToCopyClipboard_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbEnterExpressionFieldName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbEnterExpressionFieldName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbEnterName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbEnterName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbEnterSummaryExtensionName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbEnterSummaryExtensionName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbEnterTileName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbEnterTileName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbEnterVariableName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbEnterVariableName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbExpressionFieldSaved_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbExpressionFieldSaved_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbFilterSaved_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbFilterSaved_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideDashboard_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideDashboard_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideExpressionField_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideExpressionField_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideExtension_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideExtension_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideFilter_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideFilter_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideReport_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideReport_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideTile_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideTile_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverrideVariable_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverrideVariable_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbOverridSummaryExtension_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbOverridSummaryExtension_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbSetAsDefaultDashboardSucceed_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbSetAsDefaultDashboardSucceed_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbSummaryExtensionSaved_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbSummaryExtensionSaved_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbUsualError_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbUsualError_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__mgbVariableSaved_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__mgbVariableSaved_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__objectInfoBtn_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__objectInfoBtn_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__obsAscending_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__obsAscending_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__obsDescending_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__obsDescending_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__obsNoOrder_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__obsNoOrder_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__osAnd_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__osAnd_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__osOr_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__osOr_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__outputType_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__outputType_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__pieChartBtn_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__pieChartBtn_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__reverseCalculation_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__reverseCalculation_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__SelectableFilters_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__SelectableFilters_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__SelectedDBObject_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__SelectedDBObject_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__SelectedField_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__SelectedField_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__SelectFilter_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__SelectFilter_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__selectOutputTypes_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__selectOutputTypes_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__source_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__source_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__sqlQueries_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__sqlQueries_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__sqlText_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__sqlText_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tghFavorites_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tghFavorites_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiActionScript_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiActionScript_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiAppearance_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiAppearance_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiDatabaseObject_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiDatabaseObject_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiFields_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiFields_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiFilter_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiFilter_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiFurther_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiFurther_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiKPISettings_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiKPISettings_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tileContextMenu_DeleteTile_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tileContextMenu_DeleteTile_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tileContextMenu_EditTile_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tileContextMenu_EditTile_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tileEditorBackgroundColor_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tileEditorBackgroundColor_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiListSettings_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiListSettings_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__till_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__till_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiOrderBy_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiOrderBy_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiSettings_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiSettings_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__tiWebPortal_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__tiWebPortal_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttActionButton_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttActionButton_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttBarChartName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttBarChartName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttDashboardName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttDashboardName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttFunnelChartName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttFunnelChartName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttKpiChartName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttKpiChartName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttListName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttListName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttObjectLinkListName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttObjectLinkListName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttPieChartName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttPieChartName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttPivotGridName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttPivotGridName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__ttReportName_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__ttReportName_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbActionScriptLogic_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbActionScriptLogic_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbBackgroundPicture_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbBackgroundPicture_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbDashboards_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbDashboards_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbMaxRecords_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbMaxRecords_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbRefreshPeriod_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbRefreshPeriod_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbReports_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbReports_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbSelectedListDesign_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbSelectedListDesign_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbTiles_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbTiles_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__txbVariables_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__txbVariables_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__variables_Text {
            get {
                return ResourceManager.GetString("VelrinexDashboard__variables_Text", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__variablesEditorControl_DefaultValueColumn_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__variablesEditorControl_DefaultValueColumn_Header", resourceCulture);
            }
        }
        
        public static string VelrinexDashboard__variablesEditorControl_FieldTypeColumn_Header {
            get {
                return ResourceManager.GetString("VelrinexDashboard__variablesEditorControl_FieldTypeColumn_Header", resourceCulture);
            }
        }
    }
}
