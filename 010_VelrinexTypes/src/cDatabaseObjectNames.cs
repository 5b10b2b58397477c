/*
 * Holds string constants whose values name database objects, so other code can refer to an object
 * through a member the compiler checks instead of repeating a literal. The values begin with a
 * short upper-case prefix and an underscore, and related names sit together in blocks separated by
 * blank lines, though blocks with the same prefix are not kept next to each other. Because each
 * member is a const, its value is copied into every calling assembly at compile time, so changing
 * a string here reaches callers only once they are rebuilt. There is no state, nothing to
 * initialise and no call order; members are read straight from the type.
 */
namespace Velrinex.Types
{
	/// <summary>
	/// As a static class it cannot be instantiated or inherited, and members are read as
	/// cDatabaseObjectNames.Member. Being compile-time constants, the members can also appear where
	/// C# demands a constant expression, such as case labels, attribute arguments and optional
	/// parameter defaults, which a static readonly field could not.
	/// </summary>
	public static class cDatabaseObjectNames
	{
		#region additional tables

		/// <summary>
		/// The value drops the OrderProcessing part of the member name and keeps only the OP_
		/// prefix, the same mapping the large OP_ blocks further down use. This payments member for
		/// orders lives here, not in the orders block itself. RoundingRules on the next line is a
		/// separate value from CurrencyRoundingRules and TimeRoundingRules later on.
		/// </summary>
		public const string OrderProcessingOrderPayments = "OP_OrderPayments";
		public const string RoundingRules = "BAS_RoundingRules";

		/// <summary>
		/// INT_, ORG_ and BAS_ values are interleaved here rather than sorted by prefix, so
		/// collecting every name for one prefix means searching the string values rather than
		/// reading a single block.
		/// </summary>
		public const string UserApiTokens = "INT_UserApiTokens";
		public const string OcrProviderSettings = "ORG_OcrProviderSettings";

		public const string ProductRequirementDispositionGroupSettings = "BAS_ProductRequirementDispositionGroupSettings";

		public const string Clipboards = "INT_Clipboards";

		/// <summary>
		/// CountryGroupCountries joins the names CountryGroup and Countries, the same combined
		/// naming seen elsewhere in ClientGroupClients and UserRoleUsers; the Countries member
		/// itself is defined further down with its own value.
		/// </summary>
		public const string CountryGroups = "BAS_CountryGroups";
		public const string CountryGroupCountries = "BAS_CountryGroupCountries";

		public const string ContactCountryVatNumbers = "BAS_ContactCountryVatNumbers";

		/// <summary>
		/// The InventoryManagement part of these member names becomes IM_ in the values, so
		/// InventoryManagementRequirementTypes gives "IM_RequirementTypes"; the same mapping holds
		/// for InventoryManagementRequirementSources below and the requirement members near the end
		/// of the class.
		/// </summary>
		public const string InventoryManagementRequirementTypes = "IM_RequirementTypes";
		public const string InventoryManagementPurchaseStrategies = "IM_PurchaseStrategies";

		public const string OrderProcessingOrderTypes = "OP_OrderTypes";

		public const string Months = "BAS_Months";
		public const string Weekdays = "BAS_Weekdays";

		public const string InventoryManagementRequirementSources = "IM_RequirementSources";

		/// <summary>
		/// The shelf members are defined apart from the other storage names such as Storages,
		/// StorageLocations, StorageBins and StorageGroups further down, so gathering every storage
		/// value needs a search across the whole class.
		/// </summary>
		public const string StorageShelfLevels = "BAS_StorageShelfLevels";
		public const string StorageShelfs = "BAS_StorageShelfs";

		public const string LoadCarrierTypes = "BAS_LoadCarrierTypes";

		public const string StockTransferTypes = "BAS_StockTransferTypes";

		public const string ProductStorageLocations = "BAS_ProductStorageLocations";

		/// <summary>
		/// The plugin members keep their full name after INT_, for example UserRoleClientPlugins
		/// gives "INT_UserRoleClientPlugins", unlike the abbreviated values used by
		/// DatabaseObjectDesignByNameSettingVersions just below.
		/// </summary>
		public const string Plugins = "INT_Plugins";
		public const string ClientPlugins = "INT_ClientPlugins";

		/// <summary>
		/// Unlike its neighbours this value is an abbreviation, and it is the value of
		/// DatabaseObjectDesignByNameSettings further down with one more letter appended; the two
		/// strings differ only in that last character, so an edit to either must keep them
		/// distinct.
		/// </summary>
		public const string DatabaseObjectDesignByNameSettingVersions = "INT_DODBNSV";
		public const string UserClientPlugins = "INT_UserClientPlugins";
		public const string UserRoleClientPlugins = "INT_UserRoleClientPlugins";

		public const string SynchronisationSettings = "INT_SynchronisationSettings";

		/// <summary>
		/// The three RapidStart members share the BAS_ prefix and carry the member name unchanged
		/// after it.
		/// </summary>
		public const string RapidStartLists = "BAS_RapidStartLists";
		public const string RapidStartSections = "BAS_RapidStartSections";
		public const string RapidStartTasks = "BAS_RapidStartTasks";

		/// <summary>
		/// In the INF_ block the member name follows the prefix unchanged, so InformerMessages
		/// gives "INF_InformerMessages" and the word Informer appears twice in the value; the two
		/// report members below do not follow that rule.
		/// </summary>
		public const string InformerMessages = "INF_InformerMessages";
		public const string InformerContentTypes = "INF_InformerContentTypes";
		public const string InformerMessagingTypes = "INF_InformerMessagingTypes";
		public const string InformerAccountSettings = "INF_InformerAccountSettings";
		public const string InformerMessageDocuments = "INF_InformerMessageDocuments";
		public const string InformerTemplates = "INF_InformerTemplates";
		public const string InformerVariables = "INF_InformerVariables";
		public const string InformerTemplateTexts = "INF_InformerTemplateTexts";
		public const string InformerRecipients = "INF_InformerRecipients";
		public const string InformerLanguageMappings = "INF_InformerLanguageMappings";
		public const string InformerCountryLanguageMappings = "INF_InformerCountryLanguageMappings";
		public const string InformerTemplateDocuments = "INF_InformerTemplateDocuments";
		/// <summary>
		/// Here the value omits the word Informer: InformerReports gives "INF_Reports" and
		/// InformerReportGroups gives "INF_ReportGroups", so building these values from the member
		/// name by the block's usual rule would produce a string that does not match.
		/// </summary>
		public const string InformerReports = "INF_Reports";
		public const string InformerReportGroups = "INF_ReportGroups";
		public const string InformerTemplateAttachmentConfigurations = "INF_InformerTemplateAttachmentConfigurations";

		/// <summary>
		/// These three are the only DEV_ values in the class.
		/// </summary>
		public const string LuaAssemblyVersions = "DEV_LuaAssemblyVersions";
		public const string LuaAssemblies = "DEV_LuaAssemblies";
		public const string LuaAssemblyStates = "DEV_LuaAssemblyStates";

		/// <summary>
		/// The members from Filters to ExcludeUsers have short generic names, but each value
		/// carries the same segment between INT_ and its final word, so only the value shows that
		/// they belong together; Conditions, closing the block, has no such segment and gives just
		/// "INT_Conditions".
		/// </summary>
		public const string Filters = "INT_ContexFilter_Filters";
		public const string Policies = "INT_ContexFilter_Policies";
		public const string Modes = "INT_ContexFilter_Modes";
		public const string ColPattern = "INT_ContexFilter_ColPattern";
		public const string ColValues = "INT_ContexFilter_ColValues";
		public const string IncludedGroups = "INT_ContexFilter_IncludedGroups";
		public const string ExcludeGroups = "INT_ContexFilter_ExcludeGroups";
		public const string IncludedUsers = "INT_ContexFilter_Includedusers";
		public const string ExcludeUsers = "INT_ContexFilter_ExcludeUsers";
		public const string Conditions = "INT_Conditions";

		/// <summary>
		/// FA_ values appear here and again for the cash closings and the cash ledger further down,
		/// while the cash account members they sit beside use BAS_, so the prefix cannot be guessed
		/// from the topic alone.
		/// </summary>
		public const string Coupons = "FA_Coupons";
		public const string CouponPayments = "FA_CouponPayments";

		/// <summary>
		/// The visibility level members pair Included and Excluded variants for users and for user
		/// roles, plus a clients member; each value is the member name after INT_.
		/// </summary>
		public const string RecordVisibilityLevels = "INT_RecordVisibilityLevels";
		public const string RecordVisibilityLevelIncludedUsers = "INT_RecordVisibilityLevelIncludedUsers";
		public const string RecordVisibilityLevelExcludedUsers = "INT_RecordVisibilityLevelExcludedUsers";
		public const string RecordVisibilityLevelIncludedUserRoles = "INT_RecordVisibilityLevelIncludedUserRoles";
		public const string RecordVisibilityLevelExcludedUserRoles = "INT_RecordVisibilityLevelExcludedUserRoles";
		public const string RecordVisibilityLevelClients = "INT_RecordVisibilityLevelClients";

		public const string ABCCategories = "BAS_ABCCategories";

		public const string ApplicationLogs = "BAS_ApplicationLogs";

		public const string FederalStates = "BAS_FederalStates";

		public const string SerialNumbers = "BAS_SerialNumbers";

		/// <summary>
		/// GlobalSettings sits with the automated action members and keeps a spelled-out value,
		/// whereas ApplicationSettings and DatabaseObjectSettings further down use abbreviated
		/// values.
		/// </summary>
		public const string AutomatedActionController = "INT_AutomatedActionController";
		public const string AutomatedActions = "INT_AutomatedActions";
		public const string GlobalSettings = "INT_GlobalSettings";

		/// <summary>
		/// The numbering values put an extra underscore after the word Numbering, so
		/// NumberingSettings gives "INT_Numbering_Settings"; UserDatabaseObjectCallHistories sits
		/// between the numbering members, and DatabaseObjectNumbering further down uses the short
		/// "INT_DON" instead.
		/// </summary>
		public const string NumberingNumbers = "INT_Numbering_Numbers";

