/*
 * Defines the ticket priority record and the fixed catalogue of priorities. The static constructor
 * fills one shared list before Items is first read. The constants repeat each entry's GUID so a
 * priority can be named directly; they are compile-time values, and reading them does not run the
 * constructor.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketPriorities
    {
        private static List<cORG_TicketPriority> _ITEMS;

        static cORG_TicketPriorities()
        {
            _ITEMS = new List<cORG_TicketPriority>();
            
            // Entries stay in the order added, so Items yields High, Normal, Low, Urgent rather
            // than a ranking by urgency.
            _ITEMS.Add(new cORG_TicketPriority("4240f45b-6830-49c8-bb0b-ebe09a0362ad", "High"));
            
            _ITEMS.Add(new cORG_TicketPriority("05293ff2-8336-490c-b65f-fe01d099dd2d", "Normal"));

            _ITEMS.Add(new cORG_TicketPriority("135b3024-2b16-49ca-be91-f5419f8519bb", "Low"));

            _ITEMS.Add(new cORG_TicketPriority("df3cddc3-6bba-43b6-9a5e-196333664a25", "Urgent"));
        }

        public const string  High    = "4240f45b-6830-49c8-bb0b-ebe09a0362ad";
        
        public const string  Normal  = "05293ff2-8336-490c-b65f-fe01d099dd2d";

        public const string  Low     = "135b3024-2b16-49ca-be91-f5419f8519bb";

        public const string  Urgent  = "df3cddc3-6bba-43b6-9a5e-196333664a25";
        
        /// <summary>
        /// Returns the one shared list, so an Add or Remove by any caller is seen by every other
        /// caller.
        /// </summary>
        public static List<cORG_TicketPriority> Items { get { return _ITEMS;} }
    }

    public class cORG_TicketPriority
    {
        private string _GUID;

        private string _NAME;

        public cORG_TicketPriority(string guid, string name)
        {
            GUID = guid;
            
            Name = name;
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
