/*
 * Builds the fixed catalogue of six ticket states, New through Closed, as a shared list filled
 * once by the static constructor. The string constants hold the same GUIDs, so callers can compare
 * a stored state GUID against a name without walking the list.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketStates
    {
        private static List<cORG_TicketState> _ITEMS;

        static cORG_TicketStates()
        {
            // The list is created here, before any entry is added, so Items is not null once the
            // class has been initialised.
            _ITEMS = new List<cORG_TicketState>();
            
            _ITEMS.Add(new cORG_TicketState("d7a6f102-0c55-46e2-bb27-3320ae4c37f2", "New"));
            
            _ITEMS.Add(new cORG_TicketState("63b5fd2d-ca52-4e9f-802c-3ddd273c79db", "Open"));

            _ITEMS.Add(new cORG_TicketState("222b2824-7eee-4b40-b6cc-1c2a7c0093ca", "Pending"));

            _ITEMS.Add(new cORG_TicketState("7563d355-7103-43e5-9477-f4d8e7a3f8d1", "Hold"));

            _ITEMS.Add(new cORG_TicketState("6af19fbf-396a-4054-908a-20c91c331443", "Solved"));

            _ITEMS.Add(new cORG_TicketState("3fa1bccd-9210-4303-a03c-c0a48426e616", "Closed"));
        }

        public const string New     = "d7a6f102-0c55-46e2-bb27-3320ae4c37f2";
        
        public const string Open    = "63b5fd2d-ca52-4e9f-802c-3ddd273c79db";

        public const string Pending = "222b2824-7eee-4b40-b6cc-1c2a7c0093ca";

        public const string Hold    = "7563d355-7103-43e5-9477-f4d8e7a3f8d1";

        public const string Solved  = "6af19fbf-396a-4054-908a-20c91c331443";

        /// <summary>
        /// Keep each constant equal to the GUID passed for the same name above.
        /// </summary>
        public const string Closed  = "3fa1bccd-9210-4303-a03c-c0a48426e616";
        
        public static List<cORG_TicketState> Items { get { return _ITEMS;} }
    }
}
