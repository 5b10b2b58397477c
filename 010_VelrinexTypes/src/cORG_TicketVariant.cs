/*
 * Record for a ticket variant: GUID, short code, display name and a category string, each stored
 * as given through public properties that stay writable after construction. Sub-variants point
 * back to a variant through its GUID.
 */
namespace Velrinex.Types
{
    public class cORG_TicketVariant
    {
        private string _GUID;

        private string _CODE;

        private string _NAME;

        /// <summary>
        /// Category is a free string; the Default entry in cORG_TicketVariants sets it to the
        /// variant's own GUID.
        /// </summary>
        private string _CATEGORY;

        public cORG_TicketVariant(string guid, string code, string name, string category)
        {
            GUID        = guid;

            Code        = code;

            Name        = name;

            Category    = category;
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
                return this._NAME;
            }

            set
            {
                this._NAME = value;
            }
        }

        public string Category
        {
            get
            {
                return this._CATEGORY;
            }

            set
            {
                this._CATEGORY = value;
            }
        }
    }
}
