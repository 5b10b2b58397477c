/*
 * Keeps a fixed list of account assignment key records that the static constructor builds once
 * from the two GUID constants. Callers look up one entry by GUID through Item or read the whole
 * list through Items; reading a const alone does not run the static constructor.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{

    public abstract class cBAS_AccountAssignmentKeys
    {

        private static List<cBAS_AccountAssignmentKey> VirtualItems;
        public const string MaterialStockAccount = "e72347ed-ba94-4056-abe4-c49f8fcf8990";
        public const string ImpersonalAccountPhysicalInventory = "f7ddd287-d67c-4f1e-9a90-ea44009637bb";

        static cBAS_AccountAssignmentKeys()
        {
            VirtualItems = new List<cBAS_AccountAssignmentKey>();
            // The registered identifiers are the public constants, so
            // Item(MaterialStockAccount) or Item(ImpersonalAccountPhysicalInventory) finds its
            // entry.
            VirtualItems.Add(new cBAS_AccountAssignmentKey(MaterialStockAccount, "", ""));
            VirtualItems.Add(new cBAS_AccountAssignmentKey(ImpersonalAccountPhysicalInventory, "KBSTAU", ""));
        }

        /// <summary>
        /// Matches with string ==, which is ordinal and case-sensitive, and returns null when no
        /// entry's GUID matches.
        /// </summary>
        public static cBAS_AccountAssignmentKey Item(string Guid)
        {
            return VirtualItems.Find(Field => Field.GUID == Guid);
        }

        /// <summary>
        /// Hands out the shared list itself, so a caller that adds or removes entries changes what
        /// Item and every other caller see.
        /// </summary>
        public static List<cBAS_AccountAssignmentKey> Items
        {
            get
            {
                return VirtualItems;
            }
        }

    }

}
