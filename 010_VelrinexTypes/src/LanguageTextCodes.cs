/*
 * Supplies the keys under which message texts are looked up in a translation store, so callers
 * pass a named constant instead of repeating a literal. The class holds only const strings and no
 * logic. A C# const value is fixed into each referencing assembly when that assembly is built, so
 * a changed value reaches other assemblies only after they are rebuilt. Until then, old and new
 * keys can both be in use. Only the string value has to match a stored entry; renaming a constant
 * alone changes no lookup.
 */
namespace Velrinex.Types
{
    /// <summary>
    /// Static, so it is never instantiated. Members are read by name, as in
    /// LanguageTextCodes.NoVatRateFound. Being constants, they can be used wherever C# requires
    /// one, such as a case label or an attribute argument.
    /// </summary>
    public static class LanguageTextCodes
    {
        /// <summary>
        /// Most keys carry the "Velrinex." prefix followed by the constant name; the few exceptions
        /// below are kept as they stand because the value, not the name, is what gets looked up.
        /// </summary>
        public const string IsDuplicate = "Velrinex.IsDuplicate";
        /// <summary>
        /// The interval-size keys come as a minute pair and an hour pair, each split into an
        /// integer-divisor key and a too-large key. One shared less-than-zero key follows them, so
        /// five separate entries need texts.
        /// </summary>
        public const string RepeatEveryIntervalSizeMinuteMustBeIntegerDivisor = "Velrinex.RepeatEveryIntervalSizeMinuteMustBeIntegerDivisor";
        public const string RepeatEveryIntervalSizeMinuteTooLarge = "Velrinex.RepeatEveryIntervalSizeMinuteTooLarge";
        public const string RepeatEveryIntervalSizeHourMustBeIntegerDivisor = "Velrinex.RepeatEveryIntervalSizeHourMustBeIntegerDivisor";
        public const string RepeatEveryIntervalSizeHourTooLarge = "Velrinex.RepeatEveryIntervalSizeHourTooLarge";
        public const string RepeatEveryIntervalSizeLessThanZero = "Velrinex.RepeatEveryIntervalSizeLessThanZero";
        public const string NoVatRateFound = "Velrinex.NoVatRateFound";
        /// <summary>
        /// This key and NoContactFoundForGlnNumber further down form the many and none cases of a
        /// GLN lookup. They are separate entries, so a text stored for one leaves the other
        /// untranslated.
        /// </summary>
        public const string MoreThanOneContactWithSameGlnFound = "Velrinex.MoreThanOneContactWithSameGlnFound";
        public const string CreateDeliveryNoteNoStockTransferPosForLoadCarriers = "Velrinex.CreateDeliveryNoteNoStockTransferPosForLoadCarriers";
        public const string ShippingCostPositionAlreadyApproved = "Velrinex.ShippingCostPositionAlreadyApproved";
        public const string ShippingCostChangesAreNotAllowedAnymoreInWorkflowState = "Velrinex.ShippingCostChangesAreNotAllowedAnymoreInWorkflowState";
        /// <summary>
        /// Four separate keys cover a missing day, week-day, week and month selection; each is its
        /// own entry and needs its own text.
        /// </summary>
        public const string NoDaySelected = "Velrinex.NoDaySelected";
        public const string NoWeekDaysSelected = "Velrinex.NoWeekDaysSelected";
        public const string NoWeekSelected = "Velrinex.NoWeekSelected";
        public const string NoMonthSelected = "Velrinex.NoMonthSelected";
        public const string ProductionOrderNotLevelZero = "Velrinex.ProductionOrderNotLevelZero";
        public const string SummarizedProductionOrdersExist = "Velrinex.SummarizedProductionOrdersExist";
        public const string NoDayTimeModelFound = "Velrinex.NoDayTimeModelFound";
        public const string DocumentAlreadyAccounted = "Velrinex.DocumentAlreadyAccounted";
        public const string FieldCodeIsNotAllowedToChange = "Velrinex.FieldCodeIsNotAllowedToChange";
        public const string DatabaseObjectHasToBeFilled = "Velrinex.DatabaseObjectHasToBeFilled";
        public const string FieldNameNotValid = "Velrinex.FieldNameNotValid";
        public const string StockRecordIsInStockTaking = "Velrinex.StockRecordIsInStockTaking";
        public const string StockIsNotAllowedToBeNegative = "Velrinex.StockIsNotAllowedToBeNegative";
        public const string ChildDatabaseObjectCouldNotBeFound = "Velrinex.ChildDatabaseObjectCouldNotBeFound";
        public const string RecordCannotBeEditedPleaseDeleteAndAdd = "Velrinex.RecordCannotBeEditedPleaseDeleteAndAdd";
        /// <summary>
        /// Three single-lock keys for storage, storage location and product are followed by a
        /// combined storage-location-and-product key. The combined key is its own entry, not a
        /// joined form of two single texts.
        /// </summary>
        public const string StorageIsLockedByInventory = "Velrinex.StorageIsLockedByInventory";
        public const string StorageLocationIsLockedByInventory = "Velrinex.StorageLocationIsLockedByInventory";
        public const string ProductIsLockedByInventory = "Velrinex.ProductIsLockedByInventory";
        public const string StorageLocationAndProductAreLockedByInventory = "Velrinex.StorageLocationAndProductAreLockedByInventory";
        public const string QuantityInvalidForSerialNumber = "Velrinex.QuantityInvalidForSerialNumber";
        /// <summary>
        /// Inventory keys run from here to
        /// InventoryRecordingCannotBeCreatedBecauseOfInventoryDimensions. Each value is Velrinex.
        /// plus the whole constant name. So RecordingForInventoryIsAlreadyFinished and
        /// ForThisInventoryThereIsStillAnInventoryRecording do not start with Velrinex.Inventory,
        /// and a search on that prefix misses them.
        /// </summary>
        public const string InventoryHasOpenRecordings = "Velrinex.InventoryHasOpenRecordings";
        public const string InventoryHasOpenFiles = "Velrinex.InventoryHasOpenFiles";
        public const string InventoryIsAlreadyFinished = "Velrinex.InventoryIsAlreadyFinished";
        public const string RecordingForInventoryIsAlreadyFinished = "Velrinex.RecordingForInventoryIsAlreadyFinished";
        public const string InventoryRecordingHasToBeClosedToCloseInventory = "Velrinex.InventoryRecordingHasToBeClosedToCloseInventory";
        public const string InventoryHasBeenRejectedChangesNotPossible = "Velrinex.InventoryHasBeenRejectedChangesNotPossible";
        public const string InventoryHasBeenApprovedChangesNotPossible = "Velrinex.InventoryHasBeenApprovedChangesNotPossible";
        public const string InventoryIsInProcessChangesNotPossible = "Velrinex.InventoryIsInProcessChangesNotPossible";
        /// <summary>
        /// This key and the CreateDefaultInventoryDimension variant after it share only a leading
        /// part of their values, so each is a distinct entry with its own text.
        /// </summary>
        public const string InventoryIsInStateChangesNotPossible = "Velrinex.InventoryIsInStateChangesNotPossible";
        public const string InventoryIsInStateChangesForCreateDefaultInventoryDimensionNotPossible = "Velrinex.InventoryIsInStateChangesForCreateDefaultInventoryDimensionNotPossible";
        public const string InventoryHasBeenFinishedChangesNotPossible = "Velrinex.InventoryHasBeenFinishedChangesNotPossible";
        public const string InventoryHasToBeInProcessToBeClosed = "Velrinex.InventoryHasToBeInProcessToBeClosed";
        public const string InventoryHasToBeInProcessForChangesToBeMade = "Velrinex.InventoryHasToBeInProcessForChangesToBeMade";
        public const string InventoryHasFlagCreateDefaultDimensionsManualEntriesNotAllowed = "Velrinex.InventoryHasFlagCreateDefaultDimensionsManualEntriesNotAllowed";
        public const string InventoryHasToBeInStateAddedOrUncheckedForChangesToBeMade = "Velrinex.InventoryHasToBeInStateAddedOrUncheckedForChangesToBeMade";
        public const string ForThisInventoryThereIsStillAnInventoryRecording = "Velrinex.ForThisInventoryThereIsStillAnInventoryRecording";
        public const string InventoryRecordingCannotBeCreatedBecauseOfInventoryDimensions = "Velrinex.InventoryRecordingCannotBeCreatedBecauseOfInventoryDimensions";
        public const string StockTransferPositionToStorageLocationIncorrectGroup = "Velrinex.StockTransferPositionToStorageLocationIncorrectGroup";
        public const string CreditLimitExceeded = "Velrinex.CreditLimitExceeded";
        public const string StockPostingDataCouldNotBeCollected = "Velrinex.StockPostingDataCouldNotBeCollected";
        public const string StockMovementIsNotAllowed = "Velrinex.StockMovementIsNotAllowed";
        /// <summary>
        /// These two keys differ only by the trailing s of Reason and Reasons. They are separate
        /// entries, and a text stored for one is not returned for the other.
        /// </summary>
        public const string StockPostingForRecordIsNotAllowedForTheFollowingReason = "Velrinex.StockPostingForRecordIsNotAllowedForTheFollowingReason";
        public const string StockPostingForRecordIsNotAllowedForTheFollowingReasons = "Velrinex.StockPostingForRecordIsNotAllowedForTheFollowingReasons";
        /// <summary>
        /// Three blocked keys follow, one each for storage location, batch and serial number.
        /// </summary>
        public const string StorageLocationIsBlocked = "Velrinex.StorageLocationIsBlocked";
        public const string BatchIsBlocked = "Velrinex.BatchIsBlocked";
        public const string SerialNumberIsBlocked = "Velrinex.SerialNumberIsBlocked";
        public const string SpecialStockTypeSaleIsNotAllowed = "Velrinex.SpecialStockTypeSaleIsNotAllowed";
        /// <summary>
        /// Four mismatch keys pair storage with storage location, product with batch, product with
        /// serial number, and batch with serial number.
        /// </summary>
        public const string StorageAndStorageLocationStorageDoNotMatch = "Velrinex.StorageAndStorageLocationStorageDoNotMatch";
        public const string ProductAndBatchProductDoNotMatch = "Velrinex.ProductAndBatchProductDoNotMatch";
        public const string ProductAndSerialNumberProductDoNotMatch = "Velrinex.ProductAndSerialNumberProductDoNotMatch";
        public const string BatchAndSerialNumberBatchDoNotMatch = "Velrinex.BatchAndSerialNumberBatchDoNotMatch";
        /// <summary>
        /// Six storage-location keys, one per kind of movement: stock transfer from, stock transfer
        /// to, receipt of goods, delivery, picking and sale.
        /// </summary>
        public const string StorageLocationStockTransferFromIsNotAllowed = "Velrinex.StorageLocationStockTransferFromIsNotAllowed";
        public const string StorageLocationStockTransferToIsNotAllowed = "Velrinex.StorageLocationStockTransferToIsNotAllowed";
        public const string StorageLocationReceiptOfGoodsIsNotAllowed = "Velrinex.StorageLocationReceiptOfGoodsIsNotAllowed";
        public const string StorageLocationDeliveryIsNotAllowed = "Velrinex.StorageLocationDeliveryIsNotAllowed";
        public const string StorageLocationPickingIsNotAllowed = "Velrinex.StorageLocationPickingIsNotAllowed";
        public const string StorageLocationSaleIsNotAllowed = "Velrinex.StorageLocationSaleIsNotAllowed";
        /// <summary>
        /// Its value is the bare word Product. It matches only an entry stored under exactly that
        /// string, never one stored under Velrinex.Product.
        /// </summary>
        public const string Product = "Product";
        public const string CopyRecordNotAllowedObjectProtected = "Velrinex.CopyRecordNotAllowedObjectProtected";
        public const string StorageLocationIsMissingProperty = "Velrinex.StorageLocationIsMissingProperty";
        /// <summary>
        /// Four shipping-cost keys: a missing percent, a missing absolute amount, a rule with no
        /// product, and an invalid shipping-cost type.
        /// </summary>
        public const string ShippingCostPercentIsMissing = "Velrinex.ShippingCostPercentIsMissing";
        public const string ShippingCostAbsoluteIsMissing = "Velrinex.ShippingCostAbsoluteIsMissing";
        public const string ShippingCostRuleIsMissingProduct = "Velrinex.ShippingCostRuleIsMissingProduct";
        public const string InvalidShippingCostType = "Velrinex.InvalidShippingCostType";
        /// <summary>
        /// Two separate keys, one for a missing document GUID and one for a missing document object
        /// name.
        /// </summary>
        public const string DocumentGuidMissing = "Velrinex.DocumentGuidMissing";
        public const string DocumentObjectNameMissing = "Velrinex.DocumentObjectNameMissing";
        public const string DocumentPositionObjectCouldNotBeFound = "Velrinex.DocumentPositionObjectCouldNotBeFound";
        /// <summary>
        /// The four deletion keys cross position and document with two state conditions: added and
        /// open, or added alone. The AndOpen values are complete keys of their own, not a suffix
        /// appended at run time.
        /// </summary>
        public const string PositionCantBeDeletedHasToBeStateAddedAndOpen = "Velrinex.PositionCantBeDeletedHasToBeStateAddedAndOpen";
        public const string DocumentCantBeDeletedHasToBeStateAddedAndOpen = "Velrinex.DocumentCantBeDeletedHasToBeStateAddedAndOpen";
        public const string PositionCantBeDeletedHasToBeStateAdded = "Velrinex.PositionCantBeDeletedHasToBeStateAdded";
        public const string DocumentCantBeDeletedHasToBeStateAdded = "Velrinex.DocumentCantBeDeletedHasToBeStateAdded";
        public const string TooManySalesUnitsEntriesWithLoadCarrierTypeForProduct = "Velrinex.TooManySalesUnitsEntriesWithLoadCarrierTypeForProduct";
        public const string FromAndToLoadCarrierTypeAreTheSame = "Velrinex.FromAndToLoadCarrierTypeAreTheSame";
        public const string ObjectHasToBeInWorkflowState = "Velrinex.ObjectHasToBeInWorkflowState";
        public const string StockTransferTypeNeedsToSupportIsMove = "Velrinex.StockTransferTypeNeedsToSupportIsMove";
        public const string FromLoadCarrierHasToBeSet = "Velrinex.FromLoadCarrierHasToBeSet";
        public const string FromLoadCarrierLoadCarrierTypeHasToBeSet = "Velrinex.FromLoadCarrierLoadCarrierTypeHasToBeSet";
        public const string DefinedLoadCarrierTypeOfProductDoesNotHoldQuantity = "Velrinex.DefinedLoadCarrierTypeOfProductDoesNotHoldQuantity";
        /// <summary>
        /// The four workflow-method keys grow more specific in order: object only, object with
        /// states, object with a target state, and object with source states and a target state.
        /// </summary>
        public const string NoWorkflowStateMethodsForObjectDefined = "Velrinex.NoWorkflowStateMethodsForObjectDefined";
        public const string NoWorkflowStateMethodsForObjectAndStatesDefined = "Velrinex.NoWorkflowStateMethodsForObjectAndStatesDefined";
        public const string NoWorkflowStateMethodsForObjectAndToStateDefined = "Velrinex.NoWorkflowStateMethodsForObjectAndToStateDefined";
        public const string NoWorkflowStateMethodsForObjectFromStatesAndToStateDefined = "Velrinex.NoWorkflowStateMethodsForObjectFromStatesAndToStateDefined";
        /// <summary>
        /// Three workflow-state keys: changes no longer allowed, deletion not allowed, and a
        /// required digital signature. ShippingCostChangesAreNotAllowedAnymoreInWorkflowState near
        /// the top is a separate key with its own text.
        /// </summary>
        public const string ChangesAreNotAllowedAnymoreInWorkflowState = "Velrinex.ChangesAreNotAllowedAnymoreInWorkflowState";
        public const string RecordCannotBeDeletedInWorkflowState = "Velrinex.RecordCannotBeDeletedInWorkflowState";
        public const string WorkflowStateRequiresDigitalSignature = "Velrinex.WorkflowStateRequiresDigitalSignature";
        /// <summary>
        /// The values use the singular Country while the constant names say Countries; stored
        /// entries must use the value exactly as written here.
        /// </summary>
        public const string CountriesCanNotBeDeleted = "Velrinex.CountryCanNotBeDeleted";
        public const string CountriesCanNotBeCreated = "Velrinex.CountryCanNotBeCreated";
        /// <summary>
        /// Keys for copying basic data. The copy-type and basic-data keys here and the database
        /// object keys below are all separate entries.
        /// </summary>
        public const string CannotCopyClientSpecificFields = "Velrinex.CannotCopyClientSpecificFields";
        public const string MissingDefaultCopyTypeCannotCreateGroupBasicData = "Velrinex.MissingDefaultCopyTypeCannotCreateGroupBasicData";
        public const string BasicDataCouldNotBeFound = "Velrinex.BasicDataCouldNotBeFound";
        public const string GroupBasicDataCouldNotBeFound = "Velrinex.GroupBasicDataCouldNotBeFound";
        public const string CopyTypeCouldNotBeLoadedPleaseCheckConfig = "Velrinex.CopyTypeCouldNotBeLoadedPleaseCheckConfig";
        /// <summary>
        /// Five keys for source and target database object entries: too many sources, none found,
        /// too many active sources, too many active targets, and no active source found.
        /// </summary>
        public const string TooManySourceDatabaseObjectEntries = "Velrinex.TooManySourceDatabaseObjectEntries";
        public const string CannotFindSourceDatabaseObjectEntries = "Velrinex.CannotFindSourceDatabaseObjectEntries";
        public const string TooManyActiveSourceDatabaseObjectEntries = "Velrinex.TooManyActiveSourceDatabaseObjectEntries";
        public const string TooManyActiveTargetDatabaseObjectEntries = "Velrinex.TooManyActiveTargetDatabaseObjectEntries";
        public const string CannotFindActiveSourceDatabaseObjectEntries = "Velrinex.CannotFindActiveSourceDatabaseObjectEntries";
        /// <summary>
        /// Spelled with the digit 1 in both name and value, unlike the MoreThanOne keys elsewhere,
        /// so its stored entry must use the digit form.
        /// </summary>
        public const string MoreThan1CustomerForContactFound = "Velrinex.MoreThan1CustomerForContactFound";
        public const string DiscountCanNotBeHigherThanHundred = "Velrinex.DiscountCanNotBeHigherThanHundred";
        public const string StockRelevantCannotBeResetToActive = "Velrinex.StockRelevantCannotBeResetToActive";
        public const string InvalidResidueQuantityForPosition = "Velrinex.InvalidResidueQuantityForPosition";
        /// <summary>
        /// The four ErrorCreationStockTransfer keys cover four cases: partial delivery with too
        /// little stock, no stock for a position, no stock with a batch shelf-life check, and a
        /// document not yet approved.
        /// </summary>
        public const string ErrorCreationStockTransferPartialDeliveryAndNotEnoughStock = "Velrinex.ErrorCreationStockTransferPartialDeliveryAndNotEnoughStock";
        public const string ErrorCreationStockTransferCouldNotFindStockForPosition = "Velrinex.ErrorCreationStockTransferCouldNotFindStockForPosition";
        public const string ErrorCreationStockTransferCouldNotFindStockCheckBatchShelfLife = "Velrinex.ErrorCreationStockTransferCouldNotFindStockCheckBatchShelfLife";
        public const string ErrorCreationStockTransferDocumentHasToBeApproved = "Velrinex.ErrorCreationStockTransferDocumentHasToBeApproved";
        public const string WorkflowStateForItemIsWithinExcludedStates = "Velrinex.WorkflowStateForItemIsWithinExcludedStates";
        public const string FieldWithGuidCouldNotBeFound = "Velrinex.FieldWithGuidCouldNotBeFound";
        public const string PositionAlreadyInFinalPaymentInvoice = "Velrinex.PositionAlreadyInFinalPaymentInvoice";
        /// <summary>
        /// Batch, serial number and quantity each have their own cannot-be-changed key with the
        /// same ending, so a text for one does not cover the others.
        /// </summary>
        public const string BatchCannotBeChangedRecordComesFromStockTransferPosition = "Velrinex.BatchCannotBeChangedRecordComesFromStockTransferPosition";
        public const string SerialNumberCannotBeChangedRecordComesFromStockTransferPosition = "Velrinex.SerialNumberCannotBeChangedRecordComesFromStockTransferPosition";
        public const string QuantityCannotBeChangedRecordComesFromStockTransferPosition = "Velrinex.QuantityCannotBeChangedRecordComesFromStockTransferPosition";
        /// <summary>
        /// Two none-or-many pairs for GTIN lookups: one for sales units of a product, one for
        /// supplier products of a supplier.
        /// </summary>
        public const string NoSalesUnitForProductWithGtinFound = "Velrinex.NoSalesUnitForProductWithGtinFound";
        public const string MoreThanOneSalesUnitForProductWithGtinFound = "Velrinex.MoreThanOneSalesUnitForProductWithGtinFound";
        public const string NoSupplierProductWithGtinForSupplierFound = "Velrinex.NoSupplierProductWithGtinForSupplierFound";
        public const string MoreThanOneSupplierProductWithGtinForSupplierFound = "Velrinex.MoreThanOneSupplierProductWithGtinForSupplierFound";
        /// <summary>
        /// One of three time-recording keys, along with the next one and
        /// FutureTimeRecordingsNotAllowed further down. They are not grouped together, so finding
        /// them all means searching on the TimeRecording part of the name.
        /// </summary>
        public const string TimeRecordingChangesOnlyPossibleHours = "Velrinex.TimeRecordingChangesOnlyPossibleHours";
        /// <summary>
        /// This value lacks the "Velrinex." prefix, so a translation stored under a prefixed key
        /// will not be found.
        /// </summary>
        public const string TimeRecordingRecoveryHoursTooShort = "TimeRecordingRecoveryHoursTooShort";
        public const string StockTransferDoesNotSupportPacking = "Velrinex.StockTransferDoesNotSupportPacking";
        public const string StockTransferDoesNotSupportReclassification = "Velrinex.StockTransferDoesNotSupportRelcassification";
        /// <summary>
        /// Two reservation keys: a storage needed for positions, and a disposition group set with
        /// no storage location groups. PositionsForDisbandingReservationCouldNotBeFound follows as
        /// a third.
        /// </summary>
        public const string StorageIsNeededForReservationPleaseCheckPositions = "Velrinex.StorageIsNeededForReservationPleaseCheckPositions";
        public const string ReservationRequirementDispositionGroupSetWithNoStorageLocationGroups = "Velrinex.ReservationRequirementDispositionGroupSetWithNoStorageLocationGroups";
        public const string PositionsForDisbandingReservationCouldNotBeFound = "Velrinex.PositionsForDisbandingReservationCouldNotBeFound";
        public const string CurrentUserHasNoPermissionToAccomplishTheOperation = "Velrinex.CurrentUserHasNoPermissionToAccomplishTheOperation";
        public const string FutureTimeRecordingsNotAllowed = "Velrinex.FutureTimeRecordingsNotAllowed";
        public const string LoadCarrierSetToInActiveNotAllowedBecauseStockNotZero = "Velrinex.LoadCarrierSetToInActiveNotAllowedBecauseStockNotZero";
        /// <summary>
        /// A none-or-many pair for finding a set component's parent.
        /// </summary>
        public const string CouldNotFindSetComponentParent = "Velrinex.CouldNotFindSetComponentParent";
        public const string FoundTooManySetComponentParents = "Velrinex.FoundTooManySetComponentParents";
        public const string OrderPositionCouldNotBeFound = "Velrinex.OrderPositionCouldNotBeFound";
        public const string CouldNotFindStockTransferPosForCreatingDeliveryNote = "Velrinex.CouldNotFindStockTransferPosForCreatingDeliveryNote";
        public const string RecordCanNotBeDeletedFromCurrentObject = "Velrinex.RecordCanNotBeDeletedFromCurrentObject";
        public const string PostalCodeFormatCheckFailed = "Velrinex.PostalCodeFormatCheckFailed";
        public const string DataSetActiveRowMustBeSet = "Velrinex.DataSetActiveRowMustBeSet";
        public const string ProductCannotBeChangedAfterTheRecordIsBooked = "Velrinex.ProductCannotBeChangedAfterTheRecordIsBooked";
        /// <summary>
        /// Two document-transfer discount keys: one for mixing Discount with DiscountAbsolute, one
        /// for discounts that do not match.
        /// </summary>
        public const string DiscountAndDiscountAbsoluteCannotBeMixedForDocumentTransfer = "Velrinex.DiscountAndDiscountAbsoluteCannotBeMixedForDocumentTransfer";
        public const string DiscountsHaveToMatchForDocumentTransfer = "Velrinex.DiscountsHaveToMatchForDocumentTransfer";
        public const string GlobalVariableIsEmpty = "Velrinex.GlobalVariableIsEmpty";
        public const string DeliveryNotePosOrStockTransferPosHasToBeFilled = "Velrinex.DeliveryNotePosOrStockTransferPosHasToBeFilled";
        public const string NoContactFoundForGlnNumber = "Velrinex.NoContactFoundForGlnNumber";
        public const string InformerAccountSettingMissing = "Velrinex.InformerAccountSettingMissing";
        public const string FieldRegularExpressionDoesNotMatch = "Velrinex.FieldRegularExpressionDoesNotMatch";
        public const string DispatchPropertiesForPositionsAreMissingFromDispatchMode = "Velrinex.DispatchPropertiesForPositionsAreMissingFromDispatchMode";
        public const string StockValuationTypeIsNotAllowedForNonStockManagedProduct = "Velrinex.StockValuationTypeIsNotAllowedForNonStockManagedProduct";
        public const string ObjectInstanceNotFound = "Velrinex.ObjectInstanceNotFound";
        /// <summary>
        /// Batch and serial number each have their own must-be-selected key.
        /// </summary>
        public const string BatchMustBeSelected = "Velrinex.BatchMustBeSelected";
        public const string SerialNumberMustBeSelected = "Velrinex.SerialNumberMustBeSelected";
        /// <summary>
        /// Four production keys: a production order that already exists, a sub-order that cannot be
        /// created, a production start to select, and a parts list that cannot be found.
        /// </summary>
        public const string ProductionOrderAlreadyExists = "Velrinex.ProductionOrderAlreadyExists";
        public const string SubProductionOrderCanNotBeCreated = "Velrinex.SubProductionOrderCanNotBeCreated";
        public const string SelectProductionStart = "Velrinex.SelectProductionStart";
        public const string ProductPartListCanNotBeFound = "Velrinex.ProductPartListCanNotBeFound";
        /// <summary>
        /// These two share the RepeatEvery stem of the interval-size keys at the top of the class,
        /// but they are separate entries with their own texts.
        /// </summary>
        public const string RepeatEveryIntervalHours = "Velrinex.RepeatEveryIntervalHours";
        public const string RepeatEveryIntervalMinutes = "Velrinex.RepeatEveryIntervalMinutes";
        /// <summary>
        /// Three inconsistency keys, for document amounts, position amounts and position real
        /// amounts.
        /// </summary>
        public const string DocumentAmountsAreInconsistent = "Velrinex.DocumentAmountsAreInconsistent";
        public const string DocumentPositionAmountsAreInconsistent = "Velrinex.DocumentPositionAmountsAreInconsistent";
        public const string DocumentPositionRealAmountsAreInconsistent = "Velrinex.DocumentPositionRealAmountsAreInconsistent";
        public const string GtinHasAlreadyBeenUsed = "Velrinex.GtinHasAlreadyBeenUsed";
        /// <summary>
        /// The two charge-order keys differ by OrAlreadyInvoiced. The shorter value is a distinct
        /// entry, not a cut-down lookup of the longer one.
        /// </summary>
        public const string ChargeOrderNoDeliveryNotesFoundOrAlreadyInvoicedForOrder = "Velrinex.ChargeOrderNoDeliveryNotesFoundOrAlreadyInvoicedForOrder";
        public const string ChargeOrderNoDeliveryNotesFoundForOrder = "Velrinex.ChargeOrderNoDeliveryNotesFoundForOrder";
        /// <summary>
        /// Two fully-transferred keys: one for a whole document, one for a document with no
        /// positions left or already fully transferred.
        /// </summary>
        public const string DocumentAlreadyFullyTransferred = "Velrinex.DocumentAlreadyFullyTransferred";
        public const string NoPositionsForDocumentOrAlreadyFullyTransferred = "Velrinex.NoPositionsForDocumentOrAlreadyFullyTransferred";
        public const string NoAuthorizationToCreateRecordInObject = "Velrinex.NoAuthorizationToCreateRecordInObject";
        /// <summary>
        /// A pair refusing changes to storage settings, once for a product with stock and once for
        /// a product in an inventory.
        /// </summary>
        public const string ChangeOfStorageSettingsNotAllowedProductHasStock = "Velrinex.ChangeOfStorageSettingsNotAllowedProductHasStock";
        public const string ChangeOfStorageSettingsNotAllowedProductInInventory = "Velrinex.ChangeOfStorageSettingsNotAllowedProductInInventory";
        /// <summary>
        /// A pair for position creation with no document or no product.
        /// </summary>
        public const string DocumentMissingAtPositionCreation = "Velrinex.DocumentMissingAtPositionCreation";
        public const string ProductMissingAtPositionCreation = "Velrinex.ProductMissingAtPositionCreation";
        public const string OrderWithGuidCouldNotBeFound = "Velrinex.OrderWithGuidCouldNotBeFound";
        public const string NoDeliveryNotesForOutgoingGoodsObject = "Velrinex.NoDeliveryNotesForOutgoingGoodsObject";
        /// <summary>
        /// The last key in the class. New keys added after it keep the Velrinex. plus constant-name
        /// form described at the top so their values match stored entries.
        /// </summary>
        public const string SourceDocumentCouldNotBeFound = "Velrinex.SourceDocumentCouldNotBeFound";
    }
}
