/*
 * A mutable record pairing a GUID string with a name, used for the country type entries.
 */
namespace Velrinex.Types
{
    public class cBAS_CountryType
    {

        private string VirtualGUID;
        private string VirtualName;

        public string GUID
        {
            get
            {
                return VirtualGUID;
            }
            set
            {
                VirtualGUID = value;
            }
        }

        public string Name
        {
            get
            {
                return VirtualName;
            }
            set
            {
                VirtualName = value;
            }
        }

        public cBAS_CountryType(string guid, string name)
        {
            // Unlike the usage records, this constructor stores the GUID as given, keeping its
            // case and accepting null without throwing.
            GUID = guid;
            Name = name;
        }


    }
}