		public const string UserDatabaseObjectCallHistories = "INT_UserDatabaseObjectCallHistories";

		public const string NumberingParameterClassifications = "INT_Numbering_ParameterClassifications";
		public const string NumberingSettings = "INT_Numbering_Settings";
		public const string NumberingSubSettings = "INT_Numbering_SubSettings";

		public const string SourceCodeTypes = "INT_SourceCodeTypes";

		/// <summary>
		/// Ticket names are split across two places: categories, variants, entry types and history
		/// are here, while Tickets, TicketTypes, TicketStates and the TicketCategory combination
		/// members come after DatabaseObjectFieldCopyRules further down.
		/// </summary>
		public const string TaskEntries = "ORG_TaskEntries";
		public const string TaskTypes = "ORG_TaskTypes";

		public const string TicketAccounting = "ORG_TicketAccounting";
		public const string TicketAccountingTypes = "ORG_TicketAccountingTypes";

		public const string TicketCategories = "ORG_TicketCategories";
		public const string TicketSubVariants = "ORG_TicketSubVariants";
		public const string TicketVariants = "ORG_TicketVariants";
		public const string TicketEntryTypes = "ORG_TicketEntryTypes";
		public const string TicketHistory = "ORG_TicketHistory";


		/// <summary>
		/// The CP_ block keeps the member name unchanged after the prefix, for example
		/// ClassProperties gives "CP_ClassProperties"; PropertyMultiValues, placed among the PROP_
		/// values below, also uses CP_.
		/// </summary>
		public const string Classes = "CP_Classes";
		public const string ClassGroups = "CP_ClassGroups";

		public const string Properties = "CP_Properties";
		public const string PropertySelectionValues = "CP_PropertySelectionValues";
		public const string PropertyTypes = "CP_PropertyTypes";

		public const string ClassProperties = "CP_ClassProperties";

		public const string PropertyValues = "CP_PropertyValues";

		public const string Classifications = "CP_Classifications";

		public const string PropertyGroups = "CP_PropertyGroups";

		/// <summary>
		/// The three Matching members share the CP_ prefix; MessageBusConditionConjunctions and
		/// MessageBusConditionComparisons near the end of the class are separate INT_ values
		/// despite the similar words.
		/// </summary>
		public const string MatchingRules = "CP_MatchingRules";
		public const string MatchingComparisions = "CP_MatchingComparisions";
		public const string MatchingConjunctions = "CP_MatchingConjunctions";

		public const string FieldPresets = "CP_FieldPresets";

		public const string PropertyUnits = "CP_PropertyUnits";
		public const string ClassPropertyUnits = "CP_ClassPropertyUnits";

		public const string InheritanceRules = "CP_InheritanceRules";

		/// <summary>
		/// These two values end in View like their member names, as do CustomersView,
		/// EmployeesView, the OP_ sales and document view members and the Intrastat position views
		/// further down.
		/// </summary>
		public const string ObjectsView = "INT_ObjectsView";
		public const string ObjectFieldsView = "INT_ObjectFieldsView";

		public const string WeekDays = "BAS_WeekDays";

		/// <summary>
		/// The classification and property value members use PROP_ even when the member name begins
		/// with OrderProcessing, so OrderProcessingOrderClassification gives
		/// "PROP_OrderClassification" rather than an OP_ value.
		/// </summary>
		public const string OrderProcessingOrderClassification = "PROP_OrderClassification";
		public const string OrderProcessingOrderPropertyValues = "PROP_OrderPropertyValues";
		public const string CustomerClassifications = "PROP_CustomerClassifications";
		public const string CustomerPropertyValues = "PROP_CustomerPropertyValues";
		public const string SupplierClassifications = "PROP_SupplierClassifications";
		public const string SupplierPropertyValues = "PROP_SupplierPropertyValues";
		public const string OrderProcessingOrderPositionClassification = "PROP_OrderPositionClassification";
		public const string OrderProcessingOrderPositionPropertyValues = "PROP_OrderPositionPropertyValues";
		public const string ProductGroupClassifications = "PROP_ProductGroupClassifications";
		public const string ProductGroupPropertyValues = "PROP_ProductGroupPropertyValues";
		public const string ProductPropertyValues = "PROP_ProductPropertyValues";
		public const string ProductClassification = "PROP_ProductClassification";
		/// <summary>
		/// This member sits inside the PROP_ block but its value uses CP_, matching PropertyValues
		/// in the CP_ block above rather than its neighbours here.
		/// </summary>
		public const string PropertyMultiValues = "CP_PropertyMultiValues";
		public const string OrderProcessingOfferClassification = "PROP_OfferClassification";
		public const string OrderProcessingOfferPropertyValues = "PROP_OfferPropertyValues";
		public const string OrderProcessingOfferPositionClassification = "PROP_OfferPositionClassification";
		public const string OrderProcessingOfferPositionPropertyValues = "PROP_OfferPositionPropertyValues";

		public const string WebsiteContents = "MT_WebsiteContents";

		/// <summary>
		/// Holidays, holiday models and work center calendars use BAS_, while the time rounding and
		/// time model members that follow switch to TM_.
		/// </summary>
		public const string Holidays = "BAS_Holidays";
		public const string HolidayModels = "BAS_HolidayModels";
		public const string HolidayModelDays = "BAS_HolidayModelDays";
		public const string WorkCenterCalendars = "BAS_WorkCenterCalendars";
		public const string WorkCenterCalendarFreeDays = "BAS_WorkCenterCalendarFreeDays";

		/// <summary>
		/// TimeRoundingMethods and TimeRoundingRules are TM_ values; the similarly named
		/// RoundingRules and CurrencyRoundingRules are separate BAS_ values.
		/// </summary>
		public const string TimeRoundingMethods = "TM_TimeRoundingMethods";
		public const string TimeRoundingRules = "TM_TimeRoundingRules";

		/// <summary>
		/// The PPS_ block further down has Workplace counterparts with the same suffixes, for
		/// example WorkplaceDayTimeModelPauses beside DayTimeModelPauses and
		/// WorkplaceTimeModelDayModels beside TimeModelDayModels, each with its own distinct value.
		/// </summary>
		public const string DayTimeModels = "TM_DayTimeModels";
		public const string DayTimeModelPauses = "TM_DayTimeModelPauses";
		public const string TimeModels = "TM_TimeModels";
		public const string TimeModelDayModels = "TM_TimeModelDayModels";
		public const string EmployeeTimeModels = "TM_EmployeeTimeModels";
		public const string EmployeeMonthlyOverview = "TM_EmployeeMonthlyOverview";
		/// <summary>
		/// AccountAssignmentKeys sits among the TM_ members but its value uses BAS_, so position in
		/// the class does not tell a member's prefix.
		/// </summary>
		public const string AccountAssignmentKeys = "BAS_AccountAssignmentKeys";
		public const string EmployeeDaySchedule = "TM_EmployeeDaySchedule";

		/// <summary>
		/// TypeOfHours and TypeOfHourTypes keep their member names after TM_.
		/// </summary>
		public const string TypeOfHours = "TM_TypeOfHours";
		public const string TypeOfHourTypes = "TM_TypeOfHourTypes";

		public const string TimeRecordingsTypes = "TM_TimeRecordingsTypes";
		public const string EmployeeTimeRecordings = "TM_EmployeeTimeRecordings";
		public const string EmployeeDayTimes = "TM_EmployeeDayTimes";

		/// <summary>
		/// The Intrastat member names contain an underscore that is carried into the value after an
		/// IF_ prefix, so Intrastat_Reports gives "IF_Intrastat_Reports"; the two members ending in
		/// View follow the same rule.
		/// </summary>
		public const string Intrastat_BusinessType = "IF_Intrastat_BusinessType";
		public const string Intrastat_TransportType = "IF_Intrastat_TransportType";
		public const string Intrastat_ReportType = "IF_Intrastat_ReportType";
		public const string Intrastat_Reports = "IF_Intrastat_Reports";
		public const string Intrastat_ReportPositions = "IF_Intrastat_ReportPositions";
		public const string Intrastat_OutgoingPositionsView = "IF_Intrastat_OutgoingPositionsView";
		public const string Intrastat_IncomingPositionsView = "IF_Intrastat_IncomingPositionsView";

		/// <summary>
		/// Cash account masters and their account links use BAS_, while the closings and their
		/// breakdowns use FA_, so CashAccountClosings gives "FA_CashAccountClosings" even though it
		/// shares the CashAccount stem.
		/// </summary>
		public const string CashAccounts = "BAS_CashAccounts";
		public const string CashAccountAccounts = "BAS_CashAccountAccounts";
		public const string CashAccountClosings = "FA_CashAccountClosings";
		public const string CashAccountClosingCashlessIncomings = "FA_CashAccountClosingCashlessIncomings";
		public const string CashAccountClosingSalesVolume = "FA_CashAccountClosingSalesVolume";
		public const string CashAccountClosingSalesVolumeProductGroup = "FA_CashAccountClosingSalesVolumeProductGroup";

		/// <summary>
		/// CashLedger is an FA_ value, while its in/output types and their accounts are BAS_
		/// values.
		/// </summary>
		public const string CashLedger = "FA_CashLedger";
		public const string CashLedgerInOutputTypes = "BAS_CashLedgerInOutputTypes";
		public const string CashLedgerInOutputTypeAccounts = "BAS_CashLedgerInOutputTypeAccounts";

		/// <summary>
		/// The generic member name Models gives "BAS_Models"; TimeModels, DayTimeModels and
		/// HolidayModels are separate members with their own values.
		/// </summary>
		public const string Models = "BAS_Models";

