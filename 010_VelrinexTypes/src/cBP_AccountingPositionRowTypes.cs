/*
 * Keeps the three accounting position row types, MainRow, RevserseEntry and AdditionalRow, with
 * codes "1" to "3", in a static list built once. Item finds an entry by GUID, and Items returns
 * the shared list.
 */
namespace Velrinex.Types
{
  using System.Collections.Generic;
  using System.Linq;

  public abstract class cBP_AccountingPositionRowTypes
    {
        public const string MainRow = "f7048286-5712-42d1-86cb-aed7251ed6b8";
        public const string RevserseEntry = "24dd08f4-9501-4725-8518-7da3ef3cebb7";
        public const string AdditionalRow = "9772c645-dfdd-48df-9ec5-a7a1a0dae0bd";

        private static List<cBP_AccountingPositionRowType> _Items;
        public static cBP_AccountingPositionRowType Item(string Guid)
        {
            // Scans the list in insertion order with case-sensitive comparison. An upper-case
            // version of a GUID therefore finds nothing and yields null.
            return (from Field in Items where Field.GUID == Guid select Field).FirstOrDefault();
        }
        static cBP_AccountingPositionRowTypes()
        {
            _Items = new List<cBP_AccountingPositionRowType>();
            _Items.Add(new cBP_AccountingPositionRowType(MainRow, "1", SetResources.MainRow));
            _Items.Add(new cBP_AccountingPositionRowType(RevserseEntry, "2", SetResources.RevserseEntry));
            _Items.Add(new cBP_AccountingPositionRowType(AdditionalRow, "3", SetResources.AdditionalRow));
        }

        public static List<cBP_AccountingPositionRowType> Items { get => _Items; }
    }
}
