/*
 * Plain record that pairs a ticket type's GUID with its display name, used for the fixed entries
 * built in cORG_TicketTypes.
 */
namespace Velrinex.Types
{
    public class cORG_TicketType
    {
        private string _GUID;

        private string _NAME;

        /// <summary>
        /// There are no checks, so null or empty values are stored unchanged.
        /// </summary>
        public cORG_TicketType(string guid, string name)
        {
            GUID    = guid;

            Name    = name;
        }

        public string GUID
        {
            get
            {
                return this._GUID;
            }

            set
            {
                this._GUID = value;
            }
        }

        public string Name
        {
            get
            {
                return this._NAME;
            }

            set
            {
                this._NAME = value;
            }
        }
    }
}
