/*
 * Describes a ticket accounting type by GUID, short code and display name, all settable strings;
 * the constructor stores its three arguments unchecked, replacing the empty-string defaults, and
 * cORG_TicketAccountingTypes creates the fixed entries.
 */
namespace Velrinex.Types
{
    public class cORG_TicketAccountingType
    {
        public cORG_TicketAccountingType(string guid, string code, string name)
        {
            GUID = guid;
            Code = code;
            Name = name;
        }
        private string _GUID = "";
        public string GUID {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private string _Code = "";
        public string Code {
            get { return _Code; }
            set { _Code = value; }
        }
        private string _Name = "";
        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }
    }
}
