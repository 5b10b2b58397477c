namespace Velrinex.Client.Common.Localization {
    public partial class ClientResources {
        
        public static string Global__btnCreate_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8392), resourceCulture);
            }
        }
        
        public static string Global__btnCreateLead_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8446), resourceCulture);
            }
        }
        
        public static string Global__btnCreateNewExprField {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8508), resourceCulture);
            }
        }
        
        public static string Global__btnCreateSln_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8570), resourceCulture);
            }
        }
        
        public static string Global__btnCut_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8624), resourceCulture);
            }
        }
        
        public static string Global__btnDesignMode_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8666), resourceCulture);
            }
        }
        
        public static string Global__btnDesignObjects_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8728), resourceCulture);
            }
        }
        
        public static string Global__btnDetailList_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8796), resourceCulture);
            }
        }
        
        public static string Global__btnDiscard_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8858), resourceCulture);
            }
        }
        
        public static string Global__btnDispose_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8914), resourceCulture);
            }
        }
        
        public static string Global__btnFields_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(8970), resourceCulture);
            }
        }
        
        public static string Global__btnGoodThing_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9024), resourceCulture);
            }
        }
        
        public static string Global__btnInsertObject_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9084), resourceCulture);
            }
        }
        
        public static string Global__btnInternal_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9150), resourceCulture);
            }
        }
        
        public static string Global__btnList_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9202), resourceCulture);
            }
        }
        
        public static string Global__btnLoadDesign_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9252), resourceCulture);
            }
        }
        
        public static string Global__btnModify_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9314), resourceCulture);
            }
        }
        
        public static string Global__btnNo_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9362), resourceCulture);
            }
        }
        
        public static string Global__btnNo_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9408), resourceCulture);
            }
        }
        
        public static string Global__btnOk_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9448), resourceCulture);
            }
        }
        
        public static string Global__btnOpen_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9494), resourceCulture);
            }
        }
        
        public static string Global__btnOpenSln_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9544), resourceCulture);
            }
        }
        
        public static string Global__btnPaste_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9594), resourceCulture);
            }
        }
        
        public static string Global__btnPivotGrid_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9640), resourceCulture);
            }
        }
        
        public static string Global__btnPreview_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9700), resourceCulture);
            }
        }
        
        public static string Global__btnPrint_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9756), resourceCulture);
            }
        }
        
        public static string Global__btnPrint2_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9808), resourceCulture);
            }
        }
        
        public static string Global__btnPrintLabels_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9862), resourceCulture);
            }
        }
        
        public static string Global__btnRedo_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9926), resourceCulture);
            }
        }
        
        public static string Global__btnRename_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(9970), resourceCulture);
            }
        }
        
        public static string Global__btnRun_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10024), resourceCulture);
            }
        }
        
        public static string Global__btnSave_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10066), resourceCulture);
            }
        }
        
        public static string Global__btnSave_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10110), resourceCulture);
            }
        }
        
        public static string Global__btnSaveAll_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10160), resourceCulture);
            }
        }
        
        public static string Global__btnSaveDesign_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10210), resourceCulture);
            }
        }
        
        public static string Global__btnSearch_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10272), resourceCulture);
            }
        }
        
        public static string Global__btnStandard_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10320), resourceCulture);
            }
        }
        
        public static string Global__btnTreeList_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10372), resourceCulture);
            }
        }
        
        public static string Global__btnUncomment_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10430), resourceCulture);
            }
        }
        
        public static string Global__btnUndo_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10484), resourceCulture);
            }
        }
        
        public static string Global__btnYes_Caption {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10528), resourceCulture);
            }
        }
        
        public static string Global__btnYes_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10576), resourceCulture);
            }
        }
        
        public static string Global__ButtonAddNew {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10618), resourceCulture);
            }
        }
        
        public static string Global__buttonCancel {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10662), resourceCulture);
            }
        }
        
        public static string Global__ButtonEdit {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10706), resourceCulture);
            }
        }
        
        public static string Global__buttonOk {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10746), resourceCulture);
            }
        }
        
        public static string Global__buttonSelect {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10782), resourceCulture);
            }
        }
        
        public static string Global__by_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10826), resourceCulture);
            }
        }
        
        public static string Global__cbAliquot_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10860), resourceCulture);
            }
        }
        
        public static string Global__cbAll_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10914), resourceCulture);
            }
        }
        
        public static string Global__cbNo_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10954), resourceCulture);
            }
        }
        
        public static string Global__cbYes_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(10992), resourceCulture);
            }
        }
        
        public static string Global__changePasswordContextMenu_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11032), resourceCulture);
            }
        }
        
        public static string Global__cmClients_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11112), resourceCulture);
            }
        }
        
        public static string Global__comboBoxDefault_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11160), resourceCulture);
            }
        }
        
        public static string Global__CopySuccessfull {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11220), resourceCulture);
            }
        }
        
        public static string Global__CreateSolution {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11270), resourceCulture);
            }
        }
        
        public static string Global__databaseObjectSelector__btnDesigner_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11318), resourceCulture);
            }
        }
        
        public static string Global__databaseObjectSelector__teNewVariableName_NullText {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11424), resourceCulture);
            }
        }
        
        public static string Global__DeleteSetting {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11544), resourceCulture);
            }
        }
        
        public static string Global__DesignExist {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11590), resourceCulture);
            }
        }
        
        public static string Global__DesignSaved {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11632), resourceCulture);
            }
        }
        
        public static string Global__DetailedDocName {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11674), resourceCulture);
            }
        }
        
        public static string Global__detailViewNotAvailableInReportingTool_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11724), resourceCulture);
            }
        }
        
        public static string Global__DetailWindowError {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11828), resourceCulture);
            }
        }
        
        public static string Global__digitalSignatureForWorkflowStateChange_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11882), resourceCulture);
            }
        }
        
        public static string Global__dlgDeletionWarning {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(11988), resourceCulture);
            }
        }
        
        public static string Global__dlgFilterAllFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12044), resourceCulture);
            }
        }
        
        public static string Global__dlgNewProject_Title {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12108), resourceCulture);
            }
        }
        
        public static string Global__dlgNewSolution_Title {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12166), resourceCulture);
            }
        }
        
        public static string Global__dlgOKButton_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12226), resourceCulture);
            }
        }
        
        public static string Global__dlgRenameItem_Title {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12278), resourceCulture);
            }
        }
        
        public static string Global__dlgSaveButton_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12336), resourceCulture);
            }
        }
        
        public static string Global__dlgSaveItem {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12392), resourceCulture);
            }
        }
        
        public static string Global__dlgSaveItems {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12434), resourceCulture);
            }
        }
        
        public static string Global__dlgSelectFile_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12478), resourceCulture);
            }
        }
        
        public static string Global__dmDefault_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12534), resourceCulture);
            }
        }
        
        public static string Global__dmDesigns_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12582), resourceCulture);
            }
        }
        
        public static string Global__dmFilter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12630), resourceCulture);
            }
        }
        
        public static string Global__documentCheckinErrorAlert_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12676), resourceCulture);
            }
        }
        
        public static string Global__documentCheckoutErrorAlert_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12756), resourceCulture);
            }
        }
        
        public static string Global__documentEditCancelErrorAlert_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12838), resourceCulture);
            }
        }
        
        public static string Global__documentManager_DocumentNoLongerAvailableError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(12924), resourceCulture);
            }
        }
        
        public static string Global__documentManager_FileDidNotChange_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13046), resourceCulture);
            }
        }
        
        public static string Global__ebtnBackToMainMenu_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13140), resourceCulture);
            }
        }
        
        public static string Global__ebtnNewFilter_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13212), resourceCulture);
            }
        }
        
        public static string Global__ebtnNewVariable_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13274), resourceCulture);
            }
        }
        
        public static string Global__ebtnSave_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13340), resourceCulture);
            }
        }
        
        public static string Global__ebtnSetAsDefaultDesign_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13392), resourceCulture);
            }
        }
        
        public static string Global__ebtnSetAsSelectionDefaultDesign_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13472), resourceCulture);
            }
        }
        
        public static string Global__ecAttachFile_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13570), resourceCulture);
            }
        }
        
        public static string Global__ecAttachObject_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13630), resourceCulture);
            }
        }
        
        public static string Global__ecNewMail_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13694), resourceCulture);
            }
        }
        
        public static string Global__ecSendDocumentAsEmail_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13748), resourceCulture);
            }
        }
        
        public static string Global__ecSendMail_ToolTip {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13826), resourceCulture);
            }
        }
        
        public static string Global__end_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13882), resourceCulture);
            }
        }
        
        public static string Global__ermsgCallCacheFull_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13918), resourceCulture);
            }
        }
        
        public static string Global__ermsgCallManagerNotAvailable_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(13984), resourceCulture);
            }
        }
        
        public static string Global__ermsgWrongPhoneNumber_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14070), resourceCulture);
            }
        }
        
        public static string Global__excClosingCurlyMissing_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14142), resourceCulture);
            }
        }
        
        public static string Global__excCopySettingsError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14216), resourceCulture);
            }
        }
        
        public static string Global__excDesignLoadError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14286), resourceCulture);
            }
        }
        
        public static string Global__excErrorDeleteAttachment_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14352), resourceCulture);
            }
        }
        
        public static string Global__excErrorUpdateField_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14430), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileChangeStatus_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14498), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileDesignLoad_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14578), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileDisplayingBIObject_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14654), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileEditingDataSet_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14746), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileEmailLoad_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14830), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileLoadingFieldValues_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14904), resourceCulture);
            }
        }
        
        public static string Global__excErrorWhileSavePdf_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(14996), resourceCulture);
            }
        }
        
        public static string Global__excFieldTypeNotFound_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15066), resourceCulture);
            }
        }
        
        public static string Global__excGuidNotFound_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15136), resourceCulture);
            }
        }
        
        public static string Global__excImapLoginFailed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15196), resourceCulture);
            }
        }
        
        public static string Global__excInvalidRefreshInterval {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15262), resourceCulture);
            }
        }
        
        public static string Global__excNoAvailableEmails_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15332), resourceCulture);
            }
        }
        
        public static string Global__excNoEmailForUser_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15402), resourceCulture);
            }
        }
        
        public static string Global__excNoPrintDesingTypeName_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15466), resourceCulture);
            }
        }
        
        public static string Global__excOneAttachmentIsNeeded_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15544), resourceCulture);
            }
        }
        
        public static string Global__excOpenWindowFailed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15622), resourceCulture);
            }
        }
        
        public static string Global__excPdfCannotSaved_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15690), resourceCulture);
            }
        }
        
        public static string Global__excPhoneNumberFailed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15754), resourceCulture);
            }
        }
        
        public static string Global__excProductionOrderDisposeError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15824), resourceCulture);
            }
        }
        
        public static string Global__excSaveError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15914), resourceCulture);
            }
        }
        
        public static string Global__excSendSucceedLogFailed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(15968), resourceCulture);
            }
        }
        
        public static string Global__excSmtpLoginFailed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16044), resourceCulture);
            }
        }
        
        public static string Global__excStuckAtParsingChar_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16110), resourceCulture);
            }
        }
        
        public static string Global__excUnbalancedParentheses_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16182), resourceCulture);
            }
        }
        
        public static string Global__excUnexpectedCharacter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16260), resourceCulture);
            }
        }
        
        public static string Global__excUnknownKey_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16334), resourceCulture);
            }
        }
        
        public static string Global__excWindowDisplayError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16390), resourceCulture);
            }
        }
        
        public static string Global__excWrongEmailAddress_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.Lookup(16462), resourceCulture);
            }
        }
    }
}
