/*
 * Collects shared contracts and string constants. INamedElement and IClientSettings expose a
 * settable name and UI language, and three static classes hold GUID strings and names for server
 * processes and languages. Every value is const, so the compiler copies it into each assembly that
 * uses it, plugins included. Changing a value therefore needs those assemblies rebuilt.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.Utils.Types
{
    public interface INamedElement
    {
        string Name { get; set; }
    }

    /// <summary>
    /// UILanguage is typed as Language, not as one of the language GUID strings declared below.
    /// </summary>
    public interface IClientSettings
    {
        Language UILanguage { get; set; }
    }

    /// <summary>
    /// Each GUID here has a same-named entry in CProcessNames, but CProcessNames also holds names
    /// with no GUID here, such as Dispose, CreateDocument and SetClassification.
    /// </summary>
    public static class CProcessGUIDS
    {
        public const string GetCpKeyColumnRight = "8944f933-3b77-4e85-92db-4b01ab6536ac";
        /// <summary>
        /// This GUID and the PurchaseRequisition GUIDs below differ only in their last hex digit,
        /// so a one-character slip selects another listed process.
        /// </summary>
        public const string GetCpKeyColumnValues = "8dbdee19-650b-4577-9509-1780abe5dc56";
        public const string PurchaseRequisitionCreatePurchaseOrder = "8dbdee19-650b-4577-9509-1780abe5dc57";
        public const string PurchaseRequisitionCreateRequirementRecord = "8dbdee19-650b-4577-9509-1780abe5dc53";
        public const string PurchaseRequisitionSetForPurchaseOrder = "8dbdee19-650b-4577-9509-1780abe5dc54";
        public const string PurchaseRequisitionSetSupplier = "8dbdee19-650b-4577-9509-1780abe5dc58";
        public const string PurchaseRequisitionSetToDelete = "8dbdee19-650b-4577-9509-1780abe5dc52";
        public const string TransportOrderPositionSplit = "243ea178-fc83-4978-b91a-11b6d39f4d83";
        public const string CreateDeliveryNote = "86aad7b4-40ce-42a4-81ad-eb080f52237a";
        public const string TransportOrderCreate = "a96c5f51-56f8-42ba-9428-0accd71642ec";
    }

    /// <summary>Sprachen</summary>
    [UsedByPlugins]
    public static class CDefaultLanguageGUIDS
    {
        /// <summary>
        /// Only some language constants carry UsedByPlugins: EnglishGreatBritain and every entry
        /// from Russian onward do not.
        /// </summary>
        [UsedByPlugins]
        public const string DutchNetherlands = "712693e3-d4ac-4f27-8376-b2199df3afb5";

        public const string EnglishGreatBritain = "0617ce2c-ac0e-4aa8-bab1-f8d8586f362d";

        [UsedByPlugins]
        public const string EnglishUSA = "f20967ed-f47f-48b9-beff-078d40c041e4";

        [UsedByPlugins]
        public const string FrenchFrance = "f66199d6-2f94-4445-9ac6-bed7256e8fde";

        [UsedByPlugins]
        public const string GermanAustria = "52bdb87c-7c2d-40d4-882f-5bd084b37e19";

        [UsedByPlugins]
        public const string GermanGermany = "6fb35788-c1cd-4d9a-b4d7-a0190fdf1191";

        [UsedByPlugins]
        public const string HungarianHungary = "e89d2d95-676c-4f12-b4db-01d5217da9bb";

        /// <summary>
        /// Unlike the entries above, these name a language without a country or region.
        /// </summary>
        public const string Russian = "bbfcb45d-ecc0-4574-ab2f-6b46a53e6b53";
        public const string Polish = "84aa6b1a-22e5-4652-a034-098ce6fae191";
        public const string Czech = "ee562796-7413-4b3d-a25f-16b9e433c9d9";
        public const string Slovak = "36238ddb-5f59-45aa-9572-ab2989f040f9";
        public const string Spanish = "84105403-5708-421c-aa72-3c1dde9642b9";
        public const string Klingon = "aa148e8c-b3f6-4bb3-b297-a73e647d372c";
    }

    /// <summary>
    /// Each value equals its constant's own identifier, so renaming a member leaves its string
    /// unchanged unless the value is edited too.
    /// </summary>
    public static class CProcessNames
    {
        public const string CreateDeliveryNote = "CreateDeliveryNote";
        public const string CreateDocument = "CreateDocument";
        public const string Dispose = "Dispose";
        public const string GetCpKeyColumnRight = "GetCpKeyColumnRight";
        public const string GetCpKeyColumnValues = "GetCpKeyColumnValues";
        public const string ProcessRequirement = "ProcessRequirement";
        public const string PurchaseRequisitionCreatePurchaseOrder = "PurchaseRequisitionCreatePurchaseOrder";
        public const string PurchaseRequisitionCreateRequirementRecord = "PurchaseRequisitionCreateRequirementRecord";
        public const string PurchaseRequisitionSetForPurchaseOrder = "PurchaseRequisitionSetForPurchaseOrder";
        public const string PurchaseRequisitionSetSupplier = "PurchaseRequisitionSetSupplier";
        public const string PurchaseRequisitionSetToDelete = "PurchaseRequisitionSetToDelete";
        public const string SetClassification = "SetClassification";
        public const string SetPropertyValues = "SetPropertyValues";
        public const string TransportOrderCreate = "TransportOrderCreate";
        public const string TransportOrderPositionSplit = "TransportOrderPositionSplit";
    }
}
