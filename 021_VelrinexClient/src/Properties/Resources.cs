namespace Velrinex.Client.Windows.Controls.Properties
{
    /// <summary>
    /// The texts of the controls (Resources.resx beside this file).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Controls.Properties.Resources", typeof(Resources).Assembly);

        internal static string DiscardChangesCaption => ResourceManager.GetString("DiscardChangesCaption");
        internal static string DiscardChangesText => ResourceManager.GetString("DiscardChangesText");
        internal static string ErrorCaption => ResourceManager.GetString("ErrorCaption");
        internal static string tx_curr_proc => ResourceManager.GetString("tx_curr_proc");
        internal static string tx_duplicate_resolving => ResourceManager.GetString("tx_duplicate_resolving");
        internal static string UnavailableDomainsText => ResourceManager.GetString("UnavailableDomainsText");
        internal static string UserMappingLoadErrorText => ResourceManager.GetString("UserMappingLoadErrorText");
        internal static string UserMappingSavedCaption => ResourceManager.GetString("UserMappingSavedCaption");
        internal static string UserMappingSavedText => ResourceManager.GetString("UserMappingSavedText");
        internal static string UserMappingSaveErrorText => ResourceManager.GetString("UserMappingSaveErrorText");
        internal static string CreateDocumentFailed => ResourceManager.GetString("CreateDocumentFailed");
        internal static string DueYesterday => ResourceManager.GetString("DueYesterday");
        internal static string DueTwoDaysAgo => ResourceManager.GetString("DueTwoDaysAgo");
        internal static string DueToday => ResourceManager.GetString("DueToday");
        internal static string DueTomorrow => ResourceManager.GetString("DueTomorrow");
        internal static string DueDayAfterTomorrow => ResourceManager.GetString("DueDayAfterTomorrow");
        internal static string DueOnDate => ResourceManager.GetString("DueOnDate");
        internal static string ExportPdfTitle => ResourceManager.GetString("ExportPdfTitle");
        internal static string ExportPdfFailed => ResourceManager.GetString("ExportPdfFailed");
        internal static string MoreSearchResults => ResourceManager.GetString("MoreSearchResults");
        internal static string MoreSearchResultsToolTip => ResourceManager.GetString("MoreSearchResultsToolTip");
        internal static string NewMailTitle => ResourceManager.GetString("NewMailTitle");
        internal static string NoRecordsSelected => ResourceManager.GetString("NoRecordsSelected");
        internal static string NoRecipients => ResourceManager.GetString("NoRecipients");
        internal static string SendWithoutSubjectQuestion => ResourceManager.GetString("SendWithoutSubjectQuestion");
        internal static string PdfFileFilter => ResourceManager.GetString("PdfFileFilter");
        internal static string FileFilter => ResourceManager.GetString("FileFilter");
        internal static string SaveFileTitle => ResourceManager.GetString("SaveFileTitle");
        internal static string ErrorWhenSaving => ResourceManager.GetString("ErrorWhenSaving");
        internal static string FtpUploadErrorMessage => ResourceManager.GetString("FtpUploadErrorMessage");
        internal static string PdfFileNamePart => ResourceManager.GetString("PdfFileNamePart");
        internal static string GroupsSearch => ResourceManager.GetString("GroupsSearch");
        internal static string GroupsAppointments => ResourceManager.GetString("GroupsAppointments");
        internal static string GroupsLastItems => ResourceManager.GetString("GroupsLastItems");
        internal static string Tile_WriteToDatabase_Dialog_Nachricht_ConfirmChange => ResourceManager.GetString("Tile_WriteToDatabase_Dialog_Nachricht_ConfirmChange");
        internal static string Tile_WriteToDatabase_Dialog_Nachricht_NameMissing => ResourceManager.GetString("Tile_WriteToDatabase_Dialog_Nachricht_NameMissing");
        internal static string NoGridSelected => ResourceManager.GetString("NoGridSelected");
        internal static string NoElementSelected => ResourceManager.GetString("NoElementSelected");
        internal static string DesignNameMissing => ResourceManager.GetString("DesignNameMissing");
        internal static string DesignSaved => ResourceManager.GetString("DesignSaved");
        internal static string SaveGridDesignTitle => ResourceManager.GetString("SaveGridDesignTitle");
        internal static string SaveDetailDesignTitle => ResourceManager.GetString("SaveDetailDesignTitle");
        internal static string SaveDesignTitle => ResourceManager.GetString("SaveDesignTitle");
        internal static string SaveFailed => ResourceManager.GetString("SaveFailed");
        internal static string ActionExecuted => ResourceManager.GetString("ActionExecuted");
        internal static string ActionFailed => ResourceManager.GetString("ActionFailed");
        internal static string DefaultDesignName => ResourceManager.GetString("DefaultDesignName");
        internal static string DesignNameLabel => ResourceManager.GetString("DesignNameLabel");
        internal static string DocumentCheckedOutByOther => ResourceManager.GetString("DocumentCheckedOutByOther");
        internal static string DocumentChangedQuestion => ResourceManager.GetString("DocumentChangedQuestion");
        internal static string DocumentChangedYes => ResourceManager.GetString("DocumentChangedYes");
        internal static string DocumentChangedNo => ResourceManager.GetString("DocumentChangedNo");
        internal static string CancelEditQuestion => ResourceManager.GetString("CancelEditQuestion");
        internal static string DocumentNotChanged => ResourceManager.GetString("DocumentNotChanged");
        internal static string DocumentNotFound => ResourceManager.GetString("DocumentNotFound");
        internal static string CopyToClipBoardError => ResourceManager.GetString("CopyToClipBoardError");
        internal static string CheckInCommentTitle => ResourceManager.GetString("CheckInCommentTitle");
        internal static string CheckInCommentLabel => ResourceManager.GetString("CheckInCommentLabel");
        internal static string DocumentObjectName => ResourceManager.GetString("DocumentObjectName");
        internal static string CreateFilterErr => ResourceManager.GetString("CreateFilterErr");
        internal static string DeleteRecordsQuestion => ResourceManager.GetString("DeleteRecordsQuestion");
        internal static string DeleteRecordsFailed => ResourceManager.GetString("DeleteRecordsFailed");
        internal static string DesignOverwriteQuestion => ResourceManager.GetString("DesignOverwriteQuestion");
        internal static string DesignSaveFailed => ResourceManager.GetString("DesignSaveFailed");
        internal static string DesignLoadFailed => ResourceManager.GetString("DesignLoadFailed");
        internal static string DesignNotSaved => ResourceManager.GetString("DesignNotSaved");
        internal static string DefaultDesignSaved => ResourceManager.GetString("DefaultDesignSaved");
        internal static string SummaryExtensionSaved => ResourceManager.GetString("SummaryExtensionSaved");
        internal static string InfoNoRecords => ResourceManager.GetString("InfoNoRecords");
        internal static string InfoReportParametersRequired => ResourceManager.GetString("InfoReportParametersRequired");
        internal static string InfoTruncatedFormat => ResourceManager.GetString("InfoTruncatedFormat");
        internal static string TitleRecordsFormat => ResourceManager.GetString("TitleRecordsFormat");
        internal static string TitleSelectedFormat => ResourceManager.GetString("TitleSelectedFormat");
        internal static string TitleFilterFormat => ResourceManager.GetString("TitleFilterFormat");
        internal static string TitleNoFilter => ResourceManager.GetString("TitleNoFilter");
        internal static string TitleDesignFormat => ResourceManager.GetString("TitleDesignFormat");
        internal static string TitleNoDesign => ResourceManager.GetString("TitleNoDesign");
        internal static string UserAccountSettingsCaption => ResourceManager.GetString("UserAccountSettingsCaption");
        internal static string UserAccountSettingsNotAllowed => ResourceManager.GetString("UserAccountSettingsNotAllowed");
        internal static string ResetLoginQuestion => ResourceManager.GetString("ResetLoginQuestion");
        internal static string ResetLoginError => ResourceManager.GetString("ResetLoginError");
        internal static string RecordsAddedToCampaign => ResourceManager.GetString("RecordsAddedToCampaign");
        internal static string OpenObjectFailed => ResourceManager.GetString("OpenObjectFailed");
        internal static string ObjectTypeNotAvailable => ResourceManager.GetString("ObjectTypeNotAvailable");
        internal static string ObjectCreated => ResourceManager.GetString("ObjectCreated");
        internal static string ObjectCreateFailed => ResourceManager.GetString("ObjectCreateFailed");
        internal static string NotEnoughValuesMessage => ResourceManager.GetString("NotEnoughValuesMessage");
        internal static string NoAccessRight => ResourceManager.GetString("NoAccessRight");
        internal static string FieldSelection => ResourceManager.GetString("FieldSelection");
        internal static string DeleteDesignQuestion => ResourceManager.GetString("DeleteDesignQuestion");
        internal static string DeleteDesignFailed => ResourceManager.GetString("DeleteDesignFailed");
        internal static string ActiveDirectoryUserMapping => ResourceManager.GetString("ActiveDirectoryUserMapping");
        internal static string CalendarDeleteQuestion => ResourceManager.GetString("CalendarDeleteQuestion");
        internal static string CalendarDeleteError => ResourceManager.GetString("CalendarDeleteError");
        internal static string SaveAsXPS => ResourceManager.GetString("SaveAsXPS");
        internal static string SaveAsPDF => ResourceManager.GetString("SaveAsPDF");
        internal static string SaveAsUnsavePDF => ResourceManager.GetString("SaveAsUnsavePDF");
        internal static string Fehler => ResourceManager.GetString("Fehler");
        internal static string ErrorSaveNewEMail => ResourceManager.GetString("ErrorSaveNewEMail");
        internal static string NoDataAvailable => ResourceManager.GetString("NoDataAvailable");
        internal static string AllFilesFilter => ResourceManager.GetString("AllFilesFilter");
        internal static string SelectFileTitle => ResourceManager.GetString("SelectFileTitle");
        internal static string ErrorOpeningFile => ResourceManager.GetString("ErrorOpeningFile");
        internal static string AttachmentsCaption => ResourceManager.GetString("AttachmentsCaption");
        internal static string DeleteTemporaryFiles => ResourceManager.GetString("DeleteTemporaryFiles");
        internal static string ErrorPrinting => ResourceManager.GetString("ErrorPrinting");
    }
}