		/// <summary>
		/// The ARA_ members keep their underscore and gain an IF_ prefix, the same scheme as the
		/// Intrastat members, so ARA_ReportVersions gives "IF_ARA_ReportVersions".
		/// </summary>
		public const string ARA_PackagingMaterial = "IF_ARA_PackagingMaterial";
		public const string ARA_ReportPeriods = "IF_ARA_ReportPeriods";
		public const string ARA_Products = "IF_ARA_Products";
		public const string ARA_Reports = "IF_ARA_Reports";
		public const string ARA_ReportVersions = "IF_ARA_ReportVersions";
		public const string ARA_ReportPositions = "IF_ARA_ReportPositions";
		public const string ARA_ReportPositionPackagingMaterials = "IF_ARA_ReportPositionPackagingMaterials";

		/// <summary>
		/// The workflow state members keep spelled-out INT_ values, text members adding Texts to
		/// the name of the member they belong with.
		/// </summary>
		public const string WorkflowStates = "INT_WorkflowStates";
		public const string WorkflowStateTexts = "INT_WorkflowStateTexts";
		public const string WorkflowStateMethods = "INT_WorkflowStateMethods";
		public const string WorkflowStateMethodTexts = "INT_WorkflowStateMethodTexts";
		/// <summary>
		/// WorkflowStateChanges_Old holds the spelled-out value "INT_WorkflowStateChanges", while
		/// the member named plainly WorkflowStateChanges below holds "INT_WFSC"; code using the
		/// plain member name gets the abbreviated object, not the one whose value reads like the
		/// name.
		/// </summary>
		public const string WorkflowStateChanges_Old = "INT_WorkflowStateChanges";
		public const string WorkflowStateSpecialFields = "INT_WorkflowStateSpecialFields";

		public const string WorkflowStateChanges = "INT_WFSC";
		public const string ExcludedLinkObjectWorkflowStates = "INT_ExcludedLinkObjectWorkflowStates";

		/// <summary>
		/// License types, business roles and their combination members keep the member name after
		/// INT_.
		/// </summary>
		public const string LicenseTypes = "INT_LicenseTypes";
		public const string LicenseTypeBusinessRoles = "INT_LicenseTypeBusinessRoles";
		public const string BusinessRoles = "INT_BusinessRoles";
		public const string DatabaseObjectBusinessRoles = "INT_DatabaseObjectBusinessRoles";

		/// <summary>
		/// The search type members keep spelled-out values, even though the core DatabaseObjects
		/// member that follows is abbreviated.
		/// </summary>
		public const string DatabaseObjectsSearchTypes = "INT_DatabaseObjectsSearchTypes";
		public const string DatabaseObjectsSearchTypeEntries = "INT_DatabaseObjectsSearchTypeEntries";

		/// <summary>
		/// From here the core metadata members mostly use short values that do not follow from the
		/// member name by one rule, so each must be copied exactly. "INT_DO" is also the start of
		/// many other values here, such as "INT_DOAttachments", "INT_DOF" and "INT_DOA", so
		/// matching on a string prefix rather than the whole value would catch all of them.
		/// </summary>
		public const string DatabaseObjects = "INT_DO";
		public const string DatabaseObjectVersioning = "INT_DOV";
		public const string DatabaseObjectAttachments = "INT_DOAttachments";
		public const string DatabaseObjectComments = "INT_DOComments";
		public const string DatabaseObjectLikes = "INT_DOLikes";

		/// <summary>
		/// The mobile device members also use short values, differing only in their last letter.
		/// </summary>
		public const string MobileDeviceApps = "INT_MDA";
		public const string MobileDeviceTypes = "INT_MDT";

		public const string DatabaseObjectGroups = "INT_DOGR";

		/// <summary>
		/// "INT_FT" is also the start of the FulltextSearchTypes value "INT_FTST" below, so only
		/// whole-string comparison tells them apart.
		/// </summary>
		public const string FieldTypes = "INT_FT";
		public const string ControlTypes = "INT_CT";

		public const string DatabaseObjectFields = "INT_DOF";
		public const string DatabaseObjectDetailObjects = "INT_DODO";

		/// <summary>
		/// The function values share the INT_FUNC stem and differ only in their tail:
		/// FunctionParameters adds PA, FunctionCalls adds CA, and FunctionCallParameters adds just
		/// P to the FunctionCalls value, giving "INT_FUNCCAP". Swapping two of these members still
		/// compiles, since each is only a string.
		/// </summary>
		public const string Functions = "INT_FUNC";
		public const string FunctionParameters = "INT_FUNCPA";
		public const string FunctionCalls = "INT_FUNCCA";
		public const string FunctionCallParameters = "INT_FUNCCAP";

		/// <summary>
		/// ActionTypes is the Actions value with T appended, so "INT_AC" is also the start of
		/// "INT_ACT".
		/// </summary>
		public const string Actions = "INT_AC";
		public const string ActionTypes = "INT_ACT";

		/// <summary>
		/// Each parameter member is its event member's value with PA appended: DatabaseObjectEvents
		/// "INT_DOEV" becomes "INT_DOEVPA", and DatabaseObjectFieldEvents "INT_DOFIEV" becomes
		/// "INT_DOFIEVPA". The field event value is not DatabaseObjectFields' "INT_DOF" plus EV.
		/// </summary>
		public const string Events = "INT_EV";
		public const string DatabaseObjectEvents = "INT_DOEV";
		public const string DatabaseObjectEventParameters = "INT_DOEVPA";
		public const string DatabaseObjectFieldEvents = "INT_DOFIEV";
		public const string DatabaseObjectFieldEventParameters = "INT_DOFIEVPA";

		/// <summary>
		/// The user and user role members return to spelled-out INT_ values, unlike the abbreviated
		/// members around them.
		/// </summary>
		public const string Users = "INT_Users";
		public const string UserRoles = "INT_UserRoles";
		public const string ExternalUsers = "INT_ExternalUsers";
		public const string UserRoleUsers = "INT_UserRoleUsers";

		public const string AuthorizationSettingTypes = "INT_AST";
		public const string ComboBoxTypes = "INT_CBT";
		public const string FulltextSearchTypes = "INT_FTST";

		/// <summary>
		/// The authorization values here and in the Windows application pair below each end in A,
		/// for example DatabaseObjectFieldAuthorizations gives "INT_DOFA".
		/// </summary>
		public const string DatabaseObjectAuthorizations = "INT_DOA";
		public const string DatabaseObjectFieldAuthorizations = "INT_DOFA";

		public const string WindowsApplicationAuthorizations = "INT_WAA";
		public const string WindowsApplicationUserRoleAuthorizations = "INT_WAURA";

		public const string DefaultValues = "INT_DefaultValues";

		/// <summary>
		/// Batches and SerialObjects are BAS_ values; the PositionBatches and PositionSerialObjects
		/// members in the OP_ blocks hold a separate value per document type.
		/// </summary>
		public const string Batches = "BAS_Batches";

		public const string SerialObjects = "BAS_SerialObjects";

		/// <summary>
		/// DatabaseObjectDesignByNameSettings gives "INT_DODBNS", which is also the start of the
		/// longer DatabaseObjectDesignByNameSettingVersions value near the top of the class.
		/// </summary>
		public const string DatabaseObjectDesignSettings = "INT_DODS";
		public const string DatabaseObjectDesignByNameSettings = "INT_DODBNS";
		public const string DatabaseObjectSettings = "INT_DOS";
		public const string ApplicationSettings = "INT_AS";

		public const string DatabaseObjectNumbering = "INT_DON";

		/// <summary>
		/// Most text values append TXT to the value of the member they belong with: DatabaseObjects
		/// "INT_DO" gives "INT_DOTXT", DatabaseObjectFields "INT_DOF" gives "INT_DOFTXT", and
		/// DatabaseObjectGroups "INT_DOGR" gives "INT_DOGRTXT"; the path texts member inserts PATH
		/// before TXT.
		/// </summary>
		public const string Languages = "INT_LAN";
		public const string DatabaseObjectFieldTexts = "INT_DOFTXT";
		public const string DatabaseObjectFieldPathTexts = "INT_DOFPATHTXT";
		public const string DatabaseObjectTexts = "INT_DOTXT";
		public const string DatabaseObjectGroupTexts = "INT_DOGRTXT";
		public const string Texts = "INT_TXT";

		/// <summary>
		/// TextModules is a BAS_ value, separate from the INT_ text members above.
		/// </summary>
		public const string TextModules = "BAS_TextModules";

		public const string Salutations = "BAS_Salutations";
		public const string LetterSalutations = "BAS_LetterSalutations";

		public const string Currencies = "BAS_Currencies";
		public const string ExchangeRates = "BAS_ExchangeRates";
		public const string CurrencyRoundingRules = "BAS_CurrencyRoundingRules";

		/// <summary>
		/// The country, city and contact members keep their names after BAS_, like the currency
		/// members above them.
		/// </summary>
		public const string Countries = "BAS_Countries";
		public const string Cities = "BAS_Cities";
		public const string Contacts = "BAS_Contacts";
		public const string TransportTypes = "BAS_TransportTypes";
		public const string ContactPersons = "BAS_ContactPersons";

		/// <summary>
		/// ContactJournal and EmployeeJournal are BAS_ values, while Journal and BoxJournal further
		/// down are ORG_ values, so the journal members do not share a prefix.
		/// </summary>
		public const string ContactJournal = "BAS_ContactJournal";
		public const string ContactJournalDocuments = "BAS_ContactJournalDocuments";
		public const string ContactJournalTypes = "BAS_ContactJournalTypes";

		public const string EmployeeJournal = "BAS_EmployeeJournal";

		/// <summary>
		/// In this class a Documents member's prefix matches that of the object it names, not the
		/// word Documents: these are BAS_ like Contacts and Products, TaskDocuments and
		/// TrainingDocuments are ORG_, the order processing ones are OP_, and
		/// ProductionOrderDocuments is PPS_.
		/// </summary>
		public const string ContactDocuments = "BAS_ContactDocuments";
		public const string EmployeeDocuments = "BAS_EmployeeDocuments";
		public const string ContactDocumentDispatchTypes = "BAS_ContactDocumentDispatchTypes";
		public const string ProductDocuments = "BAS_ProductDocuments";

