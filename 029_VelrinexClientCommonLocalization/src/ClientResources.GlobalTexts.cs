/*
 * Exposes read-only static string properties on the partial ClientResources class. Each property
 * passes one integer to ResourceKeys.KeyTable.GetKey and returns what ResourceManager.GetString
 * gives for the resulting key under resourceCulture. No property keeps a copy of its text, so
 * every read repeats both calls and reflects whatever ResourceManager and resourceCulture hold at
 * that moment. The property name plays no part in the lookup; only the integer passed to GetKey
 * decides which entry is read. No two properties pass the same integer, and the integers rise in
 * the order the properties appear.
 */
namespace Velrinex.Client.Common.Localization {
    public partial class ClientResources {
        
        /// <summary>
        /// Every property below follows this pattern: a literal integer goes to GetKey, and
        /// GetString is called with the result and resourceCulture. Renaming the property leaves
        /// the fetched text unchanged. Editing the integer points the property at a different entry
        /// with no compile error, so the number is the part that must stay stable.
        /// </summary>
        public static string Global__txtConfirmation_Text {
            get {
                // GetKey runs first, and its result is handed to GetString together with the
                // current resourceCulture. Nothing is cached between reads, so two reads with a
                // change to resourceCulture between them can return different texts.
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(40986), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtContact_Text and Global__txtContactAdded_Text pass different integers, so
        /// their texts are independent entries even though the names share a prefix.
        /// </summary>
        public static string Global__txtContact_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41046), resourceCulture);
            }
        }
        
        public static string Global__txtContactAdded_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41096), resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup like its neighbours. The property is static, so callers read it
        /// directly from the class without an instance.
        /// </summary>
        public static string Global__txtCopy_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41156), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtCreateAppointment_Text, Global__txtCreated_Text and
        /// Global__txtCreateTask_Text each pass their own integer. Changing the text behind one of
        /// them does not affect the other two.
        /// </summary>
        public static string Global__txtCreateAppointment_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41200), resourceCulture);
            }
        }
        
        public static string Global__txtCreated_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41270), resourceCulture);
            }
        }
        
        public static string Global__txtCreateTask_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41320), resourceCulture);
            }
        }
        
        /// <summary>
        /// The Ctrl-named properties from here through Global__txtCtrlT_Text do nothing beyond the
        /// usual lookup. This class attaches no behavior to them; each returns only the stored text
        /// for its own integer.
        /// </summary>
        public static string Global__txtCtrlA_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41376), resourceCulture);
            }
        }
        
        public static string Global__txtCtrlE_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41422), resourceCulture);
            }
        }
        
        public static string Global__txtCtrlEnter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41468), resourceCulture);
            }
        }
        
        public static string Global__txtCtrlL_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41522), resourceCulture);
            }
        }
        
        public static string Global__txtCtrlS_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41568), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtCtrlShort_Text reads its own entry. Its value is not built from any of the
        /// other Ctrl-named properties, so editing one of those leaves this text as it was.
        /// </summary>
        public static string Global__txtCtrlShort_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41614), resourceCulture);
            }
        }
        
        public static string Global__txtCtrlT_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41668), resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter has no argument checks and no fallback text. Whatever GetString yields for
        /// this key and culture goes straight back to the caller.
        /// </summary>
        public static string Global__txtDates_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41714), resourceCulture);
            }
        }
        
        /// <summary>
        /// The string is returned exactly as GetString yields it. No formatting or value
        /// substitution happens in this class, so a caller that must insert values does so after
        /// reading the property.
        /// </summary>
        public static string Global__txtDayAfterTomorrowRequired_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41760), resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup, with the same dependence on ResourceManager and resourceCulture at the
        /// time of each read.
        /// </summary>
        public static string Global__txtDbObjectInserted_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41844), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtDefault_Text, Global__txtDefaultDesign_Text and Global__txtDefaultLists_Text
        /// use three separate integers. The shorter name does not act as a base that the longer two
        /// extend.
        /// </summary>
        public static string Global__txtDefault_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41912), resourceCulture);
            }
        }
        
        public static string Global__txtDefaultDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(41962), resourceCulture);
            }
        }
        
        public static string Global__txtDefaultLists_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42024), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtDelete_Text, Global__txtDeleteDesign_Text, Global__txtDeleteFurther_Text and
        /// Global__txtDeleteShort_Text each read a separate entry. Changing the wording of one
        /// means editing the entry behind its own integer, not the others.
        /// </summary>
        public static string Global__txtDelete_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42084), resourceCulture);
            }
        }
        
        public static string Global__txtDeleteDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42132), resourceCulture);
            }
        }
        
        public static string Global__txtDeleteFurther_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42192), resourceCulture);
            }
        }
        
        public static string Global__txtDeleteShort_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42254), resourceCulture);
            }
        }
        
        public static string Global__txtDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42312), resourceCulture);
            }
        }
        
        public static string Global__txtDesignDeleted_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42360), resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name contains an inner underscore, which is kept as it stands. Callers must
        /// use the exact name, because only the integer inside the getter links it to its entry.
        /// </summary>
        public static string Global__txtDesignExists_Overwrite_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42422), resourceCulture);
            }
        }
        
        public static string Global__txtDesignsList_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42502), resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup. Because nothing is cached, UI code that reads this on each use will pick
        /// up a culture change, while code that stores the returned string keeps the old text.
        /// </summary>
        public static string Global__txtDoAction_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42560), resourceCulture);
            }
        }
        
        public static string Global__txtEdit_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42612), resourceCulture);
            }
        }
        
        public static string Global__txtEmail_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42656), resourceCulture);
            }
        }
        
        public static string Global__txtExcel_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42702), resourceCulture);
            }
        }
        
        public static string Global__txtExecuteActionOnObject_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42748), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtExport_Text and Global__txtExportPDF_Text pass different integers, so each
        /// has its own text rather than one being derived from the other.
        /// </summary>
        public static string Global__txtExport_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42826), resourceCulture);
            }
        }
        
        public static string Global__txtExportPDF_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42874), resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this returns the stored string unchanged. Any insertion of
        /// field names or values has to happen in the calling code.
        /// </summary>
        public static string Global__txtFieldValueError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42928), resourceCulture);
            }
        }
        
        public static string Global__txtFont_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(42994), resourceCulture);
            }
        }
        
        public static string Global__txtFontSize_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43038), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtForward_Text and Global__txtForwardedEmailShort_Text are separate entries
        /// with separate integers.
        /// </summary>
        public static string Global__txtForward_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43090), resourceCulture);
            }
        }
        
        public static string Global__txtForwardedEmailShort_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43140), resourceCulture);
            }
        }
        
        public static string Global__txtFoundTerms_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43214), resourceCulture);
            }
        }
        
        /// <summary>
        /// The From-named properties through Global__txtFromYesterday_Text each pass their own
        /// integer. Global__txtFrom_Text and Global__txtFromShort_Text are therefore not tied to
        /// each other.
        /// </summary>
        public static string Global__txtFrom_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43270), resourceCulture);
            }
        }
        
        public static string Global__txtFromDayBeforeYesterday_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43314), resourceCulture);
            }
        }
        
        public static string Global__txtFromShort_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43394), resourceCulture);
            }
        }
        
        public static string Global__txtFromYesterday_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43448), resourceCulture);
            }
        }
        
        public static string Global__txtHeight_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43510), resourceCulture);
            }
        }
        
        /// <summary>
        /// This is an ordinary text lookup. The property itself does nothing beyond returning the
        /// stored string for its integer.
        /// </summary>
        public static string Global__txtHomeF2_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43558), resourceCulture);
            }
        }
        
        public static string Global__txtHorizontal_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43606), resourceCulture);
            }
        }
        
        public static string Global__txtImport_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43662), resourceCulture);
            }
        }
        
        public static string Global__txtInsert_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43710), resourceCulture);
            }
        }
        
        public static string Global__txtItalic_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43758), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtLabel_Text and the Label-prefixed properties that follow read one entry each.
        /// None of them is composed from another in this class.
        /// </summary>
        public static string Global__txtLabel_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43806), resourceCulture);
            }
        }
        
        public static string Global__txtLabelDeleteDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43852), resourceCulture);
            }
        }
        
        public static string Global__txtLabelDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43922), resourceCulture);
            }
        }
        
        public static string Global__txtLabelNewDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(43980), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtLabelProductDesigns_Text and Global__txtLabelTemplateFiles_Text close the
        /// Label-prefixed group. Their integers lie between those of neighbouring properties,
        /// keeping the rising order of the file.
        /// </summary>
        public static string Global__txtLabelProductDesigns_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44044), resourceCulture);
            }
        }
        
        public static string Global__txtLabelTemplateFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44118), resourceCulture);
            }
        }
        
        public static string Global__txtLastFound_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44190), resourceCulture);
            }
        }
        
        public static string Global__txtLastModified_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44244), resourceCulture);
            }
        }
        
        public static string Global__txtLeft_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44304), resourceCulture);
            }
        }
        
        /// <summary>
        /// The Lists-prefixed properties and Global__txtListTemplateFiles_Text form a parallel set
        /// to the Label-prefixed ones above, but they pass different integers. A change made to a
        /// Label text is not mirrored here.
        /// </summary>
        public static string Global__txtListsDeleteDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44348), resourceCulture);
            }
        }
        
        public static string Global__txtListsNewDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44418), resourceCulture);
            }
        }
        
        public static string Global__txtListTemplateFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44482), resourceCulture);
            }
        }
        
        public static string Global__txtLoad_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44552), resourceCulture);
            }
        }
        
        public static string Global__txtMaps_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44596), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtMoreEntriesFound_Text, Global__txtNoEntriesFound_Text and
        /// Global__txtNoResults_Text are three distinct entries. Choosing which one to show is left
        /// entirely to the caller.
        /// </summary>
        public static string Global__txtMoreEntriesFound_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44640), resourceCulture);
            }
        }
        
        public static string Global__txtName_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44708), resourceCulture);
            }
        }
        
        public static string Global__txtNew_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44752), resourceCulture);
            }
        }
        
        public static string Global__txtNewEmail_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44794), resourceCulture);
            }
        }
        
        /// <summary>
        /// This is an ordinary lookup; the name alone attaches no behavior in this class.
        /// </summary>
        public static string Global__txtNewF4_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44846), resourceCulture);
            }
        }
        
        public static string Global__txtNews_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44892), resourceCulture);
            }
        }
        
        public static string Global__txtNoEntriesFound_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(44936), resourceCulture);
            }
        }
        
        public static string Global__txtNoResults_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45000), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtNoRightsForData_Text and Global__txtNoRightsForTable_Text read separate
        /// entries. This class only supplies the text and makes no rights check of its own.
        /// </summary>
        public static string Global__txtNoRightsForData_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45054), resourceCulture);
            }
        }
        
        public static string Global__txtNoRightsForTable_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45120), resourceCulture);
            }
        }
        
        public static string Global__txtNoTabStop_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45188), resourceCulture);
            }
        }
        
        public static string Global__txtNotepad_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45242), resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup, re-evaluated on each read like every property in this class.
        /// </summary>
        public static string Global__txtNow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45292), resourceCulture);
            }
        }
        
        public static string Global__txtOpenDocument_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45334), resourceCulture);
            }
        }
        
        public static string Global__txtOpenWebsite_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45394), resourceCulture);
            }
        }
        
        public static string Global__txtOtherSearchResults_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45452), resourceCulture);
            }
        }
        
        public static string Global__txtOverdue_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45524), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtPleaseSelectFiles_Text and Global__txtPleaseSelectOneRecord_Text only return
        /// text. Any check on how many files or records are selected happens in the caller.
        /// </summary>
        public static string Global__txtPleaseSelectFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45574), resourceCulture);
            }
        }
        
        public static string Global__txtPleaseSelectOneRecord_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45644), resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven properties, from here to Global__txtPositionFromReceiptOfGoods_Text, share the
        /// PositionFrom prefix and each pass their own integer. Global__txtPositionsFromOffer_Text,
        /// further down, is spelled Positions, so a search by the singular prefix misses it.
        /// </summary>
        public static string Global__txtPositionFromCreditNote_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45722), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromDeliveryNote_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45802), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromInquiry_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45886), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromInvoice_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(45960), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromOrder_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46034), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromPurchaseOrder_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46104), resourceCulture);
            }
        }
        
        public static string Global__txtPositionFromReceiptOfGoods_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46190), resourceCulture);
            }
        }
        
        /// <summary>
        /// Note the plural Positions in this name, unlike the seven PositionFrom properties above
        /// it. Its integer continues the rising sequence.
        /// </summary>
        public static string Global__txtPositionsFromOffer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46278), resourceCulture);
            }
        }
        
        public static string Global__txtPressEnterToFilter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46350), resourceCulture);
            }
        }
        
        public static string Global__txtPreview_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46422), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtPrint_Text and Global__txtPrintProductLabels_Text read separate entries with
        /// separate integers.
        /// </summary>
        public static string Global__txtPrint_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46472), resourceCulture);
            }
        }
        
        public static string Global__txtPrintProductLabels_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46518), resourceCulture);
            }
        }
        
        public static string Global__txtQuickstart_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46590), resourceCulture);
            }
        }
        
        public static string Global__txtReceive_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46646), resourceCulture);
            }
        }
        
        public static string Global__txtRecord_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46696), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtReply_Text and Global__txtReplyAll_Text are independent entries, and neither
        /// is built from the other here.
        /// </summary>
        public static string Global__txtReply_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46744), resourceCulture);
            }
        }
        
        public static string Global__txtReplyAll_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46790), resourceCulture);
            }
        }
        
        public static string Global__txtRequiredAt_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46842), resourceCulture);
            }
        }
        
        public static string Global__txtRight_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46898), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtSa_Ve_Text, Global__txtSav_e_Text and Global__txtSave_Text differ only by
        /// underscores, yet they pass three different integers and read three separate entries.
        /// Picking the wrong one in a caller still compiles but shows a different text.
        /// </summary>
        public static string Global__txtSa_Ve_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46944), resourceCulture);
            }
        }
        
        public static string Global__txtSav_e_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(46990), resourceCulture);
            }
        }
        
        public static string Global__txtSave_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47036), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtSaveAndClose_Text and Global__txtSaveAsDocument_Text are separate entries.
        /// They do not reuse the entry behind Global__txtSave_Text.
        /// </summary>
        public static string Global__txtSaveAndClose_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47080), resourceCulture);
            }
        }
        
        public static string Global__txtSaveAsDocument_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47140), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtSaveAsMultipleDialog_Text and its two Filter-named siblings read three
        /// separate entries. Any joining of these strings for a dialog happens outside this class.
        /// </summary>
        public static string Global__txtSaveAsMultipleDialog_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47204), resourceCulture);
            }
        }
        
        public static string Global__txtSaveAsMultipleDialogFilterAllFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47280), resourceCulture);
            }
        }
        
        public static string Global__txtSaveAsMultipleDialogFilterFiles_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47384), resourceCulture);
            }
        }
        
        public static string Global__txtSaveFilter_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47482), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtSaveFilter_Text and Global__txtSavePrintDesign_Text are ordinary lookups with
        /// their own integers.
        /// </summary>
        public static string Global__txtSavePrintDesign_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47538), resourceCulture);
            }
        }
        
        public static string Global__txtScan_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47604), resourceCulture);
            }
        }
        
        public static string Global__txtSearch_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47648), resourceCulture);
            }
        }
        
        public static string Global__txtSelectAll_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47696), resourceCulture);
            }
        }
        
        public static string Global__txtSelectLabel_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47750), resourceCulture);
            }
        }
        
        public static string Global__txtSelectListTemplate_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47808), resourceCulture);
            }
        }
        
        public static string Global__txtSend_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47880), resourceCulture);
            }
        }
        
        /// <summary>
        /// The product name in this property name is kept as it stands. Like the others, this
        /// getter returns the stored text for its integer, not anything derived from the name.
        /// </summary>
        public static string Global__txtSendFromVelrinexIq_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47924), resourceCulture);
            }
        }
        
        public static string Global__txtSetFieldValue_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(47992), resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup. The returned string is passed through untouched, so any date-related
        /// formatting happens in the caller.
        /// </summary>
        public static string Global__txtShortWeek_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48054), resourceCulture);
            }
        }
        
        public static string Global__txtShow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48108), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtShowAll_Text and Global__txtShowAllOpenTasks_Text are separate entries. The
        /// longer name does not reuse the shorter one's text.
        /// </summary>
        public static string Global__txtShowAll_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48152), resourceCulture);
            }
        }
        
        public static string Global__txtShowAllOpenTasks_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48202), resourceCulture);
            }
        }
        
        /// <summary>
        /// Global__txtShowInNewTab_Text and Global__txtShowInNewWindow_Text pass different
        /// integers. Which one to show is the caller's choice.
        /// </summary>
        public static string Global__txtShowInNewTab_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48270), resourceCulture);
            }
        }
        
        public static string Global__txtShowInNewWindow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48330), resourceCulture);
            }
        }
        
        public static string Global__txtSize_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48396), resourceCulture);
            }
        }
        
        public static string Global__txtSms_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48440), resourceCulture);
            }
        }
        
        public static string Global__txtSolution_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48482), resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup, affected like the rest by the value of resourceCulture at the moment of
        /// reading.
        /// </summary>
        public static string Global__txtSplitterOnOff_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48534), resourceCulture);
            }
        }
        
        public static string Global__txtState_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48596), resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last property in this part of the class. A new getter added here should
        /// follow the same shape and pass an integer no other property uses. Reusing one would give
        /// GetKey the same argument as an existing property.
        /// </summary>
        public static string Global__txtTasksAndAppointments_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.KeyTable.GetKey(48642), resourceCulture);
            }
        }
    }
}
