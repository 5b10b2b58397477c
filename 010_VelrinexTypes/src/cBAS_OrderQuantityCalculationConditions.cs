/*
 * Offers three condition identifiers as constants, plus a shared list built once by the static
 * constructor. Item looks up an entry by identifier over that same list.
 */
using System.Collections.Generic;
namespace Velrinex.Types
{
    public abstract class cBAS_OrderQuantityCalculationConditions
    {
        private static List<cBAS_OrderQuantityCalculationCondition> FList;
        public const string AvailableStockLessThenReorderLevel = "8352dc85-14b4-41f6-899b-4daf78a25e76";
        public const string AvailableStockLessThenZero = "740a5672-f80c-48eb-a936-5a7b7c6bf74a";
        public const string AvailableStockLessThenMinimumStockLevel = "ba83380b-4b99-47e2-b1bd-ae5e3d29363d";
        static cBAS_OrderQuantityCalculationConditions()
        {
            FList = new List<cBAS_OrderQuantityCalculationCondition>();
            FList.Add(new cBAS_OrderQuantityCalculationCondition("", ""));
            FList.Add(new cBAS_OrderQuantityCalculationCondition("", ""));
            FList.Add(new cBAS_OrderQuantityCalculationCondition("", ""));
        }
        /// <summary>
        /// Scans the list in insertion order using ordinal string equality and returns the first
        /// match, or null if none matches. With duplicate GUIDs the earlier entry wins, and a null
        /// argument matches only entries whose GUID is null.
        /// </summary>
        public static cBAS_OrderQuantityCalculationCondition Item(string GUID)
        {
            return cBAS_OrderQuantityCalculationConditions.FList.Find((o) => o.GUID == GUID);
        }
        /// <summary>
        /// Returns the live list, so entries added or removed by a caller also change what Item can
        /// find.
        /// </summary>
        public static List<cBAS_OrderQuantityCalculationCondition> Items => FList;
    }
}