		public const string Projects = "BAS_Projects";
		public const string ProjectDocuments = "BAS_ProjectDocuments";

		/// <summary>
		/// Cost center and chart of accounts members keep their names after BAS_; ChartsOfAccounts
		/// and ChartOfAccountsTypes keep their different plural forms in the values.
		/// </summary>
		public const string CostCenters = "BAS_CostCenters";
		public const string CostCenterUsages = "BAS_CostCenterUsages";

		public const string ChartsOfAccounts = "BAS_ChartsOfAccounts";
		public const string ChartOfAccountsTypes = "BAS_ChartOfAccountsTypes";
		public const string Accounts = "BAS_Accounts";
		public const string AccountTemplates = "BAS_AccountTemplates";
		public const string AccountTemplateAccounts = "BAS_AccountTemplateAccounts";
		public const string AccountUsages = "BAS_AccountUsages";

		/// <summary>
		/// Client and fiscal year members are BAS_ values, but UserLogins next to UserClients is
		/// INT_, so members in one block can still differ in prefix.
		/// </summary>
		public const string ClientGroups = "BAS_ClientGroups";
		public const string ClientGroupClients = "BAS_ClientGroupClients";

		public const string ClientTypes = "BAS_ClientTypes";

		public const string Clients = "BAS_Clients";
		public const string FiscalYears = "BAS_FiscalYears";

		public const string UserClients = "BAS_UserClients";
		public const string UserLogins = "INT_UserLogins";

		public const string UserAccessToUsers = "BAS_UserAccessToUsers";

		/// <summary>
		/// The two mail account members are BAS_ values distinguished only by the Pop3 part of the
		/// name.
		/// </summary>
		public const string ClientUserMailAccounts = "BAS_ClientUserMailAccounts";
		public const string ClientUserPop3MailAccounts = "BAS_ClientUserPop3MailAccounts";

		public const string ClientDunningLevelSettings = "BAS_ClientDunningLevelSettings";

		/// <summary>
		/// Radar, RadarUsers and the two members after them keep spelled-out INT_ values, even
		/// though the other DatabaseObjectField members use short values such as "INT_DOF".
		/// </summary>
		public const string Radar = "INT_Radar";
		public const string RadarUsers = "INT_RadarUsers";

		public const string GuidsToCreateIndex = "INT_GuidsToCreateIndex";

		public const string DatabaseObjectFieldCopyRules = "INT_DatabaseObjectFieldCopyRules";

		/// <summary>
		/// Tickets and its attachment members open the second ticket block, all with ORG_ values.
		/// </summary>
		public const string Tickets = "ORG_Tickets";
		public const string TicketAttachments = "ORG_TicketAttachments";
		public const string TicketEntryAttachments = "ORG_TicketEntryAttachments";

		public const string TicketTypes = "ORG_TicketTypes";
		public const string TicketPriorities = "ORG_TicketPriorities";
		public const string TicketStates = "ORG_TicketStates";
		public const string TicketChannels = "ORG_TicketChannels";

		public const string TicketAgentGroups = "ORG_TicketAgentGroups";
		public const string TicketAgentGroupAgents = "ORG_TicketAgentGroupAgents";
		public const string TicketEntries = "ORG_TicketEntries";

		/// <summary>
		/// Each TicketCategory member combines TicketCategory with another ticket name, and the
		/// value keeps the full member name after ORG_.
		/// </summary>
		public const string TicketCategoryTypes = "ORG_TicketCategoryTypes";
		public const string TicketCategoryStates = "ORG_TicketCategoryStates";
		public const string TicketCategoryPriorities = "ORG_TicketCategoryPriorities";
		public const string TicketCategoryAgentGroups = "ORG_TicketCategoryAgentGroups";
		public const string TicketCategorySubVariants = "ORG_TicketCategorySubVariants";
		public const string TicketCategoryChannels = "ORG_TicketCategoryChannels";
		public const string TicketCategoryInvisibleChildObjects = "ORG_TicketCategoryInvisibleChildObjects";
		public const string TicketCategoryInvisibleFields = "ORG_TicketCategoryInvisibleFields";
		public const string TicketStateRequiredEntryTypes = "ORG_TicketStateRequiredEntryTypes";

		/// <summary>
		/// The claim members are ORG_ values whose names mention order positions and purchase order
		/// positions, which are themselves OP_ values.
		/// </summary>
		public const string ClaimTicketOrderPositions = "ORG_ClaimTicketOrderPositions";
		public const string ClaimTicketPurchaseOrderPositions = "ORG_ClaimTicketPurchaseOrderPositions";

		public const string TaskPriorities = "ORG_TaskPriorities";

		public const string TaskDocuments = "ORG_TaskDocuments";

		/// <summary>
		/// Tasks, appointments and journal members use ORG_; DeletedAppointments is a separate
		/// value from Appointments.
		/// </summary>
		public const string Tasks = "ORG_Tasks";
		public const string Appointments = "ORG_Appointments";
		public const string DeletedAppointments = "ORG_DeletedAppointments";
		public const string AppointmentTypes = "ORG_AppointmentTypes";
		public const string AppointmentColors = "ORG_AppointmentColors";
		public const string AppointmentParticipants = "ORG_AppointmentParticipants";
		public const string AppointmentReminders = "ORG_AppointmentReminders";
		public const string AppointmentDocuments = "ORG_AppointmentDocuments";
		public const string Journal = "ORG_Journal";
		public const string JournalDocuments = "ORG_JournalDocuments";

		/// <summary>
		/// Boxes and the box journal members use ORG_, separate from the BAS_ contact journal
		/// members.
		/// </summary>
		public const string Boxes = "ORG_Boxes";
		public const string BoxJournal = "ORG_BoxJournal";
		public const string BoxJournalTypes = "ORG_BoxJournalTypes";

		/// <summary>
		/// Documents and Documents_Internal are ORG_ values, the second carrying the member's
		/// underscore, so "ORG_Documents" is also the start of "ORG_Documents_Internal";
		/// OrderProcessingDocuments is the separate value "OP_Documents".
		/// </summary>
		public const string DocumentGroups = "ORG_DocumentGroups";
		public const string DocumentMainGroups = "ORG_DocumentMainGroups";
		public const string DocumentGroupFileExtensions = "ORG_DocumentGroupFileExtensions";
		public const string Documents = "ORG_Documents";
		public const string IncomingDocuments = "ORG_IncomingDocuments";
		public const string IncomingDocumentTypes = "ORG_IncomingDocumentTypes";
		public const string Documents_Internal = "ORG_Documents_Internal";

		/// <summary>
		/// Units and UnitTypes are BAS_ values; PropertyUnits and ClassPropertyUnits are separate
		/// CP_ values.
		/// </summary>
		public const string Units = "BAS_Units";
		public const string UnitTypes = "BAS_UnitTypes";

		public const string PriceTypes = "BAS_PriceTypes";

		public const string Dimensions = "BAS_Dimensions";
		public const string DimensionTypes = "BAS_DimensionTypes";

		/// <summary>
		/// The dispatch members keep their names after BAS_; OrderProcessingDocumentDispatchTypes
		/// and ContactDocumentDispatchTypes are separate values in the OP_ and BAS_ groups.
		/// </summary>
		public const string DispatchModes = "BAS_DispatchModes";
		public const string DispatchProperties = "BAS_DispatchProperties";
		public const string DispatchModeProperties = "BAS_DispatchModeProperties";

		public const string DiscountGroups = "BAS_DiscountGroups";
		public const string PriceGroups = "BAS_PriceGroups";
		public const string PriceLists = "BAS_PriceLists";

		/// <summary>
		/// The Main variants, MainCustomerGroups and MainProductGroups, are values distinct from
		/// CustomerGroups and ProductGroups.
		/// </summary>
		public const string ContactGroups = "BAS_ContactGroups";
		public const string CustomerGroups = "BAS_CustomerGroups";
		public const string MainCustomerGroups = "BAS_MainCustomerGroups";
		public const string SupplierGroups = "BAS_SupplierGroups";

		public const string ProductGroups = "BAS_ProductGroups";
		public const string MainProductGroups = "BAS_MainProductGroups";

		public const string CountryTypes = "BAS_CountryTypes";
		public const string CreditPeriods = "BAS_CreditPeriods";

		public const string Incoterms = "BAS_Incoterms";

		/// <summary>
		/// The three VAT members are split by a blank line but share BAS_ and keep their member
		/// names unchanged.
		/// </summary>
		public const string VATTemplates = "BAS_VATTemplates";
		public const string CustomerVATTemplates = "BAS_CustomerVATTemplates";

		public const string VATTemplateRates = "BAS_VATTemplateRates";

		/// <summary>
		/// GroupProducts follows the same Group plus name form as GroupCustomers and GroupSuppliers
		/// below, each a BAS_ value.
		/// </summary>
		public const string Products = "BAS_Products";
		public const string GroupProducts = "BAS_GroupProducts";
		public const string ProductTypes = "BAS_ProductTypes";

		public const string OrderQuantityCalculations = "BAS_OrderQuantityCalculations";
		public const string OrderQuantityCalculationConditions = "BAS_OrderQuantityCalculationConditions";

		public const string ProductsStorageSettings = "BAS_ProductsStorageSettings";

		public const string ProductRelationTypes = "BAS_ProductRelationTypes";
		public const string ProductRelatedProducts = "BAS_ProductRelatedProducts";

		/// <summary>
		/// The three copy members keep their names after BAS_; GroupGroupBasicDataCopyFields
		/// repeats the word Group in both name and value.
		/// </summary>
		public const string GroupBasicDataCopyTypes = "BAS_GroupBasicDataCopyTypes";
		public const string GroupBasicDataCopyFields = "BAS_GroupBasicDataCopyFields";
		public const string GroupGroupBasicDataCopyFields = "BAS_GroupGroupBasicDataCopyFields";

