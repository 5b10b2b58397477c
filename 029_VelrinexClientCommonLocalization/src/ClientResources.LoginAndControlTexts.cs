#pragma warning disable 1591

namespace Velrinex.Client.Common.Localization {
    using ResourceKeys;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class ClientResources {

        /// <summary>
        /// Only the integer 79254 decides which entry this getter reaches, and the property name
        /// plays no part in the lookup. Renaming the property leaves its text unchanged, while
        /// editing the integer returns a different entry under the same name.
        /// </summary>
        public static string VelrinexDashboard__variablesEditorControl_MultiSelect_Header {
            get {
                // KeyTable.Get runs first and its result becomes the key argument. resourceCulture
                // is then read at the moment of the call, so the returned text follows whatever
                // culture that member holds when the getter runs.
                return ResourceManager.GetString(KeyTable.Get(79254), resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter in this part of the class, this one adds no fallback and no check.
        /// Whatever GetString yields for the key, including an empty or missing value, goes to the
        /// caller as it is.
        /// </summary>
        public static string VelrinexDashboard__variablesEditorControl_NameColumn_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(79374), resourceCulture);
            }
        }

        /// <summary>
        /// The integers rise from one getter to the next in the order shown, from 79254 in the
        /// first getter up to 90030 in the last. No two getters share an integer, so each one asks
        /// for its own key.
        /// </summary>
        public static string VelrinexDashboard__variablesEditorControl_Required_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(79492), resourceCulture);
            }
        }

        public static string VelrinexDashboard__variablesEditorControl_ValueSet_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(79606), resourceCulture);
            }
        }

        /// <summary>
        /// The getter takes no arguments and has no setter. If the stored text is meant to have
        /// values put into it, the caller must do that formatting, because nothing here substitutes
        /// anything.
        /// </summary>
        public static string VelrinexForm__lbSelection_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(79720), resourceCulture);
            }
        }

        /// <summary>
        /// The Caption and Description of the same item use separate integers, 79786 here and 79842
        /// in the next getter. Each text is fetched on its own, so one can change without touching
        /// the other.
        /// </summary>
        public static string VelrinexForm__tlLine_Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(79786), resourceCulture);
            }
        }

        public static string VelrinexForm__tlLine_Description {
            get {
                return ResourceManager.GetString(KeyTable.Get(79842), resourceCulture);
            }
        }

        /// <summary>
        /// This pair follows the Caption/Description pattern of the tlLine pair. Its integers are
        /// 79906 and 79964, and the two getters do not depend on each other in any way.
        /// </summary>
        public static string VelrinexForm__tlPanel_Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(79906), resourceCulture);
            }
        }

        public static string VelrinexForm__tlPanel_Description {
            get {
                return ResourceManager.GetString(KeyTable.Get(79964), resourceCulture);
            }
        }

        public static string VelrinexForm__tlPicture_Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(80030), resourceCulture);
            }
        }

        public static string VelrinexForm__tlPicture_Description {
            get {
                return ResourceManager.GetString(KeyTable.Get(80092), resourceCulture);
            }
        }

        public static string VelrinexForm__tlPointer_Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(80162), resourceCulture);
            }
        }

        public static string VelrinexForm__tlPointer_Description {
            get {
                return ResourceManager.GetString(KeyTable.Get(80224), resourceCulture);
            }
        }

        public static string VelrinexForm__tlText_Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(80294), resourceCulture);
            }
        }

        public static string VelrinexForm__tlText_Description {
            get {
                return ResourceManager.GetString(KeyTable.Get(80350), resourceCulture);
            }
        }

        /// <summary>
        /// The width comes back as a string, not a number. Converting it, and handling text that
        /// does not parse, is left to whoever reads the property.
        /// </summary>
        public static string VelrinexLogin__brdLogin_Width {
            get {
                return ResourceManager.GetString(KeyTable.Get(80414), resourceCulture);
            }
        }

        public static string VelrinexLogin__btnLogin_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(80472), resourceCulture);
            }
        }

        /// <summary>
        /// This is a separate entry from VelrinexLogin__btnLogin_Content, so both texts must be
        /// translated independently for every language.
        /// </summary>
        public static string VelrinexLogin__btnLogin_Content_CheckCredentials {
            get {
                // Each read of this getter performs the full two-step lookup again. A caller that
                // shows this text often pays that cost on every read, because nothing here keeps
                // the result.
                return ResourceManager.GetString(KeyTable.Get(80534), resourceCulture);
            }
        }

        public static string VelrinexLogin__cancelLoginList_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(80630), resourceCulture);
            }
        }

        public static string VelrinexLogin__deleteParticularLogin_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(80700), resourceCulture);
            }
        }

        /// <summary>
        /// This getter and the next two return the three login error texts, each by its own
        /// integer. They take no error argument, so choosing which message to show for a given
        /// failure happens outside these getters.
        /// </summary>
        public static string VelrinexLogin__errorLoginCommunicationError {
            get {
                return ResourceManager.GetString(KeyTable.Get(80782), resourceCulture);
            }
        }

        public static string VelrinexLogin__errorLoginInvalidProtocol {
            get {
                return ResourceManager.GetString(KeyTable.Get(80868), resourceCulture);
            }
        }

        public static string VelrinexLogin__errorLoginServerDown {
            get {
                return ResourceManager.GetString(KeyTable.Get(80948), resourceCulture);
            }
        }

        /// <summary>
        /// This is also a width stored as text, so the same conversion rules apply as for
        /// VelrinexLogin__brdLogin_Width.
        /// </summary>
        public static string VelrinexLogin__ltbHeader_Width {
            get {
                // Swapping this integer with the 80414 of the other width getter would swap which
                // width each name returns. Nothing compares a name with its key.
                return ResourceManager.GetString(KeyTable.Get(81018), resourceCulture);
            }
        }

        public static string VelrinexLogin__menuItemDeleteFromLoginList_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81078), resourceCulture);
            }
        }

        /// <summary>
        /// Only the message comes back. Deciding whether a port is invalid happens elsewhere,
        /// because this getter inspects no port value.
        /// </summary>
        public static string VelrinexLogin__msgPortInvalid_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81172), resourceCulture);
            }
        }

        public static string VelrinexLogin__savePassword_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81240), resourceCulture);
            }
        }

        public static string VelrinexLogin__textForSaveNewLoginPrompt_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81304), resourceCulture);
            }
        }

        public static string VelrinexLogin__titleDeleteFromLoginList_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81394), resourceCulture);
            }
        }

        public static string VelrinexLogin__titleForLoginDataList_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81482), resourceCulture);
            }
        }

        public static string VelrinexLogin__titleForSaveNewLoginPrompt_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81564), resourceCulture);
            }
        }

        /// <summary>
        /// The password header (81656) and the username header (81722) use neighbouring integers.
        /// Exchanging them during an edit would swap the two labels without any error, because only
        /// the integer selects the entry.
        /// </summary>
        public static string VelrinexLogin__txbPassword_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(81656), resourceCulture);
            }
        }

        public static string VelrinexLogin__txbUsername_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(81722), resourceCulture);
            }
        }

        /// <summary>
        /// The getter returns the raw stored entry. If that text has placeholders for the login
        /// being overwritten, filling them in is the caller's task.
        /// </summary>
        public static string VelrinexLogin__txtConfirmOverwriteExistingLogin {
            get {
                return ResourceManager.GetString(KeyTable.Get(81788), resourceCulture);
            }
        }

        public static string VelrinexOrderProcessingDocument__lblPosition_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81882), resourceCulture);
            }
        }

        /// <summary>
        /// txbDate and txbDocumentDate reach different entries, 81980 and 82168. A similar name
        /// does not mean the same text, and each getter must keep its own integer.
        /// </summary>
        public static string VelrinexOrderProcessingDocument__txbDate_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(81980), resourceCulture);
            }
        }

        public static string VelrinexOrderProcessingDocument__txbDocument_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82070), resourceCulture);
            }
        }

        public static string VelrinexOrderProcessingDocument__txbDocumentDate_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82168), resourceCulture);
            }
        }

        /// <summary>
        /// As with the other getters in this group, the label text is fetched fresh on each read.
        /// Changing resourceCulture between reads can therefore give a different language for the
        /// same property.
        /// </summary>
        public static string VelrinexOrderProcessingDocument__txbDocumentNumber_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82274), resourceCulture);
            }
        }

        public static string VelrinexOrderProcessingDocument__txbOrder_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82384), resourceCulture);
            }
        }

        public static string VelrinexOrderProcessingDocument__txbType_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82476), resourceCulture);
            }
        }

        /// <summary>
        /// This and the following exc getters return plain message texts. They do not build or
        /// throw an exception and carry no exception details; any combining with error data happens
        /// in the caller.
        /// </summary>
        public static string VelrinexResourcePlanner__excDeleteAppointmentFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82566), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__excDisplayWindowFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82678), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__excDragDropFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82782), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__excInsertAppointmentFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82876), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__excLoadDataFromDatabaseFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(82988), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__excLoadFieldFromDatabaseFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83106), resourceCulture);
            }
        }

        /// <summary>
        /// The longest name in this group still maps to exactly one integer, 83226. Name length and
        /// structure have no effect on which entry GetString receives.
        /// </summary>
        public static string VelrinexResourcePlanner__excLoadResourceAndAppointmentFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83226), resourceCulture);
            }
        }

        /// <summary>
        /// The duration and subject column headers (83356 and 83440) are separate entries. The
        /// getters give no column order or layout, only the header text.
        /// </summary>
        public static string VelrinexResourcePlanner__gcDuration_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(83356), resourceCulture);
            }
        }

        public static string VelrinexResourcePlanner__gcSubject_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(83440), resourceCulture);
            }
        }

        public static string VelrinexSetFieldValue__btnSetValuesNow_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(83522), resourceCulture);
            }
        }

        /// <summary>
        /// The error text for setting records and the window error text that follows it are
        /// independent lookups. Each getter reaches its entry whether or not the other entry
        /// exists.
        /// </summary>
        public static string VelrinexSetFieldValue__excErrorWhileSettingRecords_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83614), resourceCulture);
            }
        }

        public static string VelrinexSetFieldValue__excShowWindowError_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83724), resourceCulture);
            }
        }

        public static string VelrinexSetFieldValue__mgbRecordsSetSuccessfully_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83816), resourceCulture);
            }
        }

        /// <summary>
        /// The name is used exactly as it stands, with its extra underscore. The lookup depends
        /// only on 83922, so the spelling of the property affects only how callers refer to it.
        /// </summary>
        public static string VelrinexSetFieldValue__txb_RecordsNumber_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(83922), resourceCulture);
            }
        }

        public static string VelrinexSetFieldValue__txbSelectedRecords_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84012), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__btnSync_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(84104), resourceCulture);
            }
        }

        /// <summary>
        /// The name is used as it stands. This getter reads the entry selected by 84184 in the same
        /// way as its neighbours.
        /// </summary>
        public static string VelrinexSynchronization__lbLaden_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84184), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__lbObjectSuccessfullyUploaded_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84258), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__lbPoic_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84374), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__lbSyncSucceed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84446), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__lbUpload_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84532), resourceCulture);
            }
        }

        /// <summary>
        /// The sync failure text (84608) and the sync success text (84694) are separate entries. A
        /// caller chooses between them by reading one property or the other, never through an
        /// argument.
        /// </summary>
        public static string VelrinexSynchronization__mgbSyncFailed_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84608), resourceCulture);
            }
        }

        public static string VelrinexSynchronization__mgbSyncSuccessfull_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84694), resourceCulture);
            }
        }

        /// <summary>
        /// The name is used exactly as it stands. This entry is separate from
        /// VelrinexTMTimePosting__btnAnmelden_Content and is looked up with its own integer.
        /// </summary>
        public static string VelrinexTMTimePosting__btnAbmelden_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(84790), resourceCulture);
            }
        }

        /// <summary>
        /// This getter reads the entry at 84874. Moving its declaration within the class would
        /// change nothing, because each getter carries its integer in its own body and declaration
        /// order does not affect the lookup.
        /// </summary>
        public static string VelrinexTMTimePosting__btnAnmelden_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(84874), resourceCulture);
            }
        }

        public static string VelrinexTMTimePosting__expActionExecution_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(84958), resourceCulture);
            }
        }

        public static string VelrinexTMTimePosting__expShowWindow_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85050), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__btnSaveValues_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(85132), resourceCulture);
            }
        }

        /// <summary>
        /// The three save-button texts in this group use 85132, 85218 and 85328. Each is fetched
        /// independently, so a missing translation for one does not affect the others.
        /// </summary>
        public static string VelrinexUserSettings__btnSaveValuesCopyProgress_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(85218), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__btnSaveValuesOtherUser_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(85328), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__chkDashboardOnly_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(85432), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__chkFilterOnly_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(85524), resourceCulture);
            }
        }

        /// <summary>
        /// The message for saving with no users selected is fetched like the rest. Checking whether
        /// any users are selected is not done here.
        /// </summary>
        public static string VelrinexUserSettings__mgbSettingsNoSelectedUsers_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85610), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__mgbSettingsSaved_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85716), resourceCulture);
            }
        }

        public static string VelrinexUserSettings__mgbSettingsSavedError_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85802), resourceCulture);
            }
        }

        /// <summary>
        /// dontAskAgain (85898) and dontAskAgainForThisUser (85970) are distinct entries. Neither
        /// getter falls back to the other if its own text is missing.
        /// </summary>
        public static string PasswordManager__dontAskAgain_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85898), resourceCulture);
            }
        }

        public static string PasswordManager__dontAskAgainForThisUser_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(85970), resourceCulture);
            }
        }

        public static string PasswordManager__turnOff_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(86064), resourceCulture);
            }
        }

        /// <summary>
        /// The use and do-not-use choices for the password manager come from two getters, 86126 and
        /// 86246. A dialog offering both reads each one separately.
        /// </summary>
        public static string PasswordManagerSettingsDialog__dontUsePasswordManager_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(86126), resourceCulture);
            }
        }

        public static string PasswordManagerSettingsDialog__usePasswordManager_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(86246), resourceCulture);
            }
        }

        /// <summary>
        /// This name has no section prefix before the double underscore, unlike most names here.
        /// The getter body is the same, so the difference in naming has no effect on the lookup.
        /// </summary>
        public static string PermissionDenied__Caption {
            get {
                return ResourceManager.GetString(KeyTable.Get(86358), resourceCulture);
            }
        }

        public static string PivotGrid__ebtnBackToMainMenu_ToolTip {
            get {
                return ResourceManager.GetString(KeyTable.Get(86412), resourceCulture);
            }
        }

        public static string PivotGrid__ebtnNewSummary_ToolTip {
            get {
                return ResourceManager.GetString(KeyTable.Get(86490), resourceCulture);
            }
        }

        public static string PivotGrid__ebtnSave_ToolTip {
            get {
                return ResourceManager.GetString(KeyTable.Get(86560), resourceCulture);
            }
        }

        public static string PivotGrid__ebtnSetAsDefaultDesign_ToolTip {
            get {
                return ResourceManager.GetString(KeyTable.Get(86618), resourceCulture);
            }
        }

        public static string PivotGrid__tabDesigns_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(86704), resourceCulture);
            }
        }

        public static string PivotGrid__tabSummaryExtensions_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(86764), resourceCulture);
            }
        }

        /// <summary>
        /// From here the PivotGrid names use a single underscore before ContextMenuItem. The lookup
        /// ignores that difference, because only the integer 86844 is passed on.
        /// </summary>
        public static string PivotGrid_ContextMenuItem_ShowColumnGrandTotals_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(86844), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItem_ShowGrandTotalsForSingleValues_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(86958), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItem_ShowRowGrandTotals_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87090), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItem_ShowTotalsForSingleValues_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87198), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItem_Totals_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87320), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItemExportToCsv_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87404), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItemExportToDocx_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87496), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItemExportToXlsx_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87590), resourceCulture);
            }
        }

        /// <summary>
        /// The Hide (87684) and Show (87788) texts for the totals toggle are separate getters. Code
        /// that switches the menu text must read the matching getter after each toggle, because
        /// neither getter depends on any state.
        /// </summary>
        public static string PivotGrid_ContextMenuItemToggleTotals_Hide_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87684), resourceCulture);
            }
        }

        public static string PivotGrid_ContextMenuItemToggleTotals_Show_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(87788), resourceCulture);
            }
        }

        /// <summary>
        /// Only the camera-denied message comes back. Whether camera access was actually refused is
        /// decided outside this getter.
        /// </summary>
        public static string PlatformMediaServices__cameraAccessDenied_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(87892), resourceCulture);
            }
        }

        public static string ProgressBar__loading_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(87988), resourceCulture);
            }
        }

        public static string ServerSettingsControl__addButton_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(88042), resourceCulture);
            }
        }

        public static string ServerSettingsControl__adSettingsTab_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(88126), resourceCulture);
            }
        }

        public static string ServerSettingsControl__adWindowsAuthCheckbox_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(88216), resourceCulture);
            }
        }

        public static string ServerSettingsControl__adWithPasswordCheckbox_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(88324), resourceCulture);
            }
        }

        public static string ServerSettingsControl__authenticationTab_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(88434), resourceCulture);
            }
        }

        public static string ServerSettingsControl__authenticationTypesGroupBox_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(88532), resourceCulture);
            }
        }

        public static string ServerSettingsControl__domains_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(88650), resourceCulture);
            }
        }

        public static string ServerSettingsControl__mapGroups_Header {
            get {
                return ResourceManager.GetString(KeyTable.Get(88728), resourceCulture);
            }
        }

        /// <summary>
        /// The watermark getters for AD group (88810), domain (88920) and user role (89028) return
        /// hint texts only. They put no limits on what may be typed into the fields.
        /// </summary>
        public static string ServerSettingsControl__mapGroupsAdGroup_WatermarkText {
            get {
                return ResourceManager.GetString(KeyTable.Get(88810), resourceCulture);
            }
        }

        public static string ServerSettingsControl__mapGroupsDomain_WatermarkText {
            get {
                return ResourceManager.GetString(KeyTable.Get(88920), resourceCulture);
            }
        }

        public static string ServerSettingsControl__mapGroupsUserRole_WatermarkText {
            get {
                return ResourceManager.GetString(KeyTable.Get(89028), resourceCulture);
            }
        }

        public static string ServerSettingsControl__mapUsersButton_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(89140), resourceCulture);
            }
        }

        /// <summary>
        /// This checkbox text uses 89234, which lies between the integers of its neighbours like
        /// every other getter here. The name carries the product word as it stands.
        /// </summary>
        public static string ServerSettingsControl__velrinexAuthenticationCheckbox_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(89234), resourceCulture);
            }
        }

        public static string ServerSettingsControl__newDomain_WatermarkText {
            get {
                return ResourceManager.GetString(KeyTable.Get(89356), resourceCulture);
            }
        }

        public static string ServerSettingsControl__removeButton_Content {
            get {
                return ResourceManager.GetString(KeyTable.Get(89452), resourceCulture);
            }
        }

        public static string ServerSettingsControl__useNameFromAd_Text {
            get {
                return ResourceManager.GetString(KeyTable.Get(89542), resourceCulture);
            }
        }

        /// <summary>
        /// The three hierarchy texts, FlatList, MasterDetail and TreeView, use 89628, 89704 and
        /// 89788. Matching a chosen hierarchy to one of these texts is done outside these getters.
        /// </summary>
        public static string SettingsBar_HierarchyTypes__FlatList {
            get {
                return ResourceManager.GetString(KeyTable.Get(89628), resourceCulture);
            }
        }

        public static string SettingsBar_HierarchyTypes__MasterDetail {
            get {
                return ResourceManager.GetString(KeyTable.Get(89704), resourceCulture);
            }
        }

        public static string SettingsBar_HierarchyTypes__TreeView {
            get {
                return ResourceManager.GetString(KeyTable.Get(89788), resourceCulture);
            }
        }

        public static string strings_configurationEmpty {
            get {
                return ResourceManager.GetString(KeyTable.Get(89864), resourceCulture);
            }
        }

        /// <summary>
        /// configurationEmpty (89864) and configurationErrorRead (89920) are separate entries. A
        /// caller has to pick the right one, because neither getter checks any configuration.
        /// </summary>
        public static string strings_configurationErrorRead {
            get {
                return ResourceManager.GetString(KeyTable.Get(89920), resourceCulture);
            }
        }

        public static string strings_downloadError {
            get {
                return ResourceManager.GetString(KeyTable.Get(89984), resourceCulture);
            }
        }

        /// <summary>
        /// downloadError (89984) and downloadErrorCantDownload (90030) are looked up by exact key.
        /// The shorter name is not a prefix match for the longer one, and each getter asks for one
        /// entry only.
        /// </summary>
        public static string strings_downloadErrorCantDownload {
            get {
                return ResourceManager.GetString(KeyTable.Get(90030), resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
