using Newtonsoft.Json;

namespace Velrinex.Types;

/// <summary>
///     Attribut-Namen als Konstanten usw.
/// </summary>
public static class AttributeNames
{
    #region Object

    /// <summary>
    ///     IgnoreShippingCostCalculationWorkflowState
    /// </summary>
    public const string IgnoreShippingCostCalculationWorkflowState =
        nameof(IgnoreShippingCostCalculationWorkflowState);

    #endregion

    #region Special Parameter

    /// <summary>
    ///     FromRoundingRules
    /// </summary>
    public const string FromRoundingRules = nameof(FromRoundingRules);

    /// <summary>
    ///     DoNotSetCustomerTemplate
    /// </summary>
    public const string DoNotSetCustomerTemplate = nameof(DoNotSetCustomerTemplate);

    /// <summary>
    ///     SkipBatchAndSerialNumberCheck
    /// </summary>
    public const string SkipBatchAndSerialNumberCheck = nameof(SkipBatchAndSerialNumberCheck);

    /// <summary>
    ///     FromSetUniqueValue
    /// </summary>
    public const string FromSetUniqueValue = nameof(FromSetUniqueValue);

    /// <summary>
    ///     DoUpdateDocumentsStock
    /// </summary>
    public const string DoUpdateDocumentsStock = nameof(DoUpdateDocumentsStock);


    /// <summary>
    ///     NoAlarmStock
    /// </summary>
    public const string NoAlarmStock = nameof(NoAlarmStock);

    /// <summary>
    ///     ShowAllProducts
    /// </summary>
    public const string ShowAllProducts = nameof(ShowAllProducts);

    /// <summary>
    ///     ShowOnlyMainSupplier
    /// </summary>
    public const string ShowOnlyMainSupplier = nameof(ShowOnlyMainSupplier);

    /// <summary>
    ///     DoPostInventory
    /// </summary>
    public const string DoPostInventory = nameof(DoPostInventory);

    /// <summary>
    ///     NoCalculateCostPrice
    /// </summary>
    public const string NoCalculateCostPrice = nameof(NoCalculateCostPrice);

    /// <summary>
    ///     CheckInDocument
    /// </summary>
    public const string CheckInDocument = nameof(CheckInDocument);

    /// <summary>
    ///     CheckInComment
    /// </summary>
    public const string CheckInComment = nameof(CheckInComment);

    /// <summary>
    ///     FromSetGroupSum
    /// </summary>
    public const string FromSetGroupSum = nameof(FromSetGroupSum);

    /// <summary>
    ///     FromUpdateParentPosition
    /// </summary>
    public const string FromUpdateParentPosition = nameof(FromUpdateParentPosition);

    /// <summary>
    ///     FromCreateDunningRun
    /// </summary>
    public const string FromCreateDunningRun = nameof(FromCreateDunningRun);

    /// <summary>
    ///     FromDeleteParentPosition
    /// </summary>
    public const string FromDeleteParentPosition = nameof(FromDeleteParentPosition);

    /// <summary>
    ///     CancelDocument
    /// </summary>
    public const string CancelDocument = nameof(CancelDocument);

    /// <summary>
    ///     FromUpdateStockMovementExists
    /// </summary>
    public const string FromUpdateStockMovementExists = nameof(FromUpdateStockMovementExists);

    /// <summary>
    ///     EventsForWorkflowStates
    /// </summary>
    public const string EventsForWorkflowStates = nameof(EventsForWorkflowStates);

    /// <summary>
    ///     FromSetSalesUnitData
    /// </summary>
    public const string FromSetSalesUnitData = nameof(FromSetSalesUnitData);

    /// <summary>
    ///     InTransferPositionFromClient
    /// </summary>
    public const string InTransferPositionFromClient = nameof(InTransferPositionFromClient);

    /// <summary>
    ///     CalculateTimeRecording
    /// </summary>
    public const string CalculateTimeRecording = nameof(CalculateTimeRecording);

    /// <summary>
    ///     FromShippingCostCalculation
    /// </summary>
    public const string FromShippingCostCalculation = nameof(FromShippingCostCalculation);

    /// <summary>
    ///     FromDeleteShippingCostProduct
    /// </summary>
    public const string FromDeleteShippingCostProduct = nameof(FromDeleteShippingCostProduct);

    /// <summary>
    ///     DoUpdateDiscount
    /// </summary>
    public const string DoUpdateDiscount = nameof(DoUpdateDiscount);

    /// <summary>
    ///     UpdateDiscount
    /// </summary>
    public const string UpdateDiscount = nameof(UpdateDiscount);

