/*
 * Holds one federal state's GUID, local and English names, country, code and optional abbreviation
 * as mutable string properties, each stored in its own backing field.
 */
namespace Velrinex.Types
{
    public class cFederalState
    {
        string _guid;

        /// <summary>
        /// Assigns every value through the public setters; omitting abbreviation leaves it null, so
        /// readers of Abbreviation must handle null.
        /// </summary>
        public cFederalState(string guid, string name, string nameENU, string country, string code, string abbreviation = null)
        {
            GUID = guid;
            Name = name;
            NameENU = nameENU;
            Country = country;
            Abbreviation = abbreviation;
            Code = code;
        }

        /// <summary>
        /// Nothing here checks for null or duplicate GUIDs.
        /// </summary>
        public string GUID
        {
            set { _guid = value; }
            get { return _guid; }
        }

        string _country;

        public string Country
        {
            set { _country = value; }
            get { return _country; }
        }

        string _name;

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        string _nameENU;

        public string NameENU
        {
            set { _nameENU = value; }
            get { return _nameENU; }
        }

        string _code;

        public string Code
        {
            set { _code = value; }
            get { return _code; }
        }

        string _abbreviation;

        /// <summary>
        /// Null unless supplied.
        /// </summary>
        public string Abbreviation
        {
            set { _abbreviation = value; }
            get { return _abbreviation; }
        }
    }
}