		/// <summary>
		/// Customer and supplier members are BAS_ values; CustomersView sits among them with the
		/// View ending in its value.
		/// </summary>
		public const string CustomerProductNumbers = "BAS_CustomerProductNumbers";
		public const string Customers = "BAS_Customers";
		public const string GroupCustomers = "BAS_GroupCustomers";
		public const string CustomersView = "BAS_CustomersView";
		public const string CustomerShippingAdresses = "BAS_CustomerShippingAdresses";
		public const string CustomerDocumentTemplates = "BAS_CustomerDocumentTemplates";
		public const string Suppliers = "BAS_Suppliers";
		public const string GroupSuppliers = "BAS_GroupSuppliers";

		/// <summary>
		/// The sales price, discount and unit members for products are BAS_ values; the matching
		/// supplier purchase members are defined further down.
		/// </summary>
		public const string ProductSalesPrices = "BAS_ProductSalesPrices";
		public const string ProductSalesDiscounts = "BAS_ProductSalesDiscounts";
		public const string ProductSalesUnits = "BAS_ProductSalesUnits";

		/// <summary>
		/// The sales and purchase packaging component values are distinct from PackagingComponents,
		/// and from PackagingGroups at the end of the class.
		/// </summary>
		public const string ProductSalesPackagingComponents = "BAS_ProductSalesPackagingComponents";
		public const string ProductPurchasePackagingComponents = "BAS_ProductPurchasePackagingComponents";
		public const string PackagingComponents = "BAS_PackagingComponents";

		public const string ProductSetComponents = "BAS_ProductSetComponents";

		/// <summary>
		/// The parts list members use BAS_; ProductPartsListTypes is defined much further down,
		/// also as a BAS_ value.
		/// </summary>
		public const string ProductPartsLists = "BAS_ProductPartsLists";
		public const string ProductPartsListComponents = "BAS_ProductPartsListComponents";
		public const string ProductPartsListProcesses = "BAS_ProductPartsListProcesses";
		public const string ProductPartsListProcessDocuments = "BAS_ProductPartsListProcessDocuments";

		/// <summary>
		/// The workplace time model members use PPS_ and mirror the TM_ day and time model names
		/// with a Workplace prefix.
		/// </summary>
		public const string WorkplaceDayTimeModels = "PPS_WorkplaceDayTimeModels";
		public const string WorkplaceDayTimeModelPauses = "PPS_WorkplaceDayTimeModelPauses";
		public const string WorkplaceTimeModels = "PPS_WorkplaceTimeModels";
		public const string WorkplaceTimeModelDayModels = "PPS_WorkplaceTimeModelDayModels";

		public const string ProductionEmployeeProcesses = "PPS_ProductionEmployeeProcesses";

		public const string ProductionWorkplaces = "PPS_ProductionWorkplaces";
		public const string ProductionWorkplaceGroups = "PPS_ProductionWorkplaceGroups";
		public const string ProductionWorkplaceGroupWorkplaces = "PPS_ProductionWorkplaceGroupWorkplaces";
		public const string ProductionWorkplaceTimeModels = "PPS_ProductionWorkplaceTimeModels";
		public const string ProductionWorkplaceDaySchedule = "PPS_ProductionWorkplaceDaySchedule";
		public const string ProductionWorkplaceDayScheduleTimes = "PPS_ProductionWorkplaceDayScheduleTimes";
		public const string ProductionWorkplaceGroupProcesses = "PPS_ProductionWorkplaceGroupProcesses";

		/// <summary>
		/// ProductionProcesses is a PPS_ value, distinct from the BAS_ ProductPartsListProcesses
		/// and the PPS_ workplace group and employee process members.
		/// </summary>
		public const string ProductionProcesses = "PPS_ProductionProcesses";

		/// <summary>
		/// The production order members keep their names after PPS_, each adding its own suffix to
		/// ProductionOrder.
		/// </summary>
		public const string ProductionProposals = "PPS_ProductionProposals";
		public const string ProductionOrders = "PPS_ProductionOrders";
		public const string ProductionOrderProcesses = "PPS_ProductionOrderProcesses";
		public const string ProductionOrderProcessTimeRecordingEmployees = "PPS_ProductionOrderProcessTimeRecordingEmployees";
		public const string ProductionOrderProcessTimeRecordingWorkPlaces = "PPS_ProductionOrderProcessTimeRecordingWorkPlaces";
		public const string ProductionOrderProcessDocuments = "PPS_ProductionOrderProcessDocuments";
		public const string ProductionOrderComponents = "PPS_ProductionOrderComponents";
		public const string ProductionOrderCompletions = "PPS_ProductionOrderCompletions";
		public const string ProductionOrderCompletionComponents = "PPS_ProductionOrderCompletionComponentes";
		public const string ProductionOrderAllocations = "PPS_ProductionOrderAllocations";
		public const string ProductionOrderCompletionDocuments = "PPS_ProductionOrderCompletionDocuments";
		public const string ProductionOrderDocuments = "PPS_ProductionOrderDocuments";

		/// <summary>
		/// The supplier product members are BAS_ values, the purchase counterparts of the product
		/// sales members above.
		/// </summary>
		public const string SupplierProductPurchasePrices = "BAS_SupplierProductPurchasePrices";
		public const string SupplierProductPurchaseUnits = "BAS_SupplierProductPurchaseUnits";
		public const string SupplierDiscountGroups = "BAS_SupplierDiscountGroups";
		public const string SupplierProducts = "BAS_SupplierProducts";

		/// <summary>
		/// Period and time schedule members keep their names after BAS_.
		/// </summary>
		public const string Periods = "BAS_Periods";
		public const string PeriodTypes = "BAS_PeriodTypes";
		public const string PeriodFrequencies = "BAS_PeriodFrequencies";
		public const string TimeSchedules = "BAS_TimeSchedules";

		/// <summary>
		/// Storages and StorageLocations use BAS_, while the stock and inventory members just below
		/// use IM_.
		/// </summary>
		public const string Storages = "BAS_Storages";
		public const string StorageLocations = "BAS_StorageLocations";

		public const string StorageProperties = "BAS_StorageProperties";
		public const string StorageLocationGroupProperties = "BAS_StorageLocationGroupProperties";
		public const string StorageLocationProperties = "BAS_StorageLocationProperties";

		/// <summary>
		/// The stock and inventory members use IM_ with the member name unchanged.
		/// </summary>
		public const string StockValuesToDate = "IM_StockValuesToDate";
		public const string Stock = "IM_Stock";
		public const string StockMovements = "IM_StockMovements";
		public const string Inventory = "IM_Inventory";
		public const string ItemInventories = "IM_ItemInventories";
		public const string ItemInventoryGroups = "IM_ItemInventoryGroups";
		public const string ItemInventoryDocuments = "IM_ItemInventoryDocuments";
		public const string ItemInventoryLocations = "IM_ItemInventoryLocations";
		public const string ItemLocations = "IM_ItemLocations";
		public const string InventoryRecording = "IM_InventoryRecording";
		public const string InventoryFile = "IM_InventoryFile";
		public const string InventoryDimensions = "IM_InventoryDimensions";

		/// <summary>
		/// The headers for internal goods issue, internal goods received, stock transfer and
		/// physical inventory come first, and their position members follow in the next block.
		/// </summary>
		public const string InternalGoodsIssue = "IM_InternalGoodsIssue";
		public const string InternalGoodsReceived = "IM_InternalGoodsReceived";
		public const string StockTransfer = "IM_StockTransfer";
		public const string PhysicalInventories = "IM_PhysicalInventories";

		/// <summary>
		/// StockTransferPositionTransferTo follows the PositionTransferTo form of the OP_ blocks
		/// but uses IM_.
		/// </summary>
		public const string PhysicalInventoryPositions = "IM_PhysicalInventoryPositions";
		public const string InternalGoodsIssuePositions = "IM_InternalGoodsIssuePositions";
		public const string InternalGoodsReceivedPositions = "IM_InternalGoodsReceivedPositions";
		public const string StockTransferPositions = "IM_StockTransferPositions";
		public const string StockTransferPositionTransferTo = "IM_StockTransferPositionTransferTo";

		/// <summary>
		/// OfferReasonsForRejection is an OP_ value, while LeadReasonsForRejection below is an MT_
		/// value.
		/// </summary>
		public const string OfferReasonsForRejection = "OP_OfferReasonsForRejection";

		public const string Industries = "BAS_Industries";

		/// <summary>
		/// The lead and campaign members use MT_, like WebsiteContents near the top of the class.
		/// </summary>
		public const string Leads = "MT_Leads";
		public const string LeadSources = "MT_LeadSources";
		public const string LeadStatus = "MT_LeadStatus";
		public const string LeadValuations = "MT_LeadValuations";
		public const string LeadReasonsForRejection = "MT_LeadReasonsForRejection";
		public const string LeadHistory = "MT_LeadHistory";

		public const string Campaigns = "MT_Campaigns";
		public const string CampaignContactPersons = "MT_CampaignContactPersons";

		public const string SubCampaigns = "MT_SubCampaigns";
		public const string CampaignTypes = "MT_CampaignTypes";
		public const string CampaignStatus = "MT_CampaignStatus";
		public const string CampaignDocuments = "MT_CampaignDocuments";

		/// <summary>
		/// Bank, title and employee members keep their names after BAS_, including EmployeesView
		/// with its View ending.
		/// </summary>
		public const string Banks = "BAS_Banks";
		public const string ContactBanks = "BAS_ContactBanks";

		public const string Titles = "BAS_Titles";
		public const string TitleSuffixes = "BAS_TitleSuffixes";

		public const string EmployeeGroups = "BAS_EmployeeGroups";
		public const string EmployeePositions = "BAS_EmployeePositions";
		public const string EmployeeDepartments = "BAS_EmployeeDepartments";
		public const string Employees = "BAS_Employees";
		public const string EmployeesView = "BAS_EmployeesView";
		public const string EmployeeSalaries = "BAS_EmployeeSalaries";

