/*
 * Declares six ticket categories as GUID constants. On first access to Items, it fills a shared
 * list with one cORG_TicketCategory per constant, each entry's Code matching its constant's name.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketCategories
    {
        public const string EK = "78e0149f-20b2-43b1-b5bd-7f13c26fd03a";
        public const string IK = "5ae543f6-7a94-428a-8c76-c33bfaeae4ce";
        public const string IC = "93ba9cf9-dd41-4557-bea7-79c05290fc3d";
        public const string PE = "42abf65c-9c59-4c0d-9361-5f184522a755";
        public const string CR = "bcc06055-07fe-4225-b419-20afdd94b563";
        public const string FK = "ebf4d8c4-bc10-4cd7-9bf8-27fe60d4a9b7";
        /// <summary>
        /// Entries are added in a different order from the constants: EK is declared first but
        /// added last, so index-based consumers see IK at index 0 and EK at index 5.
        /// </summary>
        static cORG_TicketCategories()
        {
            Items.Add(new cORG_TicketCategory("5ae543f6-7a94-428a-8c76-c33bfaeae4ce", "IK", "Interne Kommunikation"));
            Items.Add(new cORG_TicketCategory("93ba9cf9-dd41-4557-bea7-79c05290fc3d", "IC", "Interne Kundenkommunikation"));
            Items.Add(new cORG_TicketCategory("42abf65c-9c59-4c0d-9361-5f184522a755", "PE", "Private Erledigungen"));
            Items.Add(new cORG_TicketCategory("bcc06055-07fe-4225-b419-20afdd94b563", "CR", "Channel R&D"));
            Items.Add(new cORG_TicketCategory("ebf4d8c4-bc10-4cd7-9bf8-27fe60d4a9b7", "FK", "Freie Kapazität am Tag"));
            Items.Add(new cORG_TicketCategory("78e0149f-20b2-43b1-b5bd-7f13c26fd03a", "EK", "Externe Kommunikation"));
        }
        /// <summary>
        /// Mutable and shared, so changes made through Items are seen by every caller.
        /// </summary>
        private static List<cORG_TicketCategory> _Items = new List<cORG_TicketCategory>();
        public static List<cORG_TicketCategory> Items {
            get { return _Items; }
        }
    }
}
