/*
 * Keeps two accounting line types for stock increases, one with code "M" and one with "FBu", in a
 * static list built once. Item looks one up by GUID, and Items exposes the shared list.
 */
namespace Velrinex.Types
{
  using System.Collections.Generic;
  using System.Linq;

  public abstract class cBP_AccountingLineTypes
    {
        public const string IncreaseInStockMaterial = "95e19303-e700-437e-b5a1-e5833c7f9e2f";
        public const string IncreaseInStockFinancialAccounting = "9b1e2c81-554b-4445-9693-3f02880be669";

        private static List<cBP_AccountingLineType> _Items;

        public static cBP_AccountingLineType Item(string Guid)
        {
            // Returns null for an unknown or null GUID, because no entry's GUID equals it.
            return (from Field in Items where Field.GUID == Guid select Field).FirstOrDefault();
        }

        static cBP_AccountingLineTypes()
        {
            _Items = new List<cBP_AccountingLineType>();
            _Items.Add(new cBP_AccountingLineType(IncreaseInStockMaterial, "M", SetResources.IncreaseInStockMaterial));
            _Items.Add(new cBP_AccountingLineType(IncreaseInStockFinancialAccounting, "FBu", SetResources.IncreaseInStockFinancialAccounting));
        }

        public static List<cBP_AccountingLineType> Items { get => _Items; }
    }
}
