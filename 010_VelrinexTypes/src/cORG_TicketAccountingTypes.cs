/*
 * Declares two ticket accounting types as GUID constants and fills a shared Items list with
 * matching cORG_TicketAccountingType entries on first access, each entry's Code equal to its
 * constant's name.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketAccountingTypes
    {
        public const string K = "db03df13-ab7c-408a-87f0-d55346e84a85";
        public const string V = "41b388a9-c9de-4288-95ef-d66c26b1b1bd";
        static cORG_TicketAccountingTypes()
        {
            // These literal GUIDs must stay equal to K and V above, or a lookup by constant finds
            // nothing.
            Items.Add(new cORG_TicketAccountingType("db03df13-ab7c-408a-87f0-d55346e84a85", "K", "Kunden"));
            Items.Add(new cORG_TicketAccountingType("41b388a9-c9de-4288-95ef-d66c26b1b1bd", "V", "Vereinsinterne"));
        }
        private static List<cORG_TicketAccountingType> _Items = new List<cORG_TicketAccountingType>();
        public static List<cORG_TicketAccountingType> Items {
            get { return _Items; }
        }
    }
}
