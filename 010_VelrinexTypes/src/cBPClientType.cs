/*
 * Lists the three client levels, enterprise, company and location, as GUID-keyed entries created
 * once in the static constructor and read through Items.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class cClientType
    {
        private string _GUID;
        private string _Name;

        public string GUID { get => _GUID; set { _GUID = value; } }
        public string Name { get => _Name; set { _Name = value; } }

        public cClientType(string guid, string name)
        {

            // The GUID is lower-cased when the entry is built, so the constants, already lower
            // case, are stored unchanged. A null guid throws NullReferenceException here.
            GUID = guid.ToLower();
            Name = name;

        }
    }
    public abstract class cClientTypes
    {

        public const string Enterprise = "1d3669d0-b967-4294-bb11-0c616d288854";
        public const string Company = "fbacc4d1-45bc-4947-ac5b-c2fcec909a26";
        public const string Location = "f5b96325-9002-48bc-b2ce-8a72944b95bf";
        private static List<cClientType> List;

        static cClientTypes()
        {
            
            List = new List<cClientType>();
            List.Add(new cClientType(Enterprise, "Enterprise"));
            List.Add(new cClientType(Company, "Company"));
            List.Add(new cClientType(Location, "Location"));

        }

        /// <summary>
        /// Returns the shared list instance. There is no GUID lookup in this class, so callers
        /// search the list themselves.
        /// </summary>
        public static List<cClientType> Items
        {
            get
            {
                return List;
            }
        }
    }
}
