/*
 * Holds a fixed set of action identifiers as string constants, so every place that raises or
 * dispatches an action can share one spelling instead of repeating literals. The class has no
 * state or methods. Each value is read at compile time by whatever references it. C# copies const
 * values into each referencing assembly, so a changed value takes effect elsewhere only after
 * those assemblies are rebuilt.
 */
namespace Velrinex.Types
{
    /// <summary>
    /// Being static and made only of const fields, the class cannot be instantiated, and its
    /// members work in switch case labels and attribute arguments, which accept constants but not
    /// readonly fields. Every value except ResetSelectedStatistics equals its field name, so
    /// nameof(CreateInvoice) and CreateInvoice both give the text "CreateInvoice".
    /// </summary>
    public static class cActionNames
	{
        /// <summary>
        /// The cascading and plain cancel entries are separate values. Matching with == is ordinal
        /// and case-sensitive, so "CascadingCancelProductionOrder" never equals
        /// "CancelProductionOrder", even though one contains the other. A Contains or EndsWith test
        /// on the text would match both.
        /// </summary>
        public const string CascadingCancelProductionOrder = "CascadingCancelProductionOrder";
        public const string CancelProductionOrder = "CancelProductionOrder";
        public const string FindRequirementSources = "FindRequirementSources";
        public const string CreateSourcingDocuments = "CreateSourcingDocuments";
        public const string CreateStockTransfer = "CreateStockTransfer";
        public const string CreatePositionsFromSelectedStockPostingDimensions = "CreatePositionsFromSelectedStockPostingDimensions";
        public const string AddToInventory = "AddToInventory";
        public const string RecalculateStock = "RecalculateStock";
        public const string CloseInventory = "CloseInventory";
        public const string CloseInventoryRecording = "CloseInventoryRecording";
        public const string CloseCashAccount = "CloseCashAccount";
        public const string AddNewsletterPersons = "AddNewsletterPersons";
        public const string PostToRZL = "PostToRZL";
        public const string PostToBMD = "PostToBMD";
        public const string PostToEUFIBU = "PostToEUFIBU";
        /// <summary>
        /// Cancel is the shortest and most general value here, and it also appears inside
        /// CancelProductionOrder, CancelEditing, ForceCancelEditing and CreateCancellationInvoice.
        /// Lookups must compare whole strings for it to stay distinct.
        /// </summary>
        public const string Cancel = "Cancel";
        public const string RefreshExchangeRate = "RefreshExchangeRate";
        public const string AccountBusinessProcess = "AccountBusinessProcess";
        public const string CreateCreditNote = "CreateCreditNote";
        public const string CreateDeliveryDocument = "CreateDeliveryDocument";
        public const string CreateOrder = "CreateOrder";
        public const string CreateDeliveryNote = "CreateDeliveryNote";
        public const string CreateReturnDeliveryNote = "CreateReturnDeliveryNote";
        public const string CreateInvoice = "CreateInvoice";
        public const string CreatePOSInvoice = "CreatePOSInvoice";
        public const string ChargeOrder = "ChargeOrder";
        public const string CreateFinalInvoiceAdvancePaymentPlan = "CreateFinalInvoiceAdvancePaymentPlan";
        public const string CreateFinalInvoicePartialInvoice = "CreateFinalInvoicePartialInvoice";
        public const string CreatePartialInvoice = "CreatePartialInvoice";
        public const string CreateCancellationInvoice = "CreateCancellationInvoice";
        public const string CreatePositionsFromPartialInvoices = "CreatePositionsFromPartialInvoices";
        public const string CreateInvoiceFromAdvancePaymentPlan = "CreateInvoiceFromAdvancePaymentPlan";
        public const string CreateFinalInvoiceFromDeliveryNotes = "CreateFinalInvoiceFromDeliveryNotes";
        public const string CreateFrameContractPurchaseOrder = "CreateFrameContractPurchaseOrder";
        public const string CreateFrameContractOrder = "CreateFrameContractOrder";
        public const string CreatePurchaseOffer = "CreatePurchaseOffer";
        public const string CreatePurchaseOrder = "CreatePurchaseOrder";
        public const string CreateReceiptOfGoods = "CreateReceiptOfGoods";
        public const string CreatePurchaseInvoice = "CreatePurchaseInvoice";
        public const string CreatePurchaseCreditNote = "CreatePurchaseCreditNote";
        public const string CreatePurchaseReturnDeliveryNote = "CreatePurchaseReturnDeliveryNote";
        public const string SetRead = "SetRead";
        public const string SetUnRead = "SetUnRead";
        public const string Relate = "Relate";
        public const string CheckOut = "CheckOut";
        public const string CheckIn = "CheckIn";
        public const string CancelEditing = "CancelEditing";
        /// <summary>
        /// CheckInOverrideCurrentVersion begins with the text of CheckIn, so a
        /// StartsWith("CheckIn") test would match both, while an equality test does not.
        /// </summary>
        public const string CheckInOverrideCurrentVersion = "CheckInOverrideCurrentVersion";
        public const string SetAccounted = "SetAccounted";
        public const string SetNotAccounted = "SetNotAccounted";
        public const string SetFinished = "SetFinished";
        public const string SetTransferStateFinished = "SetTransferStateFinished";
        public const string CalculateTransferStateNew = "CalculateTransferStateNew";
        public const string CreateTransportOrder = "CreateTransportOrder";
        public const string CreateRequirement = "CreateRequirement";
        public const string StartAccounting = "StartAccounting";
        public const string GetCurrencyExchangeRates = "GetCurrencyExchangeRates";
        public const string RecalculateHeaderState = "RecalculateHeaderState";
        public const string ForceCancelEditing = "ForceCancelEditing";
        public const string CreateProductionOrder = "CreateProductionOrder";
        public const string BookGoodsIssue = "BookGoodsIssue";
        public const string CreatePickStockTransfer = "CreatePickStockTransfer";
        public const string CreateDunningRun = "CreateDunningRun";
        public const string UpdateRecordVisibilityLevels = "UpdateRecordVisibilityLevels";
        public const string LogRecordVisibilityLevels = "LogRecordVisibilityLevels";
        public const string ExportDesigns = "ExportDesigns";
        public const string ImportDesigns = "ImportDesigns";
        /// <summary>
        /// The value is "ResetStatistics", not the field name. Here nameof(ResetSelectedStatistics)
        /// gives "ResetSelectedStatistics" while the constant gives "ResetStatistics". Anything
        /// that matches on the value must use the shorter text, and renaming the field leaves the
        /// value unchanged.
        /// </summary>
        public const string ResetSelectedStatistics = "ResetStatistics";
        /// <summary>
        /// ResetAllStatistics has a value different from ResetSelectedStatistics, so the two remain
        /// distinguishable when compared as whole strings.
        /// </summary>
        public const string ResetAllStatistics = "ResetAllStatistics";
        public const string AnswerToComment = "AnswerToComment";
        public const string CopyPropertiesFromStorageLocationGroup = "CopyPropertiesFromStorageLocationGroup";
        public const string CreatePlanningProposal = "CreatePlanningProposal";
        public const string CreateOrderProposal = "CreateOrderProposal";
        public const string CreatePurchaseOrders = "CreatePurchaseOrders";
        public const string CreateRequirementFromStorageSettings = "CreateRequirementFromStorageSettings";
        public const string CreateDunningRunCustomers = "CreateDunningRunCustomers";
        public const string CopyNetWeight = "CopyNetWeight";
        public const string MigrateCustomerShippingAddresses = "MigrateCustomerShippingAddresses";
        public const string SetGeoData = "SetGeoData";
        public const string UpdateCostPriceToDateTime = "UpdateCostPriceToDateTime";
        public const string CreateSupplier = "CreateSupplier";
        public const string CopyToClipboard = "CopyToClipboard";
        public const string PasteFromClipboard = "PasteFromClipboard";
        public const string AddToOutgoingGoodsObject = "AddToOutgoingGoodsObject";
        public const string CalculateEmployeeDaySchedule = "CalculateEmployeeDaySchedule";
        public const string CalculateEmployeeTimeRecordings = "CalculateEmployeeTimeRecordings";
        public const string AddToSubProductionOrder = "AddToSubProductionOrder";
        public const string CleanUpAbandonedDocuments = "CleanUpAbandonedDocuments";
        public const string CommitOpenSessionTransaction = "CommitOpenSessionTransaction";
        public const string RecalculateReservedQuantity = "RecalculateReservedQuantity";
        public const string DisbandReservation = "DisbandReservation";
        public const string AddToReportList = "AddToReportList";
        public const string DeleteSelectedClient = "DeleteSelectedClient";
        public const string CheckNextSchedule = "CheckNextSchedule";
        public const string CreateClaimDocuments = "CreateClaimDocuments";
        public const string ReIndexTables = "ReIndexTables";
        public const string UnlockEditRecordsForUser = "UnlockEditRecordsForUser";
        public const string InvoiceDeliveryNote = "InvoiceDeliveryNote";
        /// <summary>
        /// A new action added to this list needs a value that differs from every existing one. Each
        /// field carries nothing but its string, so two fields with equal values cannot be told
        /// apart at run time.
        /// </summary>
        public const string InvoiceOutgoingGoodsObject = "InvoiceOutgoingGoodsObject";
		}
}
