/*
 * Defines three transfer-state identifier constants and a shared list built once by the static
 * constructor. Items returns that same list instance to every caller.
 */
using System.Collections.Generic;
namespace Velrinex.Types
{
    public abstract class cBAS_OPTransferStates
    {
        private static List<cBAS_OPTransferState> FList;
        public const string Open = "5312c10a-1e4a-4816-aeac-224bffbbfd5c";
        public const string PartialOpen = "a8832443-de3d-4716-be28-e59c0035f5c4";
        public const string Finished = "26fb0404-30fa-4327-9a9a-8ba6716aad5f";
        static cBAS_OPTransferStates()
        {
            FList = new List<cBAS_OPTransferState>();
            // Values run 1, 2, 3 in insertion order, so for these entries the index in Items plus
            // one equals Value.
            FList.Add(new cBAS_OPTransferState("", 1, ""));
            FList.Add(new cBAS_OPTransferState("", 2, ""));
            FList.Add(new cBAS_OPTransferState("", 3, ""));
        }
        public static List<cBAS_OPTransferState> Items => FList;
    }
}
