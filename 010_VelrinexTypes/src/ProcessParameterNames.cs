/*
 * Supplies the names under which values are passed as process parameters, so that callers and
 * callees agree on one spelling. Most members are compile-time constants. The last four are
 * ordinary static fields whose values can change at run time and are shared by all code in the
 * application domain.
 */
namespace Velrinex.Types
{
    public static class ProcessParameterNames
    {
        public const string CreateNewDocument = "CreateNewDocument";
        public const string OrderPositions = "OrderPositions";
        public const string SelectedGuids = "SelectedGuids";
        public const string SelectedGuid = "SelectedGuid";
        /// <summary>
        /// The values are upper-case GUIDS and GUID, unlike the mixed-case constant names, and they
        /// differ from SelectedGuid, SelectedGuids and RecordGuid. Any case-sensitive comparison
        /// needs this exact case.
        /// </summary>
        public const string Guids = "GUIDS";
        public const string Guid = "GUID";
        public const string LoadCarrierGuid = "LoadCarrierGuid";
        public const string LoadCarrierGuids = "LoadCarrierGuids";
        public const string DatabaseObjectName = "DatabaseObjectName";
        public const string ShouldKeepTogether = "ShouldKeepTogether";
        public const string DoResetResidueQuantity = "DoResetResidueQuantity";
        public const string SetResidueQuantities = "SetResidueQuantities";
        public const string GroupByIncoterm = "GroupByIncoterm";
        public const string GroupByDispatchMode = "GroupByDispatchMode";
        public const string GroupByCustomer = "GroupByCustomer";
        public const string GroupByCustomIdentifier = "GroupByCustomIdentifier";
        public const string CustomGroupingIdentifier = "CustomGroupingIdentifier";
        public const string ForbiddenWorkflowStateNames = "ForbiddenWorkflowStateNames";
        public const string DocumentInfo = "DocumentInfo";
        public const string RecordGuid = "RecordGuid";
        public const string DateTime = "DateTime";
        public const string TransferSettingsOrderToDeliveryNote = "TransferSettingsOrderToDeliveryNote";
        public const string SourceDocumentGuid = "SourceDocumentGuid";
        public const string SourceDocumentObjectName = "SourceDocumentObjectName";
        public const string TargetDocumentName = "TargetDocumentName";
        public const string TargetLinkFieldName = "TargetLinkFieldName";
        public const string TargetIdentifier = "TargetIdentifier";
        public const string TargetAdditionalFields = "TargetAdditionalFields";
        /// <summary>
        /// Unlike the constants above, these four fields have no initializer, so each holds null
        /// until some code assigns it. An assignment is seen by every reader in the same
        /// application domain, not just by one call.
        /// </summary>
        public static string ChildIdentifierFieldName;
        public static string ChildIdentifierValue;
        public static string ParentIdentifierFieldName;
        public static string ParentIdentifierValue;
    }
}
