/*
 * Builds fixed lists of field names for twelve kinds of record and indexes them by a name key,
 * with every string fetched through Lookup from resource ids rather than written inline. Each
 * public static field holds one cFieldNames list, filled through its collection initializer in the
 * order shown. The private dictionary maps a looked-up key to one of those same list instances,
 * and BaseObjectFields exposes it read-only. All of this runs once, during static initialization
 * of the class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics
{
    public class BaseObject
    {
        /// <summary>
        /// Begins with the same four ids as Documents (762, 1430, 1442, 1470), followed by six more
        /// ids.
        /// </summary>
        public static readonly cFieldNames ContactDocuments =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1430),
                Lookup(1442),
                Lookup(1470),
                Lookup(1486),
                Lookup(1534),
                Lookup(1584),
                Lookup(1626),
                Lookup(1658),
                Lookup(1708)
            };

        /// <summary>
        /// Shares 1584, 1626, 1658 and 1708 with ContactDocuments, and 1788 and 1814 with
        /// Employees.
        /// </summary>
        public static readonly cFieldNames ContactPersons =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1746),
                Lookup(1768),
                Lookup(1584),
                Lookup(1626),
                Lookup(1658),
                Lookup(1708),
                Lookup(1788),
                Lookup(1814)
            };

        /// <summary>
        /// Apart from 1828, every id here also appears in Employees, though 1768 and 1746 are
        /// listed in the opposite order.
        /// </summary>
        public static readonly cFieldNames Contacts =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1828),
                Lookup(1768),
                Lookup(1746),
                Lookup(1854),
                Lookup(1870),
                Lookup(1904),
                Lookup(1814)
            };

        /// <summary>
        /// Customers, Leads and Suppliers share 762 plus the run 1584 to 2032. Customers adds 1926
        /// as its second entry, Suppliers adds 2716 there, and Leads has nothing in that slot.
        /// </summary>
        public static readonly cFieldNames Customers =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1926),
                Lookup(1584),
                Lookup(1958),
                Lookup(1994),
                Lookup(1626),
                Lookup(1658),
                Lookup(1708),
                Lookup(2032)
            };

        /// <summary>
        /// Holds the four-id prefix that ContactDocuments and EmployeeDocuments repeat before their
        /// own extra ids.
        /// </summary>
        public static readonly cFieldNames Documents =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1430),
                Lookup(1442),
                Lookup(1470)
            };

        /// <summary>
        /// After the shared document prefix come five ids found in no other list.
        /// </summary>
        public static readonly cFieldNames EmployeeDocuments =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1430),
                Lookup(1442),
                Lookup(1470),
                Lookup(2062),
                Lookup(2100),
                Lookup(2140),
                Lookup(2174),
                Lookup(2226)
            };

        public static readonly cFieldNames Employees =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1768),
                Lookup(1746),
                Lookup(1854),
                Lookup(1870),
                Lookup(1904),
                Lookup(1788),
                Lookup(1814)
            };

        public static readonly cFieldNames Leads =
            new cFieldNames
            {
                Lookup(762),
                Lookup(1584),
                Lookup(1958),
                Lookup(1994),
                Lookup(1626),
                Lookup(1658),
                Lookup(1708),
                Lookup(2032)
            };

        /// <summary>
        /// Shares 762, 2266, 2316, 2418, 2456 and 2508 with OrderProcessingDocumentTaxes, in the
        /// same relative order.
        /// </summary>
        public static readonly cFieldNames OrderProcessingDocumentPositions =
            new cFieldNames
            {
                Lookup(762),
                Lookup(2266),
                Lookup(2316),
                Lookup(2362),
                Lookup(2392),
                Lookup(2418),
                Lookup(2456),
                Lookup(2508)
            };

        /// <summary>
        /// Also reuses 1828, 1768, 1746, 1854, 1870 and 1904 from Contacts, in that same order.
        /// </summary>
        public static readonly cFieldNames OrderProcessingDocuments =
            new cFieldNames
            {
                Lookup(762),
                Lookup(2548),
                Lookup(2580),
                Lookup(1828),
                Lookup(2608),
                Lookup(1768),
                Lookup(1746),
                Lookup(1854),
                Lookup(1870),
                Lookup(1904)
            };

        public static readonly cFieldNames OrderProcessingDocumentTaxes =
            new cFieldNames
            {
                Lookup(762),
                Lookup(2266),
                Lookup(2316),
                Lookup(2628),
                Lookup(2638),
                Lookup(2418),
                Lookup(2682),
                Lookup(2456),
                Lookup(2508)
            };

        public static readonly cFieldNames Suppliers =
            new cFieldNames
            {
                Lookup(762),
                Lookup(2716),
                Lookup(1584),
                Lookup(1958),
                Lookup(1994),
                Lookup(1626),
                Lookup(1658),
                Lookup(1708),
                Lookup(2032)
            };

        /// <summary>
        /// Static initializers run in textual order, so this field must stay below the twelve
        /// lists; moved above them, every value it captured would be null. If two lookups ever
        /// returned the same key, the Dictionary initializer would throw and the class would fail
        /// to initialize.
        /// </summary>
        private static readonly ReadOnlyDictionary<string, cFieldNames> baseObjectFields =
            new ReadOnlyDictionary<string, cFieldNames>(new Dictionary<string, cFieldNames>
            {
                { Lookup(2748), OrderProcessingDocuments },
                { Lookup(2776), OrderProcessingDocumentPositions },
                { Lookup(2820), OrderProcessingDocumentTaxes },
                { Lookup(2856), EmployeeDocuments },
                { Lookup(2902), ContactDocuments },
                { Lookup(2946), Contacts },
                { Lookup(2974), ContactPersons },
                { Lookup(3014), Customers },
                { Lookup(3044), Leads },
                { Lookup(3064), Suppliers },
                { Lookup(3094), Employees },
                { Lookup(3124), Documents }
            });

        /// <summary>
        /// Returns the same wrapper on every call, and its values are the very instances held by
        /// the public fields.
        /// </summary>
        public static ReadOnlyDictionary<string, cFieldNames> BaseObjectFields
        {
            get { return baseObjectFields; }
        }

        /// <summary>
        /// Every string in the class comes through this method, always with ResourceLookup.Key2 as
        /// the second argument.
        /// </summary>
        private static string Lookup(int id)
        {
            return ResourceLookup.yFdJ8mObn(id, ResourceLookup.Key2);
        }
    }
}
