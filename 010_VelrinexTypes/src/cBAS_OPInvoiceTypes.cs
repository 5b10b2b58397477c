/*
 * Lists the invoice kinds as identifier constants. On first access to Items, a static constructor
 * builds a shared list of eight cBAS_OPInvoiceType entries once per process. Reading a constant
 * alone does not trigger that build.
 */
using System.Collections.Generic;
namespace Velrinex.Types
{
    public abstract class cBAS_OPInvoiceTypes
    {
        public const string Normal = "6d022221-006f-4f32-bcf2-fdfb1c1d47d0";
        public const string AdvancePaymentInvoice = "a8f1a6c6-0e5a-42d8-98f3-ccec8c2d420f";
        public const string PartialInvoice = "d8a3aabd-ac85-4d74-8d67-68f0463ec21d";
        public const string FinalInvoiceAdvancePaymentPlan = "fce0c1ec-c7ec-4f22-abe4-743a20a3c906";
        public const string FinalInvoicePartialInvoice = "7e187050-c73e-45cd-8a77-84aab43ea979";
        public const string CreditNote = "90f3eddd-2189-461a-b892-7038e82a3fbb";
        public const string CancellationInvoice = "a83f4d3b-e558-4e72-b707-cd5c76c687a1";
        public const string SelfBilling = "bb4bbc94-d67d-46f2-af28-089b79dc5317";
        /// <summary>
        /// Readonly stops the field from being reassigned after the static constructor, but the
        /// list contents can still be changed through Items.
        /// </summary>
        readonly static List<cBAS_OPInvoiceType> FList;
        static cBAS_OPInvoiceTypes()
        {
            FList = new List<cBAS_OPInvoiceType>();
            // Eight entries, one for each constant above in count; their insertion order is the
            // iteration order of Items.
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
            FList.Add(new cBAS_OPInvoiceType("", ""));
        }
        /// <summary>
        /// Every caller gets the same list instance, so changes made through it are shared.
        /// </summary>
        public static List<cBAS_OPInvoiceType> Items => FList;
    }
}
