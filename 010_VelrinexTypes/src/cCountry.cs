/*
 * Holds the identifying data of one country as settable string properties, filled by an
 * eight-argument constructor that normalises two of them.
 */
using System;

namespace Velrinex.Types
{
    public class cCountry
    {
        private string _GUID;
        public string GUID { get { return _GUID; } set { _GUID = value; } }

        private string _isocode;
        public string ISOCode { get { return _isocode; } set { _isocode = value; } }

        private string _Name;
        public string Name { get { return _Name; } set { _Name = value; } }

        private string _Currency;
        public string Currency { get { return _Currency; } set { _Currency = value; } }

        private string _OfficialName;
        public string OfficialName { get { return _OfficialName; } set { _OfficialName = value; } }

        private string _ISO3Code;
        public string ISO3Code { get { return _ISO3Code; } set { _ISO3Code = value; } }

        private string _NumericCode;
        public string NumericCode { get { return _NumericCode; } set { _NumericCode = value; } }

        private string _TopLevelDomain;
        public string TopLevelDomain { get { return _TopLevelDomain; } set { _TopLevelDomain = value; } }

        /// <summary>
        /// Arguments map one-to-one onto the properties; guid and currency must not be null, since
        /// ToLower is called on them.
        /// </summary>
        public cCountry(string guid, string isocode, string name,
                        string currency, string officialname, string iso3code,
                        string numericCode, string topleveldomain)
        {
            // Only the constructor lower-cases GUID, so "AB-12" is stored as "ab-12"; a value set
            // later through the property keeps its case.
            GUID = guid.ToLower();
            ISOCode = isocode;
            Name = name;
            // Currency is lower-cased the same way, so "EUR" is stored as "eur".
            Currency = currency.ToLower();
            OfficialName = officialname;
            ISO3Code = iso3code;
            NumericCode = numericCode;
            TopLevelDomain = topleveldomain;
        }
    }
}
