/*
 * Keeps the five account definition groups in one static list, filled once by the static
 * constructor in code order "1" to "5". Item finds a group by GUID. Items returns the list
 * instance itself, so later Item calls search whatever entries have been added or removed through
 * it.
 */
namespace Velrinex.Types
{
  using System.Collections.Generic;
  using System.Linq;

  public abstract class cBP_AccountDefinitionGroups
    {
        public const string FinancialAccounting = "a08bf293-a0e8-4687-ac41-3c5d1b33f01b";
        public const string MaterialAccounting = "748cdc14-4f51-4f26-b52a-25b6fa91373d";
        public const string AssetAccounting = "95df5539-eec1-43ca-b5af-a69b408e1298";
        public const string SalesAccounting = "61620c89-d2ce-4eb8-9f7a-c2a530bec348";
        public const string PersonalAccounting = "de782b3a-8da4-4b34-8c5e-b691b9c3e129";

        private static List<cBP_AccountDefinitionGroup> _Items;
        public static cBP_AccountDefinitionGroup Item(string Guid)
        {
            // Matches with case-sensitive string equality and returns the first hit, or null when
            // no entry has that GUID.
            return (from Field in Items where Field.GUID == Guid select Field).FirstOrDefault();
        }

        /// <summary>
        /// Runs on first use of Item or Items. Reading a const such as SalesAccounting by itself
        /// does not run it.
        /// </summary>
        static cBP_AccountDefinitionGroups()
        {
            _Items = new List<cBP_AccountDefinitionGroup>();
            _Items.Add(new cBP_AccountDefinitionGroup(FinancialAccounting, "1", SetResources.FinancialAccounting));
            _Items.Add(new cBP_AccountDefinitionGroup(MaterialAccounting, "2", SetResources.MaterialAccounting));
            _Items.Add(new cBP_AccountDefinitionGroup(AssetAccounting, "3", SetResources.AssetAccounting));
            _Items.Add(new cBP_AccountDefinitionGroup(SalesAccounting, "4", SetResources.SalesAccounting));
            _Items.Add(new cBP_AccountDefinitionGroup(PersonalAccounting, "5", SetResources.PersonalAccounting));
        }

        public static List<cBP_AccountDefinitionGroup> Items { get => _Items; }
    }
}
