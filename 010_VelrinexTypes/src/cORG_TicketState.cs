/*
 * Plain record that pairs a ticket state's GUID with its display name; cORG_TicketStates builds
 * the fixed instances.
 */
namespace Velrinex.Types
{
    public class cORG_TicketState
    {
        private string _GUID;

        private string _NAME;

        /// <summary>
        /// Sets values through the public properties, which store them as given with no check, so
        /// null or empty strings are kept.
        /// </summary>
        public cORG_TicketState(string guid, string name)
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