		/// <summary>
		/// PaymentTypes and PaymentTypeAccounts are BAS_ values, separate from the OP_ Payments
		/// members of the document blocks.
		/// </summary>
		public const string PaymentTypes = "BAS_PaymentTypes";
		public const string PaymentTypeAccounts = "BAS_PaymentTypeAccounts";

		/// <summary>
		/// The dunning members use OP_, while ClientDunningLevelSettings is a BAS_ value.
		/// </summary>
		public const string DunningRuns = "OP_DunningRuns";
		public const string Dunnings = "OP_Dunnings";
		public const string DunningPositions = "OP_DunningPositions";

		/// <summary>
		/// OrderProcessingSalesView and the two document view members below give values ending in
		/// View under OP_.
		/// </summary>
		public const string OrderProcessingSalesView = "OP_SalesView";

		public const string OrderProcessingDocumentsView = "OP_DocumentsView";
		public const string OrderProcessingDocumentPositionsView = "OP_DocumentPositionsView";

		/// <summary>
		/// The OP_ blocks that follow combine a document type with a recurring set of suffixes: the
		/// header, Positions, Taxes, Documents, PositionTransferTo and, in some blocks, Payments,
		/// PositionSerialNumbers, PositionSerialObjects, PositionSizeMatrix and AdvancePaymentPlan.
		/// Here the Documents suffix on the Document type gives "OP_DocumentDocuments". The
		/// suffixes present vary between blocks, so one block's member does not imply a match in
		/// another.
		/// </summary>
		public const string OrderProcessingDocuments = "OP_Documents";
		public const string OrderProcessingDocumentPositions = "OP_DocumentPositions";
		public const string OrderProcessingDocumentTaxes = "OP_DocumentTaxes";
		public const string OrderProcessingDocumentDocuments = "OP_DocumentDocuments";
		public const string OrderProcessingDocumentPositionTransferTo = "OP_DocumentPositionTransferTo";
		public const string OrderProcessingDocumentPayments = "OP_DocumentPayments";
		public const string OrderProcessingDocumentPositionSerialNumbers = "OP_DocumentPositionSerialNumbers";
		public const string OrderProcessingDocumentPositionSerialObjects = "OP_DocumentPositionSerialObjects";
		public const string OrderProcessingDocumentPositionSizeMatrix = "OP_DocumentPositionSizeMatrix";
		public const string OrderProcessingDocumentAdvancePaymentPlan = "OP_DocumentAdvancePaymentPlan";
		public const string OrderProcessingDocumentAdvancePaymentPlanDeliveryNotes = "OP_DocumentAdvancePaymentPlanDeliveryNotes";
		public const string OrderProcessingDocumentDispatchTypes = "OP_DocumentDispatchTypes";

		/// <summary>
		/// The offer block has AdvancePaymentPlan members but no Payments member.
		/// </summary>
		public const string OrderProcessingOffers = "OP_Offers";
		public const string OrderProcessingOfferPositions = "OP_OfferPositions";
		public const string OrderProcessingOfferTaxes = "OP_OfferTaxes";
		public const string OrderProcessingOfferDocuments = "OP_OfferDocuments";
		public const string OrderProcessingOfferPositionTransferTo = "OP_OfferPositionTransferTo";
		public const string OrderProcessingOfferPositionSerialNumbers = "OP_OfferPositionSerialNumbers";
		public const string OrderProcessingOfferPositionSizeMatrix = "OP_OfferPositionSizeMatrix";
		public const string OrderProcessingOfferAdvancePaymentPlan = "OP_OfferAdvancePaymentPlan";
		public const string OrderProcessingOfferAdvancePaymentPlanDeliveryNotes = "OP_OfferAdvancePaymentPlanDeliveryNotes";

		/// <summary>
		/// The order block includes PositionSerialObjects; its payments member,
		/// OrderProcessingOrderPayments, is defined at the top of the class.
		/// </summary>
		public const string OrderProcessingOrders = "OP_Orders";
		public const string OrderProcessingOrderPositions = "OP_OrderPositions";
		public const string OrderProcessingOrderTaxes = "OP_OrderTaxes";
		public const string OrderProcessingOrderDocuments = "OP_OrderDocuments";
		public const string OrderProcessingOrderPositionTransferTo = "OP_OrderPositionTransferTo";
		public const string OrderProcessingOrderPositionSerialNumbers = "OP_OrderPositionSerialNumbers";
		public const string OrderProcessingOrderPositionSerialObjects = "OP_OrderPositionSerialObjects";
		public const string OrderProcessingOrderPositionSizeMatrix = "OP_OrderPositionSizeMatrix";

		/// <summary>
		/// The sales and purchase frame contract blocks both stop after PositionSerialNumbers, with
		/// no payments, size matrix or serial object members.
		/// </summary>
		public const string OrderProcessingFrameContractOrders = "OP_FrameContractOrders";
		public const string OrderProcessingFrameContractOrderPositions = "OP_FrameContractOrderPositions";
		public const string OrderProcessingFrameContractOrderTaxes = "OP_FrameContractOrderTaxes";
		public const string OrderProcessingFrameContractOrderDocuments = "OP_FrameContractOrderDocuments";
		public const string OrderProcessingFrameContractOrderPositionTransferTo = "OP_FrameContractOrderPositionTransferTo";
		public const string OrderProcessingFrameContractOrderPositionSerialNumbers = "OP_FrameContractOrderPositionSerialNumbers";

		public const string OrderProcessingFrameContractPurchaseOrders = "OP_FrameContractPurchaseOrders";
		public const string OrderProcessingFrameContractPurchaseOrderPositions = "OP_FrameContractPurchaseOrderPositions";
		public const string OrderProcessingFrameContractPurchaseOrderTaxes = "OP_FrameContractPurchaseOrderTaxes";
		public const string OrderProcessingFrameContractPurchaseOrderDocuments = "OP_FrameContractPurchaseOrderDocuments";
		public const string OrderProcessingFrameContractPurchaseOrderPositionTransferTo = "OP_FrameContractPurchaseOrderPositionTransferTo";
		public const string OrderProcessingFrameContractPurchaseOrderPositionSerialNumbers = "OP_FrameContractPurchaseOrderPositionSerialNumbers";

		/// <summary>
		/// The delivery note block has a size matrix member but no payments member.
		/// </summary>
		public const string OrderProcessingDeliveryNotes = "OP_DeliveryNotes";
		public const string OrderProcessingDeliveryNotePositions = "OP_DeliveryNotePositions";
		public const string OrderProcessingDeliveryNoteTaxes = "OP_DeliveryNoteTaxes";
		public const string OrderProcessingDeliveryNoteDocuments = "OP_DeliveryNoteDocuments";
		public const string OrderProcessingDeliveryNotePositionTransferTo = "OP_DeliveryNotePositionTransferTo";
		public const string OrderProcessingDeliveryNotePositionSerialNumbers = "OP_DeliveryNotePositionSerialNumbers";
		public const string OrderProcessingDeliveryNotePositionSizeMatrix = "OP_DeliveryNotePositionSizeMatrix";

		/// <summary>
		/// The return delivery note block has the same suffixes as the delivery note block.
		/// </summary>
		public const string OrderProcessingReturnDeliveryNotes = "OP_ReturnDeliveryNotes";
		public const string OrderProcessingReturnDeliveryNotePositions = "OP_ReturnDeliveryNotePositions";
		public const string OrderProcessingReturnDeliveryNoteTaxes = "OP_ReturnDeliveryNoteTaxes";
		public const string OrderProcessingReturnDeliveryNoteDocuments = "OP_ReturnDeliveryNoteDocuments";
		public const string OrderProcessingReturnDeliveryNotePositionTransferTo = "OP_ReturnDeliveryNotePositionTransferTo";
		public const string OrderProcessingReturnDeliveryNotePositionSerialNumbers = "OP_ReturnDeliveryNotePositionSerialNumbers";
		public const string OrderProcessingReturnDeliveryNotePositionSizeMatrix = "OP_ReturnDeliveryNotePositionSizeMatrix";

		/// <summary>
		/// Besides the usual suffixes, the invoice block adds AdvancePaymentInvoices,
		/// PartialInvoices and PartialInvoicePositions, for example
		/// "OP_InvoicePartialInvoicePositions".
		/// </summary>
		public const string OrderProcessingInvoices = "OP_Invoices";
		public const string OrderProcessingInvoicePositions = "OP_InvoicePositions";
		public const string OrderProcessingInvoiceTaxes = "OP_InvoiceTaxes";
		public const string OrderProcessingInvoiceDocuments = "OP_InvoiceDocuments";
		public const string OrderProcessingInvoicePositionTransferTo = "OP_InvoicePositionTransferTo";
		public const string OrderProcessingInvoicePayments = "OP_InvoicePayments";
		public const string OrderProcessingInvoicePositionSerialNumbers = "OP_InvoicePositionSerialNumbers";
		public const string OrderProcessingInvoicePositionSerialObjects = "OP_InvoicePositionSerialObjects";
		public const string OrderProcessingInvoicePositionSizeMatrix = "OP_InvoicePositionSizeMatrix";
		public const string OrderProcessingInvoiceAdvancePaymentInvoices = "OP_InvoiceAdvancePaymentInvoices";
		public const string OrderProcessingInvoicePartialInvoices = "OP_InvoicePartialInvoices";
		public const string OrderProcessingInvoicePartialInvoicePositions = "OP_InvoicePartialInvoicePositions";

