/*
 * Holds a fixed catalog of six order quantity calculation entries, each keyed by a GUID string
 * constant and named from SetResources. The static constructor fills the shared list once. Items
 * hands out that list, and Item searches it by GUID.
 */
namespace Velrinex.Types
{
  using System.Collections.Generic;
  using System.Linq;

  public abstract class cBAS_OrderQuantityCalculations
    {
        public const string OrderOrderQuantity = "dc3d6249-938c-49e4-825e-81826c33d5db";
        public const string RestockToReorderLevel = "62c3412d-14e9-4d2e-a89a-f9ca6869e57c";
        public const string RestockToOrderQuantity = "1abde94b-5471-454f-8fe9-9588e19f8978";
        public const string RestockToMinimumStockLevel = "d85f40d4-3db4-4e2b-998d-ee4aef479baa";
        public const string RestockToMaximumLevel = "5b8d5377-9410-405b-9991-f11193135349";
        public const string RestockToZeroStock = "18426174-0fad-4489-875c-4b9d82e82468";

        private static List<cBAS_OrderQuantityCalculation> _Items;
        public static cBAS_OrderQuantityCalculation Item(string GUID)
        {
            // Compares GUIDs with ordinal, case-sensitive string equality and returns the first
            // match in insertion order. When nothing matches, including for a null argument, it
            // returns the type's default value.
            return (from o in Items where o.GUID == GUID select o).FirstOrDefault();
        }

        /// <summary>
        /// Runs once, before Item or Items is first used. Reading one of the const fields alone
        /// does not run it, because constants are compiled into the calling code.
        /// </summary>
        static cBAS_OrderQuantityCalculations()
        {
            _Items = new List<cBAS_OrderQuantityCalculation>();
            _Items.Add(new cBAS_OrderQuantityCalculation(OrderOrderQuantity, SetResources.OrderOrderQuantity));
            _Items.Add(new cBAS_OrderQuantityCalculation(RestockToReorderLevel, SetResources.RestockToReorderLevel));
            _Items.Add(new cBAS_OrderQuantityCalculation(RestockToOrderQuantity, SetResources.RestockToOrderQuantity));
            _Items.Add(new cBAS_OrderQuantityCalculation(RestockToMinimumStockLevel, SetResources.RestockToMinimumStockLevel));
            _Items.Add(new cBAS_OrderQuantityCalculation(RestockToMaximumLevel, SetResources.RestockToMaximumLevel));
            _Items.Add(new cBAS_OrderQuantityCalculation(RestockToZeroStock, SetResources.RestockToZeroStock));
        }

        public static List<cBAS_OrderQuantityCalculation> Items { get => _Items; }
    }
}
