/*
 * Defines a fixed table of three chart-of-accounts kinds, group, enterprise and country, each
 * keyed by a GUID constant and built once by the static constructor. Item looks one entry up by
 * GUID, and Items exposes the whole list.
 */
using System;
using System.Collections.Generic;
namespace Velrinex.Types
{
    public class cBP_ChartOfAccountsType
    {
        private string _GUID;
        private string _Code;
        private string _Name;

        public string GUID { get => _GUID; set { _GUID = value; } }
        public string Code { get => _Code; set { _Code = value; } }
        public string Name { get => _Name; set { _Name = value; } }

        public cBP_ChartOfAccountsType(string guid, string code, string name)
        {
            GUID = guid;
            Code = code;
            Name = name;
        }

    }
    public abstract class cBP_ChartOfAccountsTypes
    {
        public const string GroupChartOfAccount = "d0c5e25f-d2c6-41ff-9012-27b1691d7480";
        public const string EnterpriseChartOfAccount = "77027fa9-57eb-4b0c-bce9-8ea30d109ec6";
        public const string CountryChartOfAccount = "ad22678b-fd67-4dbe-afdb-73d9da7aa9e6";

        private static List<cBP_ChartOfAccountsType> _Kategories;
        static cBP_ChartOfAccountsTypes()
        {
            _Kategories = new List<cBP_ChartOfAccountsType>();
            _Kategories.Add(new cBP_ChartOfAccountsType(GroupChartOfAccount, "Group", "Group Chart of Accounts"));
            _Kategories.Add(new cBP_ChartOfAccountsType(EnterpriseChartOfAccount, "Enterprise", "Enterprise Chart of Accounts"));
            _Kategories.Add(new cBP_ChartOfAccountsType(CountryChartOfAccount, "Location", "Country Chart of Accounts"));
        }

        public static cBP_ChartOfAccountsType Item(string Guid)
        {
            // Exact, case-sensitive match on GUID that returns null when nothing matches. An
            // upper-case copy of a constant, for example, finds nothing.
            return _Kategories.Find(Field => Field.GUID == Guid);
        }

        public static List<cBP_ChartOfAccountsType> Items
        {
            get
            {
                // Returns the shared list itself, so adding or removing entries affects every
                // caller and all later Item lookups.
                return _Kategories;
            }
        }

    }
}