    /// <summary>
    ///     DoEventAfterCreateNewDocument
    /// </summary>
    public const string DoEventAfterCreateNewDocument = nameof(DoEventAfterCreateNewDocument);

    /// <summary>
    ///     DoUpdatePayment
    /// </summary>
    public const string DoUpdatePayment = nameof(DoUpdatePayment);

    /// <summary>
    ///     FromSetAccounted
    /// </summary>
    public const string FromSetAccounted = nameof(FromSetAccounted);

    /// <summary>
    ///     CreateParentWorkflowState
    /// </summary>
    public const string CreateParentWorkflowState = nameof(CreateParentWorkflowState);

    /// <summary>
    ///     DeletePropertyValueFromClassification
    /// </summary>
    public const string DeletePropertyValueFromClassification = nameof(DeletePropertyValueFromClassification);

    /// <summary>
    ///     ForceDelete
    /// </summary>
    public const string ForceDelete = nameof(ForceDelete);

    /// <summary>
    ///     IgnoreWorkflowStateConstraints
    /// </summary>
    public const string IgnoreWorkflowStateConstraints = nameof(IgnoreWorkflowStateConstraints);

    /// <summary>
    ///     NoUpdateDeductionAdvancePaymentInvoices
    /// </summary>
    public const string NoUpdateDeductionAdvancePaymentInvoices = nameof(NoUpdateDeductionAdvancePaymentInvoices);

    /// <summary>
    ///     FromSystemCreate
    /// </summary>
    public const string FromSystemCreate = nameof(FromSystemCreate);

    /// <summary>
    ///     FromUpdateTimeModel
    /// </summary>
    public const string FromUpdateTimeModel = nameof(FromUpdateTimeModel);

    /// <summary>
    ///     FromTimeUpdate
    /// </summary>
    public const string FromTimeUpdate = nameof(FromTimeUpdate);

    /// <summary>
    ///     FromObjectName
    /// </summary>
    public const string FromObjectName = nameof(FromObjectName);

    /// <summary>
    ///     FromDocumentPosToStockTransferPos
    /// </summary>
    public const string FromDocumentPosToStockTransferPos = nameof(FromDocumentPosToStockTransferPos);

    /// <summary>
    ///     FromCreateDocumentViaStockTransfer
    /// </summary>
    public const string FromCreateDocumentViaStockTransfer = nameof(FromCreateDocumentViaStockTransfer);

    /// <summary>
    ///     NoGtinDetermination
    /// </summary>
    public const string NoGtinDetermination = nameof(NoGtinDetermination);

    /// <summary>
    ///     IsChargeOrder
    /// </summary>
    public const string IsChargeOrder = nameof(IsChargeOrder);

    /// <summary>
    ///     FromCostComponentAllocationCalculation
    /// </summary>
    public const string FromCostComponentAllocationCalculation = nameof(FromCostComponentAllocationCalculation);

    /// <summary>
    ///     SkipOrderPositionDisposedQuantityRecalculation
    /// </summary>
    public const string SkipOrderPositionDisposedQuantityRecalculation =
        nameof(SkipOrderPositionDisposedQuantityRecalculation);

    /// <summary>
    ///     FromCancelTargetDocument...
    /// </summary>
    public const string FromCancelTargetDocumentResetStockTransferTransferTo =
        nameof(FromCancelTargetDocumentResetStockTransferTransferTo);

    /// <summary>
    ///     NoGlnDetermination
    /// </summary>
    public const string NoGlnDetermination = nameof(NoGlnDetermination);

    /// <summary>
    ///     OverrideStockMovementAllowedSettings
    /// </summary>
    public const string OverrideStockMovementAllowedSettings = nameof(OverrideStockMovementAllowedSettings);

    /// <summary>
    ///     FromSetWorkflowStateInParent
    /// </summary>
    public const string FromSetWorkflowStateInParent = nameof(FromSetWorkflowStateInParent);

    /// <summary>
    ///     NoSetInventoryData
    /// </summary>
    public const string NoSetInventoryData = nameof(NoSetInventoryData);

    /// <summary>
    ///     DoResetResidueQuantity
    /// </summary>
    public const string DoResetResidueQuantity = nameof(DoResetResidueQuantity);

    /// <summary>
    ///     CreatedFromReclamation
    /// </summary>
    public const string CreatedFromReclamation = nameof(CreatedFromReclamation);

    /// <summary>
    ///     NoCalculateRealAmountFields
    /// </summary>
    public const string NoCalculateRealAmountFields = nameof(NoCalculateRealAmountFields);

    /// <summary>
    ///     NoSumFromDocumentDiscount
    /// </summary>
    public const string NoSumFromDocumentDiscount = nameof(NoSumFromDocumentDiscount);

    #endregion
}
