/*
 * Catalogue of ticket variants holding one Default entry, code D, whose GUID is also the one
 * cORG_TicketSubVariants uses as the parent of its Default sub-variant.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketVariants
    {
        private static List<cORG_TicketVariant> _ITEMS;

        static cORG_TicketVariants()
        {
            _ITEMS = new List<cORG_TicketVariant>();

            _ITEMS.Add(new cORG_TicketVariant("7e785eaf-a5ca-4400-a76f-5e3e880fead5",  "D", "Default", "7e785eaf-a5ca-4400-a76f-5e3e880fead5"));

        }

        public const string D       = "7e785eaf-a5ca-4400-a76f-5e3e880fead5";    
        
        public static List<cORG_TicketVariant> Items { get { return _ITEMS;} }
    }
}
