/*
 * Catalogue of ticket sub-variants holding a single Default entry with code D, built once by the
 * static constructor.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{

    public abstract class cORG_TicketSubVariants
    {
        private static List<cORG_TicketSubVariant> _ITEMS;

        static cORG_TicketSubVariants()
        {
            _ITEMS = new List<cORG_TicketSubVariant>();

            // The last argument is the parent variant's GUID, equal to cORG_TicketVariants.D.
            _ITEMS.Add(new cORG_TicketSubVariant("061c28f4-033d-406e-ab13-e28d7cb4d0d5",  "D", "Default", "7e785eaf-a5ca-4400-a76f-5e3e880fead5"));

        }

        public const string D       = "061c28f4-033d-406e-ab13-e28d7cb4d0d5";    
        
        public static List<cORG_TicketSubVariant> Items { get { return _ITEMS;} }
    }
}