		/// <summary>
		/// The POS invoice block has payments and serial objects but no size matrix member.
		/// </summary>
		public const string OrderProcessingPOSInvoices = "OP_POSInvoices";
		public const string OrderProcessingPOSInvoicePositions = "OP_POSInvoicePositions";
		public const string OrderProcessingPOSInvoiceTaxes = "OP_POSInvoiceTaxes";
		public const string OrderProcessingPOSInvoiceDocuments = "OP_POSInvoiceDocuments";
		public const string OrderProcessingPOSInvoicePositionTransferTo = "OP_POSInvoicePositionTransferTo";
		public const string OrderProcessingPOSInvoicePayments = "OP_POSInvoicePayments";
		public const string OrderProcessingPOSInvoicePositionSerialNumbers = "OP_POSInvoicePositionSerialNumbers";
		public const string OrderProcessingPOSInvoicePositionSerialObjects = "OP_POSInvoicePositionSerialObjects";

		/// <summary>
		/// The POS credit note block has the same suffixes as the POS invoice block.
		/// </summary>
		public const string OrderProcessingPOSCreditNotes = "OP_POSCreditNotes";
		public const string OrderProcessingPOSCreditNotePositions = "OP_POSCreditNotePositions";
		public const string OrderProcessingPOSCreditNoteTaxes = "OP_POSCreditNoteTaxes";
		public const string OrderProcessingPOSCreditNoteDocuments = "OP_POSCreditNoteDocuments";
		public const string OrderProcessingPOSCreditNotePositionTransferTo = "OP_POSCreditNotePositionTransferTo";
		public const string OrderProcessingPOSCreditNotePayments = "OP_POSCreditNotePayments";
		public const string OrderProcessingPOSCreditNotePositionSerialNumbers = "OP_POSCreditNotePositionSerialNumbers";
		public const string OrderProcessingPOSCreditNotePositionSerialObjects = "OP_POSCreditNotePositionSerialObjects";

		/// <summary>
		/// The credit note block adds a size matrix member to the POS suffix set.
		/// </summary>
		public const string OrderProcessingCreditNotes = "OP_CreditNotes";
		public const string OrderProcessingCreditNotePositions = "OP_CreditNotePositions";
		public const string OrderProcessingCreditNoteTaxes = "OP_CreditNoteTaxes";
		public const string OrderProcessingCreditNoteDocuments = "OP_CreditNoteDocuments";
		public const string OrderProcessingCreditNotePositionTransferTo = "OP_CreditNotePositionTransferTo";
		public const string OrderProcessingCreditNotePayments = "OP_CreditNotePayments";
		public const string OrderProcessingCreditNotePositionSerialNumbers = "OP_CreditNotePositionSerialNumbers";
		public const string OrderProcessingCreditNotePositionSerialObjects = "OP_CreditNotePositionSerialObjects";
		public const string OrderProcessingCreditNotePositionSizeMatrix = "OP_CreditNotePositionSizeMatrix";

		/// <summary>
		/// BatchDocuments and SerialNumberDocuments are BAS_ values, matching the BAS_ Batches and
		/// SerialNumbers members.
		/// </summary>
		public const string BatchDocuments = "BAS_BatchDocuments";
		public const string SerialNumberDocuments = "BAS_SerialNumberDocuments";

		/// <summary>
		/// OrderProposals is an OP_ value, distinct from the PPS_ ProductionProposals.
		/// </summary>
		public const string OrderProposals = "OP_OrderProposals";

		/// <summary>
		/// The inquiry block has serial numbers and size matrix members but no payments.
		/// </summary>
		public const string OrderProcessingInquiries = "OP_Inquiries";
		public const string OrderProcessingInquiryPositions = "OP_InquiryPositions";
		public const string OrderProcessingInquiryTaxes = "OP_InquiryTaxes";
		public const string OrderProcessingInquiryDocuments = "OP_InquiryDocuments";
		public const string OrderProcessingInquiryPositionTransferTo = "OP_InquiryPositionTransferTo";
		public const string OrderProcessingInquiryPositionSerialNumbers = "OP_InquiryPositionSerialNumbers";
		public const string OrderProcessingInquiryPositionSizeMatrix = "OP_InquiryPositionSizeMatrix";

		/// <summary>
		/// The purchase offer block is the shortest, with no serial number or size matrix members.
		/// </summary>
		public const string OrderProcessingPurchaseOffers = "OP_PurchaseOffers";
		public const string OrderProcessingPurchaseOfferPositions = "OP_PurchaseOfferPositions";
		public const string OrderProcessingPurchaseOfferTaxes = "OP_PurchaseOfferTaxes";
		public const string OrderProcessingPurchaseOfferDocuments = "OP_PurchaseOfferDocuments";
		public const string OrderProcessingPurchaseOfferPositionTransferTo = "OP_PurchaseOfferPositionTransferTo";

		/// <summary>
		/// The purchase order block has serial numbers and size matrix members.
		/// </summary>
		public const string OrderProcessingPurchaseOrders = "OP_PurchaseOrders";
		public const string OrderProcessingPurchaseOrderPositions = "OP_PurchaseOrderPositions";
		public const string OrderProcessingPurchaseOrderTaxes = "OP_PurchaseOrderTaxes";
		public const string OrderProcessingPurchaseOrderDocuments = "OP_PurchaseOrderDocuments";
		public const string OrderProcessingPurchaseOrderPositionTransferTo = "OP_PurchaseOrderPositionTransferTo";
		public const string OrderProcessingPurchaseOrderPositionSerialNumbers = "OP_PurchaseOrderPositionSerialNumbers";
		public const string OrderProcessingPurchaseOrderPositionSizeMatrix = "OP_PurchaseOrderPositionSizeMatrix";

		/// <summary>
		/// The ReceiptOfGoods type takes the suffixes directly, so its positions member gives
		/// "OP_ReceiptOfGoodsPositions".
		/// </summary>
		public const string OrderProcessingReceiptOfGoods = "OP_ReceiptOfGoods";
		public const string OrderProcessingReceiptOfGoodsPositions = "OP_ReceiptOfGoodsPositions";
		public const string OrderProcessingReceiptOfGoodsTaxes = "OP_ReceiptOfGoodsTaxes";
		public const string OrderProcessingReceiptOfGoodsDocuments = "OP_ReceiptOfGoodsDocuments";
		public const string OrderProcessingReceiptOfGoodsPositionTransferTo = "OP_ReceiptOfGoodsPositionTransferTo";
		public const string OrderProcessingReceiptOfGoodsPositionSerialNumbers = "OP_ReceiptOfGoodsPositionSerialNumbers";
		public const string OrderProcessingReceiptOfGoodsPositionSizeMatrix = "OP_ReceiptOfGoodsPositionSizeMatrix";

		/// <summary>
		/// The purchase return delivery note block has the same suffixes as the purchase order
		/// block.
		/// </summary>
		public const string OrderProcessingPurchaseReturnDeliveryNotes = "OP_PurchaseReturnDeliveryNotes";
		public const string OrderProcessingPurchaseReturnDeliveryNotePositions = "OP_PurchaseReturnDeliveryNotePositions";
		public const string OrderProcessingPurchaseReturnDeliveryNoteTaxes = "OP_PurchaseReturnDeliveryNoteTaxes";
		public const string OrderProcessingPurchaseReturnDeliveryNoteDocuments = "OP_PurchaseReturnDeliveryNoteDocuments";
		public const string OrderProcessingPurchaseReturnDeliveryNotePositionTransferTo = "OP_PurchaseReturnDeliveryNotePositionTransferTo";
		public const string OrderProcessingPurchaseReturnDeliveryNotePositionSerialNumbers = "OP_PurchaseReturnDeliveryNotePositionSerialNumbers";
		public const string OrderProcessingPurchaseReturnDeliveryNotePositionSizeMatrix = "OP_PurchaseReturnDeliveryNotePositionSizeMatrix";

		/// <summary>
		/// The purchase invoice block has payments, serial numbers and size matrix members but no
		/// serial objects.
		/// </summary>
		public const string OrderProcessingPurchaseInvoices = "OP_PurchaseInvoices";
		public const string OrderProcessingPurchaseInvoicePositions = "OP_PurchaseInvoicePositions";
		public const string OrderProcessingPurchaseInvoiceTaxes = "OP_PurchaseInvoiceTaxes";
		public const string OrderProcessingPurchaseInvoiceDocuments = "OP_PurchaseInvoiceDocuments";
		public const string OrderProcessingPurchaseInvoicePositionTransferTo = "OP_PurchaseInvoicePositionTransferTo";
		public const string OrderProcessingPurchaseInvoicePayments = "OP_PurchaseInvoicePayments";
		public const string OrderProcessingPurchaseInvoicePositionSerialNumbers = "OP_PurchaseInvoicePositionSerialNumbers";
		public const string OrderProcessingPurchaseInvoicePositionSizeMatrix = "OP_PurchaseInvoicePositionSizeMatrix";

		/// <summary>
		/// The purchase credit note block has the same suffixes as the purchase invoice block.
		/// </summary>
		public const string OrderProcessingPurchaseCreditNotes = "OP_PurchaseCreditNotes";
		public const string OrderProcessingPurchaseCreditNotePositions = "OP_PurchaseCreditNotePositions";
		public const string OrderProcessingPurchaseCreditNoteTaxes = "OP_PurchaseCreditNoteTaxes";
		public const string OrderProcessingPurchaseCreditNoteDocuments = "OP_PurchaseCreditNoteDocuments";
		public const string OrderProcessingPurchaseCreditNotePositionTransferTo = "OP_PurchaseCreditNotePositionTransferTo";
		public const string OrderProcessingPurchaseCreditNotePayments = "OP_PurchaseCreditNotePayments";
		public const string OrderProcessingPurchaseCreditNotePositionSerialNumbers = "OP_PurchaseCreditNotePositionSerialNumbers";
		public const string OrderProcessingPurchaseCreditNotePositionSizeMatrix = "OP_PurchaseCreditNotePositionSizeMatrix";

		/// <summary>
		/// OrderProcessingDocumentPositionTypes gives "OP_DocumentPosTypes", shortening Position in
		/// the value.
		/// </summary>
		public const string OrderProcessingInvoiceTypes = "OP_InvoiceTypes";
		public const string OrderProcessingDocumentTypes = "OP_DocumentTypes";
		public const string OrderProcessingTransferStates = "OP_TransferStates";
		public const string OrderProcessingDocumentPositionTypes = "OP_DocumentPosTypes";

