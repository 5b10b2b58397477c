/*
 * Provides fixed lookup tables of accounting position types and business process categories, each
 * entry keyed by a GUID string held in a public constant. Each static constructor fills its table
 * once, on first use of the class. Callers then read the whole list through Items or, for position
 * types, fetch one entry by GUID through Item.
 */
using System;
using System.Collections.Generic;
namespace Velrinex.Types
{
    /// <summary>
    /// Plain holder for one position type. The GUID is stored exactly as given, with no case
    /// change, so a lookup through Item must match its spelling.
    /// </summary>
    public class cBP_AccountingPositionType
    {
        
        private string _GUID;
        private string _Code;
        private string _Name;

        public string GUID { get => _GUID; set { _GUID = value; } }
        public string Code { get => _Code; set { _Code = value; } }
        public string Name { get => _Name; set { _Name = value; } }

        public cBP_AccountingPositionType(string guid, string code, string name)
        {
            GUID = guid;           
            Code = code;           
            Name = name;
        }

    }
    public abstract class cBP_AccountingPositionTypes
    {

        /// <summary>
        /// These GUID constants are also the keys of the table. Reading a constant on its own is
        /// resolved at compile time and does not run the static constructor.
        /// </summary>
        public const string Material = "de0f3f1c-3033-4fdf-a98b-83eeb2444dce";
        public const string Packaging = "b18d0243-7f96-496d-994a-8d060cba7539";
        public const string NotStockSet = "3cb68465-0413-4f97-a208-03411630a053";
        public const string Creditor = "2350c803-08b5-4f28-8d81-288919032481";
        public const string Debtor = "46f8f0a7-841d-4412-8ff5-9f202c3b8874";
        public const string ImpersonalAccount = "9e678798-ff62-4e65-83fa-90bf113e6e2f";
        public const string InternalAccountingForServicesCostAccounting = "e72ca7fd-872e-47b1-8aea-eae56eafc3d0";
        
        /// <summary>
        /// Shared table built once, in the order P1 to P6 and then Cost. Items hands out this same
        /// instance, so a change made by one caller is seen by every later lookup.
        /// </summary>
        private static List<cBP_AccountingPositionType> List;

        static cBP_AccountingPositionTypes()
        {
            
            List = new List<cBP_AccountingPositionType>();
            List.Add(new cBP_AccountingPositionType(Material, "P1", "Materialposition"));
            List.Add(new cBP_AccountingPositionType(Packaging, "P2", "Verpackungsposition"));
            List.Add(new cBP_AccountingPositionType(NotStockSet, "P3", "Nichtlagermengenposition"));
            List.Add(new cBP_AccountingPositionType(Creditor, "P4", "Kreditorposition"));
            List.Add(new cBP_AccountingPositionType(Debtor, "P5", "Debitorposition"));
            List.Add(new cBP_AccountingPositionType(ImpersonalAccount, "P6", "Sachkontoposition"));
            List.Add(new cBP_AccountingPositionType(InternalAccountingForServicesCostAccounting, "Cost", "Interne  Verrechnung von Dienstleistungen (Kostenrechnung)"));
        }

        public static cBP_AccountingPositionType Item(string Guid)
        {
            // Linear search using ordinal, case-sensitive string equality. An unknown, differently
            // cased or null GUID yields null rather than an exception. For example, Item(Debtor)
            // returns the entry with code P5.
            return List.Find(Field => Field.GUID == Guid);
        }

        public static List<cBP_AccountingPositionType> Items
        {
            get
            {
                return List;
            }
        }

    }

    public abstract class cBP_BusinessProcessCategories
    {
        public const string PhysicalInventory = "a11aa6fc-ec1e-4c65-bfa1-e11b73b298e8";
        /// <summary>
        /// Holds a single category. There is no lookup by GUID here, so callers search Items
        /// themselves.
        /// </summary>
        private static List<cBP_BusinessProcessCategory> _Kategories;
        static cBP_BusinessProcessCategories()
        {
            
            _Kategories = new List<cBP_BusinessProcessCategory>();
            _Kategories.Add(new cBP_BusinessProcessCategory(PhysicalInventory, "Physical Inventory"));
        }
        public static List<cBP_BusinessProcessCategory> Items
        {
            get
            {
                return _Kategories;
            }
        }

    }

    public class cBP_BusinessProcessCategory
    {
        private string _GUID;
        private string _Name;

        public string GUID { get => _GUID; set { _GUID = value; } }
        public string Name { get => _Name; set { _Name = value; } }
        public cBP_BusinessProcessCategory(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }
    }
}
