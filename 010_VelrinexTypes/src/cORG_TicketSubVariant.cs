/*
 * Record for a ticket sub-variant: a GUID, a short code, a display name and the GUID of the
 * variant it belongs to. Values are stored as given through public properties and can be changed
 * after construction.
 */
namespace Velrinex.Types
{
    public class cORG_TicketSubVariant
    {
        private string _GUID;

        private string _CODE;

        private string _Name;

        /// <summary>
        /// Holds a variant GUID as a string, not a cORG_TicketVariant object; the Default entry in
        /// cORG_TicketSubVariants points at cORG_TicketVariants.D.
        /// </summary>
        private string _TicketVariant;

        public cORG_TicketSubVariant(string guid, string code, string name, string variant )
        {
            GUID            = guid;

            Code            = code;

            Name            = name;

            TicketVariant   = variant;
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

        public string Code
        {
            get
            {
                return this._CODE;
            }

            set
            {
                this._CODE = value;
            }
        }

        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                this._Name = value;
            }
        }

        public string TicketVariant
        {
            get
            {
                return this._TicketVariant;
            }

            set
            {
                this._TicketVariant = value;
            }
        }
    }
}