		/// <summary>
		/// Cost component members exist at both document and receipt of goods level, each with a
		/// header and a position variant.
		/// </summary>
		public const string OrderProcessingSalesForecast = "OP_SalesForecast";
		public const string OrderProcessingShippingCostRules = "OP_ShippingCostRules";
		public const string OrderProcessingCostComponents = "OP_CostComponents";
		public const string OrderProcessingCostComponentFormulas = "OP_CostComponentFormulas";
		public const string OrderProcessingCostComponentAllocationKeys = "OP_CostComponentAllocationKeys";
		public const string OrderProcessingCostComponentAllocationKeyPositions = "OP_CostComponentAllocationKeyPositions";
		public const string OrderProcessingDocumentCostComponents = "OP_DocumentCostComponents";
		public const string OrderProcessingReceiptOfGoodsCostComponents = "OP_ReceiptOfGoodsCostComponents";
		public const string OrderProcessingDocumentPositionCostComponents = "OP_DocumentPositionCostComponents";
		public const string OrderProcessingReceiptOfGoodsPositionCostComponents = "OP_ReceiptOfGoodsPositionCostComponents";

		/// <summary>
		/// SizeMatrix and its column and row members are BAS_ values; the PositionSizeMatrix
		/// members of the OP_ blocks are separate.
		/// </summary>
		public const string SizeMatrix = "BAS_SizeMatrix";
		public const string SizeMatrixCols = "BAS_SizeMatrixCols";
		public const string SizeMatrixRows = "BAS_SizeMatrixRows";

		/// <summary>
		/// AccountTemplateAccountsV2 and AccountTemplateAccounts further up are separate values, so
		/// code picks one object by choosing the member.
		/// </summary>
		public const string CustomerAccountTemplates = "BAS_CustomerAccountTemplates";
		public const string AccountTemplateAccountsV2 = "BAS_AccountTemplateAccountsV2";

		/// <summary>
		/// This is the only value that begins with PI_, and it carries a second prefix, FA_, after
		/// it.
		/// </summary>
		public const string SalesLedger = "PI_FA_SalesLedger";

		/// <summary>
		/// The two stock type members keep their names after BAS_.
		/// </summary>
		public const string IndividualStockTypes = "BAS_IndividualStockTypes";
		public const string SpecialStockTypes = "BAS_SpecialStockTypes";

		/// <summary>
		/// This member begins the PositionBatches series that resumes in the OP_ block further
		/// down.
		/// </summary>
		public const string OrderProcessingDocumentPositionBatches = "OP_DocumentPositionBatches";

		/// <summary>
		/// LoadCarriers is a BAS_ value, separate from LoadCarrierTypes near the top of the class.
		/// </summary>
		public const string LoadCarriers = "BAS_LoadCarriers";
		public const string LogisticCategories = "BAS_LogisticCategories";

		/// <summary>
		/// StorageLocationGroups is a BAS_ value, alongside the StorageLocationGroup members
		/// defined elsewhere.
		/// </summary>
		public const string StorageLocationGroups = "BAS_StorageLocationGroups";
		public const string StockTakingRules = "BAS_StockTakingRules";

		/// <summary>
		/// StockValuationTypes is BAS_, while StockValuations and its cost component member are
		/// IM_.
		/// </summary>
		public const string StockValuationTypes = "BAS_StockValuationTypes";

		public const string StockValuations = "IM_StockValuations";
		public const string StockValuationCostComponents = "IM_StockValuationCostComponents";

		/// <summary>
		/// The PositionBatches members each take OP_, the document type and PositionBatches, so
		/// OrderProcessingInvoicePositionBatches gives "OP_InvoicePositionBatches"; the goods
		/// objects members and the down payment tax view in this block do not follow that form.
		/// </summary>
		public const string OrderProcessingReceiptOfGoodsObjects = "OP_ReceiptOfGoodsObjects";
		public const string OrderProcessingOutgoingGoodsObjects = "OP_OutgoingGoodsObjects";
		public const string OrderProcessingOrderPositionBatches = "OP_OrderPositionBatches";
		public const string OrderProcessingOfferPositionBatches = "OP_OfferPositionBatches";
		public const string OrderProcessingReceiptOfGoodsPositionBatches = "OP_ReceiptOfGoodsPositionBatches";
		public const string OrderProcessingPurchaseOrderPositionBatches = "OP_PurchaseOrderPositionBatches";
		public const string OrderProcessingDeliveryNotePositionBatches = "OP_DeliveryNotePositionBatches";
		public const string OrderProcessingInvoicePositionBatches = "OP_InvoicePositionBatches";
		public const string OrderProcessingReturnDeliveryNotePositionBatches = "OP_ReturnDeliveryNotePositionBatches";
		public const string OrderProcessingPurchaseReturnDeliveryNotePositionBatches = "OP_PurchaseReturnDeliveryNotePositionBatches";
		public const string OrderProcessingPOSInvoicePositionBatches = "OP_POSInvoicePositionBatches";
		public const string OrderProcessingPOSCreditNotePositionBatches = "OP_POSCreditNotePositionBatches";
		public const string OrderProcessingCreditNotePositionBatches = "OP_CreditNotePositionBatches";
		public const string OrderProcessingDownPaymentInvoiceTaxView = "OP_DownPaymentInvoiceTaxView";
		public const string OrderProcessingReceiptOfGoodsObjectDocuments = "OP_ReceiptOfGoodsObjectDocuments";

		/// <summary>
		/// Prefixes alternate within this block: the storage location settings and supply storages
		/// are IM_, while ProductPartsListTypes, StorageBins and PickingStrategies are BAS_.
		/// </summary>
		public const string StorageLocationSettings = "IM_StorageLocationSettings";
		public const string StorageLocationGroupStockTransferSettings = "IM_StorageLocationGroupStockTransferSettings";
		public const string ProductPartsListTypes = "BAS_ProductPartsListTypes";
		public const string StorageBins = "BAS_StorageBins";
		public const string PickingStrategies = "BAS_PickingStrategies";
		public const string SupplyStorages = "IM_SupplyStorages";

		public const string CustomerTypes = "BAS_CustomerTypes";

		/// <summary>
		/// The knowledge base members use ORG_.
		/// </summary>
		public const string KnowledgeBaseComments = "ORG_KnowledgeBaseComments";
		public const string KnowledgeBaseContent = "ORG_KnowledgeBaseContent";
		public const string KnowledgeBaseTopics = "ORG_KnowledgeBaseTopics";
		public const string KnowledgeBaseDocuments = "ORG_KnowledgeBaseDocuments";
		public const string KnowledgeBaseServers = "ORG_KnowledgeBaseServers";

		/// <summary>
		/// The requirement members use IM_, like the requirement types, sources and purchase
		/// strategies near the top.
		/// </summary>
		public const string InventoryManagementRequirements = "IM_Requirements";
		public const string InventoryManagementRequirementPositions = "IM_RequirementPositions";

		/// <summary>
		/// These disposition group values are BAS_, like ProductRequirementDispositionGroupSettings
		/// near the top.
		/// </summary>
		public const string StorageGroups = "BAS_StorageGroups";
		public const string RequirementDispositionGroups = "BAS_RequirementDispositionGroups";
		public const string StorageLocationGroupDispositionGroups = "BAS_StorageLocationGroupDispositionGroups";

		public const string Manufacturers = "BAS_Manufacturers";

		/// <summary>
		/// The training members use ORG_, with TrainingDateDocuments nesting Documents under
		/// TrainingDates.
		/// </summary>
		public const string Trainings = "ORG_Trainings";
		public const string TrainingDates = "ORG_TrainingDates";
		public const string TrainingDocuments = "ORG_TrainingDocuments";
		public const string TrainingDateDocuments = "ORG_TrainingDateDocuments";
		public const string TrainingParticipants = "ORG_TrainingParticipants";
		public const string TrainingTypes = "ORG_TrainingTypes";

		public const string CommodityCodes = "BAS_CommodityCodes";

		/// <summary>
		/// The message bus members keep the member name unchanged after INT_.
		/// </summary>
		public const string MessageBusEventDescriptorTypes = "INT_MessageBusEventDescriptorTypes";
		public const string MessageBusEventDescriptors = "INT_MessageBusEventDescriptors";
		public const string MessageBusEventDescriptorParameters = "INT_MessageBusEventDescriptorParameters";
		public const string MessageBusEventSubscribers = "INT_MessageBusEventSubscribers";
		public const string MessageBusEventMappings = "INT_MessageBusEventMappings";
		public const string MessageBusEventProcessorServices = "INT_MessageBusEventProcessorServices";
		public const string MessageBusEventProcessorServiceEvents = "INT_MessageBusEventProcessorServiceEvents";
		public const string MessageBusEventProcessorServiceParameters = "INT_MessageBusEventProcessorServiceParameters";
		public const string MessageBusConditionConjunctions = "INT_MessageBusConditionConjunctions";
		public const string MessageBusConditionComparisons = "INT_MessageBusConditionComparisons";
		public const string MessageBusSubscriberConditions = "INT_MessageBusSubscriberConditions";

		/// <summary>
		/// The dangerous goods reference members are BAS_ values and are the last entries inside
		/// the region.
		/// </summary>
		public const string UnitedNationsNumbers = "BAS_UnitedNationsNumbers";
		public const string TunnelRestrictions = "BAS_TunnelRestrictions";
		public const string ChemicalAbstractsServices = "BAS_ChemicalAbstractsServices";
		public const string ClassesOfDangerousGoods = "BAS_ClassesOfDangerousGoods";
		public const string HazardIdentificationNumbers = "BAS_HazardIdentificationNumbers";
		public const string PackagingGroups = "BAS_PackagingGroups";
		#endregion
	}
}
