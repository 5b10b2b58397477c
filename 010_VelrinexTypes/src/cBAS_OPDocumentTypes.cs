/*
 * Holds a fixed catalogue of sales and purchase document kinds. String constants give each kind an
 * identifier to compare against in code, and a static constructor fills one shared list of
 * cBAS_OPDocumentType objects that Items exposes. The list is built once, on first access to
 * Items, and every caller then works on that same instance.
 */
using System.Collections.Generic;
namespace Velrinex.Types
{
    public abstract class cBAS_OPDocumentTypes
    {
        /// <summary>
        /// This field is not readonly, so code inside the class could still swap the list; Items
        /// hands out whichever list the field currently references.
        /// </summary>
        private static List<cBAS_OPDocumentType> FList;
        /// <summary>
        /// Constants are compile-time values copied into calling code, so reading one does not run
        /// the static constructor or build the list.
        /// </summary>
        public const string PurchaseOffer = "06f46499-a0e3-49ce-982f-965ae0897234";
        public const string Offer = "4aba93a0-a1ec-46e5-8fe8-dca6c18f5f46";
        public const string Order = "25af55d2-11b3-4d1a-b02e-5f7e9a5afaed";
        public const string FrameContractOrder = "e2e7a0b1-115a-4f75-954e-002826ada104";
        public const string DeliveryNote = "7fd48699-4a55-4240-b663-4864d9b4c166";
        public const string ReturnDeliveryNote = "320211f9-223f-4ba9-8fcf-7cbc94b1c2da";
        public const string Invoice = "3fc86d2c-bbd6-4a51-8279-3f546bdfb272";
        public const string CreditNote = "55c405fc-c988-4db1-adca-f0b6cd3a7dee";
        public const string POSInvoice = "4e8a70de-579d-4a0d-8341-35872f1de61c";
        public const string POSCreditNote = "0378b037-c8e5-46fe-bd08-f68d025847c7";
        public const string Inquiry = "e5680e35-0f3e-4d44-8b40-db1645b7d3bc";
        public const string PurchaseOrder = "06f46499-a0e3-49ce-982f-965ae0897235";
        public const string FrameContractPurchaseOrder = "d0eee73a-c0c9-4a41-9e1a-c8032bf931b1";
        public const string ReceiptOfGoods = "77c7f026-7fbf-4957-bead-b67a85ab8076";
        public const string PurchaseReturnDeliveryNote = "0ae21fbf-38b2-4d53-a2a2-3800521b18cf";
        public const string PurchaseInvoice = "cc034973-2abc-487f-801d-4191e6ab94d5";
        public const string PurchaseCreditNote = "97b4d428-16f5-40e5-b3f2-81b6046eb372";
        static cBAS_OPDocumentTypes()
        {
            // Seventeen entries follow, matching the seventeen constants above in count. The order
            // of these Add calls is the order callers see when iterating Items.
            FList = new List<cBAS_OPDocumentType>();
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
            FList.Add(new cBAS_OPDocumentType("", ""));
        }
        /// <summary>
        /// Returns the live list, not a copy, so an Add or Remove by any caller changes what every
        /// other caller sees.
        /// </summary>
        public static List<cBAS_OPDocumentType> Items => FList;
    }
}
