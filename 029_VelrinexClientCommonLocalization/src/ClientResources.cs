/*
 * Exposes localized user-interface texts as static read-only string properties, so calling code
 * can write ClientResources plus a property name instead of passing key strings around. Each
 * getter hands a fixed key and the shared resourceCulture to ResourceManager.GetString and returns
 * the result. Those two static members are therefore the only state the properties depend on. The
 * class stores nothing per property and has no setters, so reading a property does nothing beyond
 * the lookup itself. The only ordering need is that ResourceManager can be read before the first
 * property is: if it yields null, every getter throws NullReferenceException.
 */
namespace Velrinex.Client.Common.Localization {
    
    
    public partial class ClientResources {
        
        /// <summary>
        /// Every property in this class uses the same pattern. The getter passes its own name as
        /// the key, together with resourceCulture, to ResourceManager.GetString and returns the result
        /// unchanged. Because the getters are static and refer to ResourceManager and resourceCulture
        /// unqualified, both must be static members reachable from this class.
        /// </summary>
        public static string Global__mgbThreadAborted_Text {
            get {
                // The lookup runs on every read and nothing is cached here, so a change to
                // resourceCulture shows up on the next read with no reset. No fallback text, trimming or
                // null check is added, so callers receive exactly what GetString yields for this
                // key.
                return ResourceManager.GetString("Global__mgbThreadAborted_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing checks that the key string and the property name stay identical. Renaming the
        /// property leaves the old key in the string, and editing only the string points the
        /// property at a different resource entry. Change both together and keep the resource entry
        /// in step.
        /// </summary>
        public static string Global__mgbUploadInfo_Text {
            get {
                return ResourceManager.GetString("Global__mgbUploadInfo_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read runs one GetString call, so a caller reading the same property many times, for
        /// example inside a loop over rows, repeats the lookup each time. Keeping the value in a
        /// local avoids that, but the local will not reflect a later change to resourceCulture.
        /// </summary>
        public static string Global__miAll_Text {
            get {
                return ResourceManager.GetString("Global__miAll_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix after the last underscore, here _Header, is part of the key, so a sibling
        /// such as Global__miDelete_Text would be an unrelated entry. When adding a key to this
        /// group, copy the suffix exactly as the resource entry spells it.
        /// </summary>
        public static string Global__miDelete_Header {
            get {
                return ResourceManager.GetString("Global__miDelete_Header", resourceCulture);
            }
        }
        
        public static string Global__miEdit_Header {
            get {
                return ResourceManager.GetString("Global__miEdit_Header", resourceCulture);
            }
        }
        
        public static string Global__miHide_Header {
            get {
                return ResourceManager.GetString("Global__miHide_Header", resourceCulture);
            }
        }
        
        public static string Global__miNewTop_Header {
            get {
                return ResourceManager.GetString("Global__miNewTop_Header", resourceCulture);
            }
        }
        
        public static string Global__miNewUnder_Header {
            get {
                return ResourceManager.GetString("Global__miNewUnder_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three save-as keys differ only in the word between miSaveAs and _Text. Swapping one
        /// key string into another getter would show the wrong caption with no error, because
        /// nothing at compile time ties a property to its entry.
        /// </summary>
        public static string Global__miSaveAsPdf_Text {
            get {
                return ResourceManager.GetString("Global__miSaveAsPdf_Text", resourceCulture);
            }
        }
        
        public static string Global__miSaveAsUnsafePdf_Text {
            get {
                return ResourceManager.GetString("Global__miSaveAsUnsafePdf_Text", resourceCulture);
            }
        }
        
        public static string Global__miSaveAsXps_Text {
            get {
                return ResourceManager.GetString("Global__miSaveAsXps_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and Global__reasonForWorkflowStateChange_Text further down are looked up
        /// independently. A text placed under one of them never appears through the other, even
        /// though both names mention a workflow state change.
        /// </summary>
        public static string Global__missingWorkflowStateChangeReason_Text {
            get {
                return ResourceManager.GetString("Global__missingWorkflowStateChangeReason_Text", resourceCulture);
            }
        }
        
        public static string Global__msgbSettingsSaved_Text {
            get {
                return ResourceManager.GetString("Global__msgbSettingsSaved_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here most msg keys carry no suffix, while Global__msgErrorTitle_Text does. Each
        /// string is used verbatim, so a suffix must not be added or dropped just to make the names
        /// look uniform.
        /// </summary>
        public static string Global__msgCannotOpenEmailAccount {
            get {
                return ResourceManager.GetString("Global__msgCannotOpenEmailAccount", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is fetched at the moment of the read. A caller that builds a confirmation
        /// prompt early and shows it later keeps the text of the culture that was current when it
        /// was built, not when it is shown.
        /// </summary>
        public static string Global__msgConfirmRefresh {
            get {
                return ResourceManager.GetString("Global__msgConfirmRefresh", resourceCulture);
            }
        }
        
        public static string Global__msgCreateEventError {
            get {
                return ResourceManager.GetString("Global__msgCreateEventError", resourceCulture);
            }
        }
        
        public static string Global__msgDataTransferError {
            get {
                return ResourceManager.GetString("Global__msgDataTransferError", resourceCulture);
            }
        }
        
        public static string Global__msgDefaultLayoutSaved {
            get {
                return ResourceManager.GetString("Global__msgDefaultLayoutSaved", resourceCulture);
            }
        }
        
        public static string Global__msgDeleteCaption {
            get {
                return ResourceManager.GetString("Global__msgDeleteCaption", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup matches this key character for character, so the property name, the key
        /// string and the resource entry must keep the same spelling; changing any one of the three
        /// alone breaks the link. Global__msgStdDesingStoreError below is a separate key with its
        /// own entry.
        /// </summary>
        public static string Global__msgDesingStoreError {
            get {
                return ResourceManager.GetString("Global__msgDesingStoreError", resourceCulture);
            }
        }
        
        public static string Global__msgDocumentLinked {
            get {
                return ResourceManager.GetString("Global__msgDocumentLinked", resourceCulture);
            }
        }
        
        public static string Global__msgDocumentLinkingError {
            get {
                return ResourceManager.GetString("Global__msgDocumentLinkingError", resourceCulture);
            }
        }
        
        public static string Global__msgDocumentUploadError {
            get {
                return ResourceManager.GetString("Global__msgDocumentUploadError", resourceCulture);
            }
        }
        
        public static string Global__msgErrorAtStart {
            get {
                return ResourceManager.GetString("Global__msgErrorAtStart", resourceCulture);
            }
        }
        
        public static string Global__msgErrorTitle_Text {
            get {
                return ResourceManager.GetString("Global__msgErrorTitle_Text", resourceCulture);
            }
        }
        
        public static string Global__msgFieldValueIsNotGuid {
            get {
                return ResourceManager.GetString("Global__msgFieldValueIsNotGuid", resourceCulture);
            }
        }
        
        public static string Global__msgFileNameExists {
            get {
                return ResourceManager.GetString("Global__msgFileNameExists", resourceCulture);
            }
        }
        
        public static string Global__msgFillInNameTextBox {
            get {
                return ResourceManager.GetString("Global__msgFillInNameTextBox", resourceCulture);
            }
        }
        
        public static string Global__msgFunctionUnavailable {
            get {
                return ResourceManager.GetString("Global__msgFunctionUnavailable", resourceCulture);
            }
        }
        
        public static string Global__msgInvalidLuaImport {
            get {
                return ResourceManager.GetString("Global__msgInvalidLuaImport", resourceCulture);
            }
        }
        
        public static string Global__msgInvalidLuaWhenSave {
            get {
                return ResourceManager.GetString("Global__msgInvalidLuaWhenSave", resourceCulture);
            }
        }
        
        public static string Global__msgInvalidPath {
            get {
                return ResourceManager.GetString("Global__msgInvalidPath", resourceCulture);
            }
        }
        
        public static string Global__msgMissigNameOrCaption {
            get {
                return ResourceManager.GetString("Global__msgMissigNameOrCaption", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike its neighbours, this key has no Global__ prefix, and the lookup passes
        /// colMissingValue alone. Adding the prefix to the name or the string would make GetString
        /// look for a differently named entry. Its position among the msg keys has no effect,
        /// because declaration order plays no part in any lookup.
        /// </summary>
        public static string colMissingValue {
            get {
                return ResourceManager.GetString("colMissingValue", resourceCulture);
            }
        }
        
        public static string Global__msgMissingDBGuid {
            get {
                return ResourceManager.GetString("Global__msgMissingDBGuid", resourceCulture);
            }
        }
        
        public static string Global__msgMissingDocument {
            get {
                return ResourceManager.GetString("Global__msgMissingDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key writes LUA in capitals, while Global__msgInvalidLuaImport and
        /// Global__msgInvalidLuaWhenSave above write Lua. Each string is passed as it stands, so
        /// under case-sensitive lookup each resource entry must use the same case as its key.
        /// </summary>
        public static string Global__msgMissingLUAScript {
            get {
                return ResourceManager.GetString("Global__msgMissingLUAScript", resourceCulture);
            }
        }
        
        public static string Global__msgMissingPath {
            get {
                return ResourceManager.GetString("Global__msgMissingPath", resourceCulture);
            }
        }
        
        public static string Global__msgNoAccessError {
            get {
                return ResourceManager.GetString("Global__msgNoAccessError", resourceCulture);
            }
        }
        
        public static string Global__msgOperationInProgressTryAgain {
            get {
                return ResourceManager.GetString("Global__msgOperationInProgressTryAgain", resourceCulture);
            }
        }
        
        public static string Global__msgProjectNameExists {
            get {
                return ResourceManager.GetString("Global__msgProjectNameExists", resourceCulture);
            }
        }
        
        public static string Global__msgRenameError {
            get {
                return ResourceManager.GetString("Global__msgRenameError", resourceCulture);
            }
        }
        
        public static string Global__msgSalesLoadError {
            get {
                return ResourceManager.GetString("Global__msgSalesLoadError", resourceCulture);
            }
        }
        
        public static string Global__msgSaveBeforeRename {
            get {
                return ResourceManager.GetString("Global__msgSaveBeforeRename", resourceCulture);
            }
        }
        
        public static string Global__msgShowAttachmentError {
            get {
                return ResourceManager.GetString("Global__msgShowAttachmentError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__msgSlnExists and Global__msgSolutionNotExists are distinct keys whose names
        /// shorten the same word differently. A text search for one spelling will not find the
        /// other, so check both forms when looking for every use.
        /// </summary>
        public static string Global__msgSlnExists {
            get {
                return ResourceManager.GetString("Global__msgSlnExists", resourceCulture);
            }
        }
        
        public static string Global__msgSolutionNotExists {
            get {
                return ResourceManager.GetString("Global__msgSolutionNotExists", resourceCulture);
            }
        }
        
        public static string Global__msgStdDesingStoreError {
            get {
                return ResourceManager.GetString("Global__msgStdDesingStoreError", resourceCulture);
            }
        }
        
        public static string Global__msgTextModuleInsertError {
            get {
                return ResourceManager.GetString("Global__msgTextModuleInsertError", resourceCulture);
            }
        }
        
        public static string Global__msgUserNotSet {
            get {
                return ResourceManager.GetString("Global__msgUserNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys in the Global__velrinex groups contain further underscores, as in
        /// DetailViewEx_bbiFieldTitle_Content. Every underscore counts toward the key, so copy each
        /// key whole rather than rebuilding it from its parts.
        /// </summary>
        public static string Global__velrinexControlField_OpenFileDialog_Title {
            get {
                return ResourceManager.GetString("Global__velrinexControlField_OpenFileDialog_Title", resourceCulture);
            }
        }
        
        public static string Global__velrinexDesktop_NewVelrinexGrid_Header {
            get {
                return ResourceManager.GetString("Global__velrinexDesktop_NewVelrinexGrid_Header", resourceCulture);
            }
        }
        
        public static string Global__velrinexDetailViewEx_bbiFieldTitle_Content {
            get {
                return ResourceManager.GetString("Global__velrinexDetailViewEx_bbiFieldTitle_Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// Bold and Italic are two keys within the same DetailViewEx group. A caller that needs
        /// both labels makes two lookups, one per property, and each uses the resourceCulture
        /// current at that moment.
        /// </summary>
        public static string Global__velrinexDetailViewEx_bciBold_Content {
            get {
                return ResourceManager.GetString("Global__velrinexDetailViewEx_bciBold_Content", resourceCulture);
            }
        }
        
        public static string Global__velrinexDetailViewEx_bciItalic_Content {
            get {
                return ResourceManager.GetString("Global__velrinexDetailViewEx_bciItalic_Content", resourceCulture);
            }
        }
        
        public static string Global__velrinexGrid_btnClose_Content {
            get {
                return ResourceManager.GetString("Global__velrinexGrid_btnClose_Content", resourceCulture);
            }
        }
        
        public static string Global__velrinexGrid_lblFulltextHint_Content {
            get {
                return ResourceManager.GetString("Global__velrinexGrid_lblFulltextHint_Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// The double underscore after "velrinexIQ" is part of the key. The same holds for the two
        /// properties that follow.
        /// </summary>
        public static string Global__velrinexIQ__btnCancel_Content {
            get {
                return ResourceManager.GetString("Global__velrinexIQ__btnCancel_Content", resourceCulture);
            }
        }
        
        public static string Global__velrinexIQ__btnSend_Content {
            get {
                return ResourceManager.GetString("Global__velrinexIQ__btnSend_Content", resourceCulture);
            }
        }
        
        public static string Global__velrinexIQ__tbFilter_Text {
            get {
                return ResourceManager.GetString("Global__velrinexIQ__tbFilter_Text", resourceCulture);
            }
        }
        
        public static string Global__velrinexPropertyGrid_GridColumn_Header {
            get {
                return ResourceManager.GetString("Global__velrinexPropertyGrid_GridColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no suffix and a capitalised word after Global__, as do Global__SaveDesign,
        /// Global__SetAsDefault, Global__ShowMore and the two Solution keys further down. The
        /// capital letter is part of the key and must be kept.
        /// </summary>
        public static string Global__NewEmail {
            get {
                return ResourceManager.GetString("Global__NewEmail", resourceCulture);
            }
        }
        
        public static string Global__notImplementedFeatureAlert_Text {
            get {
                return ResourceManager.GetString("Global__notImplementedFeatureAlert_Text", resourceCulture);
            }
        }
        
        public static string Global__ofdFilterPictures_Text {
            get {
                return ResourceManager.GetString("Global__ofdFilterPictures_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five passwordControlStrength keys are declared in alphabetical order (Moderate,
        /// Strong, VeryStrong, VeryWeak, Weak), not in order of strength. Declaration order has no
        /// effect, so a caller that maps a strength level to a text has to choose the property by
        /// name.
        /// </summary>
        public static string Global__passwordControlStrength_Moderate_Text {
            get {
                return ResourceManager.GetString("Global__passwordControlStrength_Moderate_Text", resourceCulture);
            }
        }
        
        public static string Global__passwordControlStrength_Strong_Text {
            get {
                return ResourceManager.GetString("Global__passwordControlStrength_Strong_Text", resourceCulture);
            }
        }
        
        public static string Global__passwordControlStrength_VeryStrong_Text {
            get {
                return ResourceManager.GetString("Global__passwordControlStrength_VeryStrong_Text", resourceCulture);
            }
        }
        
        public static string Global__passwordControlStrength_VeryWeak_Text {
            get {
                return ResourceManager.GetString("Global__passwordControlStrength_VeryWeak_Text", resourceCulture);
            }
        }
        
        public static string Global__passwordControlStrength_Weak_Text {
            get {
                return ResourceManager.GetString("Global__passwordControlStrength_Weak_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The nine pf keys from Count to Worth share a prefix and suffix but are separate entries.
        /// None is derived from another, so each one needs its own resource entry.
        /// </summary>
        public static string Global__pfCount_Text {
            get {
                return ResourceManager.GetString("Global__pfCount_Text", resourceCulture);
            }
        }
        
        public static string Global__pfEmployee_Text {
            get {
                return ResourceManager.GetString("Global__pfEmployee_Text", resourceCulture);
            }
        }
        
        public static string Global__pfFirstName_Text {
            get {
                return ResourceManager.GetString("Global__pfFirstName_Text", resourceCulture);
            }
        }
        
        public static string Global__pfFunnel_Text {
            get {
                return ResourceManager.GetString("Global__pfFunnel_Text", resourceCulture);
            }
        }
        
        public static string Global__pfLastName_Text {
            get {
                return ResourceManager.GetString("Global__pfLastName_Text", resourceCulture);
            }
        }
        
        public static string Global__pfState_Text {
            get {
                return ResourceManager.GetString("Global__pfState_Text", resourceCulture);
            }
        }
        
        public static string Global__pfTillDate_Text {
            get {
                return ResourceManager.GetString("Global__pfTillDate_Text", resourceCulture);
            }
        }
        
        public static string Global__pfValuePercent_Text {
            get {
                return ResourceManager.GetString("Global__pfValuePercent_Text", resourceCulture);
            }
        }
        
        public static string Global__pfWorth_Text {
            get {
                return ResourceManager.GetString("Global__pfWorth_Text", resourceCulture);
            }
        }
        
        public static string Global__rbHome_Caption {
            get {
                return ResourceManager.GetString("Global__rbHome_Caption", resourceCulture);
            }
        }
        
        public static string Global__reasonForWorkflowStateChange_Text {
            get {
                return ResourceManager.GetString("Global__reasonForWorkflowStateChange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five reportOutputTypes keys are Excel, List, PivotGrid, Preview and PrintOut. They
        /// are plain properties with no shared list or enumeration here, so code that offers all of
        /// them has to name each property. A new output type needs both a property and a resource
        /// entry.
        /// </summary>
        public static string Global__reportOutputTypes_Excel {
            get {
                return ResourceManager.GetString("Global__reportOutputTypes_Excel", resourceCulture);
            }
        }
        
        public static string Global__reportOutputTypes_List {
            get {
                return ResourceManager.GetString("Global__reportOutputTypes_List", resourceCulture);
            }
        }
        
        public static string Global__reportOutputTypes_PivotGrid {
            get {
                return ResourceManager.GetString("Global__reportOutputTypes_PivotGrid", resourceCulture);
            }
        }
        
        public static string Global__reportOutputTypes_Preview {
            get {
                return ResourceManager.GetString("Global__reportOutputTypes_Preview", resourceCulture);
            }
        }
        
        public static string Global__reportOutputTypes_PrintOut {
            get {
                return ResourceManager.GetString("Global__reportOutputTypes_PrintOut", resourceCulture);
            }
        }
        
        public static string Global__rpgFont_Caption {
            get {
                return ResourceManager.GetString("Global__rpgFont_Caption", resourceCulture);
            }
        }
        
        public static string Global__rpgOptions_Caption {
            get {
                return ResourceManager.GetString("Global__rpgOptions_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three contextMenu keys end in _Text, while the two miInsertTextModule keys below end
        /// in _Header. A new rtfBox entry must take the suffix its resource entry actually uses.
        /// </summary>
        public static string Global__rtfBox_contextMenuRedo_Text {
            get {
                return ResourceManager.GetString("Global__rtfBox_contextMenuRedo_Text", resourceCulture);
            }
        }
        
        public static string Global__rtfBox_contextMenuSelectAll_Text {
            get {
                return ResourceManager.GetString("Global__rtfBox_contextMenuSelectAll_Text", resourceCulture);
            }
        }
        
        public static string Global__rtfBox_contextMenuUndo_Text {
            get {
                return ResourceManager.GetString("Global__rtfBox_contextMenuUndo_Text", resourceCulture);
            }
        }
        
        public static string Global__rtfBox_miInsertTextModuleInner_Header {
            get {
                return ResourceManager.GetString("Global__rtfBox_miInsertTextModuleInner_Header", resourceCulture);
            }
        }
        
        public static string Global__rtfBox_miInsertTextModuleOuter_Header {
            get {
                return ResourceManager.GetString("Global__rtfBox_miInsertTextModuleOuter_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Global__samm and Global__suc groups each have their own keys, even where the names
        /// look alike. For example, Global__sammVelrinexUserSettings_Text and
        /// Global__sucUserSettings_Text are looked up separately and may hold different texts.
        /// </summary>
        public static string Global__sammDocumentPosWorkflow_Text {
            get {
                return ResourceManager.GetString("Global__sammDocumentPosWorkflow_Text", resourceCulture);
            }
        }
        
        public static string Global__sammVelrinexBI_Text {
            get {
                return ResourceManager.GetString("Global__sammVelrinexBI_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key says Document, while Global__sucCopyDocumentsSettings_Text further down says
        /// Documents. The two keys differ beyond their prefix, so neither can be derived from the
        /// other by swapping samm for suc.
        /// </summary>
        public static string Global__sammVelrinexCopyDocumentSettings_Text {
            get {
                return ResourceManager.GetString("Global__sammVelrinexCopyDocumentSettings_Text", resourceCulture);
            }
        }
        
        public static string Global__sammVelrinexSynchronization_Text {
            get {
                return ResourceManager.GetString("Global__sammVelrinexSynchronization_Text", resourceCulture);
            }
        }
        
        public static string Global__sammVelrinexUserSettings_Text {
            get {
                return ResourceManager.GetString("Global__sammVelrinexUserSettings_Text", resourceCulture);
            }
        }
        
        public static string Global__sammPivotGrid_Text {
            get {
                return ResourceManager.GetString("Global__sammPivotGrid_Text", resourceCulture);
            }
        }
        
        public static string Global__SaveDesign {
            get {
                return ResourceManager.GetString("Global__SaveDesign", resourceCulture);
            }
        }
        
        public static string Global__selectFieldListTitle_Text {
            get {
                return ResourceManager.GetString("Global__selectFieldListTitle_Text", resourceCulture);
            }
        }
        
        public static string Global__selectionBox_NoRecordsFoundAlert_Text {
            get {
                return ResourceManager.GetString("Global__selectionBox_NoRecordsFoundAlert_Text", resourceCulture);
            }
        }
        
        public static string Global__SetAsDefault {
            get {
                return ResourceManager.GetString("Global__SetAsDefault", resourceCulture);
            }
        }
        
        public static string Global__sfdSelectDesign_Text {
            get {
                return ResourceManager.GetString("Global__sfdSelectDesign_Text", resourceCulture);
            }
        }
        
        public static string Global__sfvPhoneNumberWillCalled_Text {
            get {
                return ResourceManager.GetString("Global__sfvPhoneNumberWillCalled_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Date, None and Resource are three separate sgt lookups with no default among them. The
        /// None key is read like the others and returns whatever its entry holds; it does not yield
        /// an empty string by itself.
        /// </summary>
        public static string Global__sgtDate_Text {
            get {
                return ResourceManager.GetString("Global__sgtDate_Text", resourceCulture);
            }
        }
        
        public static string Global__sgtNone_Text {
            get {
                return ResourceManager.GetString("Global__sgtNone_Text", resourceCulture);
            }
        }
        
        public static string Global__sgtResource_Text {
            get {
                return ResourceManager.GetString("Global__sgtResource_Text", resourceCulture);
            }
        }
        
        public static string Global__ShowMore {
            get {
                return ResourceManager.GetString("Global__ShowMore", resourceCulture);
            }
        }
        
        public static string Global__signaturePadCaptionText_Text {
            get {
                return ResourceManager.GetString("Global__signaturePadCaptionText_Text", resourceCulture);
            }
        }
        
        public static string Global__signaturePadClearText_Text {
            get {
                return ResourceManager.GetString("Global__signaturePadClearText_Text", resourceCulture);
            }
        }
        
        public static string Global__SolutionCreated {
            get {
                return ResourceManager.GetString("Global__SolutionCreated", resourceCulture);
            }
        }
        
        public static string Global__SolutionCreateError {
            get {
                return ResourceManager.GetString("Global__SolutionCreateError", resourceCulture);
            }
        }
        
        /// <summary>
        /// start is written in lower case after Global__, while neighbours such as Global__ShowMore
        /// and Global__SolutionCreated begin with a capital. Keys are taken as written, so each
        /// key's case must be kept.
        /// </summary>
        public static string Global__start_Text {
            get {
                return ResourceManager.GetString("Global__start_Text", resourceCulture);
            }
        }
        
        public static string Global__subtablesMenuGroup_Text {
            get {
                return ResourceManager.GetString("Global__subtablesMenuGroup_Text", resourceCulture);
            }
        }
        
        public static string Global__sucBIExtended_Text {
            get {
                return ResourceManager.GetString("Global__sucBIExtended_Text", resourceCulture);
            }
        }
        
        public static string Global__sucCopyDocumentsSettings_Text {
            get {
                return ResourceManager.GetString("Global__sucCopyDocumentsSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Documentpositions here and DocumentPos in Global__sammDocumentPosWorkflow_Text are
        /// written differently. The suc and samm workflow keys therefore cannot be matched by a
        /// simple text replacement.
        /// </summary>
        public static string Global__sucDocumentpositionsWorkflow_Text {
            get {
                return ResourceManager.GetString("Global__sucDocumentpositionsWorkflow_Text", resourceCulture);
            }
        }
        
        public static string Global__sucResourcePlaner_Text {
            get {
                return ResourceManager.GetString("Global__sucResourcePlaner_Text", resourceCulture);
            }
        }
        
        public static string Global__sucSynchronization_Text {
            get {
                return ResourceManager.GetString("Global__sucSynchronization_Text", resourceCulture);
            }
        }
        
        public static string Global__sucTimeBooking_Text {
            get {
                return ResourceManager.GetString("Global__sucTimeBooking_Text", resourceCulture);
            }
        }
        
        public static string Global__sucUserSettings_Text {
            get {
                return ResourceManager.GetString("Global__sucUserSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The six svt keys are Day, Gantt, Month, Timeline, Week and WorkWeek, and each reads its
        /// own entry. WorkWeek is not built from Week, so both need a resource entry.
        /// </summary>
        public static string Global__svtDay_Text {
            get {
                return ResourceManager.GetString("Global__svtDay_Text", resourceCulture);
            }
        }
        
        public static string Global__svtGantt_Text {
            get {
                return ResourceManager.GetString("Global__svtGantt_Text", resourceCulture);
            }
        }
        
        public static string Global__svtMonth_Text {
            get {
                return ResourceManager.GetString("Global__svtMonth_Text", resourceCulture);
            }
        }
        
        public static string Global__svtTimeline_Text {
            get {
                return ResourceManager.GetString("Global__svtTimeline_Text", resourceCulture);
            }
        }
        
        public static string Global__svtWeek_Text {
            get {
                return ResourceManager.GetString("Global__svtWeek_Text", resourceCulture);
            }
        }
        
        public static string Global__svtWorkWeek_Text {
            get {
                return ResourceManager.GetString("Global__svtWorkWeek_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three tabHeader keys carry no suffix, so each key string ends with the last word of
        /// the name. Adding _Text to match other groups would look for an entry under a different
        /// key.
        /// </summary>
        public static string Global__tabHeaderBasicSettings {
            get {
                return ResourceManager.GetString("Global__tabHeaderBasicSettings", resourceCulture);
            }
        }
        
        public static string Global__tabHeaderLuaExtensions {
            get {
                return ResourceManager.GetString("Global__tabHeaderLuaExtensions", resourceCulture);
            }
        }
        
        public static string Global__tabHeaderToolbar {
            get {
                return ResourceManager.GetString("Global__tabHeaderToolbar", resourceCulture);
            }
        }
        
        public static string Global__tbActions_ToolTip {
            get {
                return ResourceManager.GetString("Global__tbActions_ToolTip", resourceCulture);
            }
        }
        
        public static string Global__tbAddNew_ToolTip {
            get {
                return ResourceManager.GetString("Global__tbAddNew_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in _Tooltip with a lower-case t, unlike the _ToolTip of the two keys
        /// above. The string is passed exactly as shown, so under case-sensitive lookup its
        /// resource entry must use the same case.
        /// </summary>
        public static string Global__tbCancelDocumentEdit_Tooltip {
            get {
                return ResourceManager.GetString("Global__tbCancelDocumentEdit_Tooltip", resourceCulture);
            }
        }
    }
}
