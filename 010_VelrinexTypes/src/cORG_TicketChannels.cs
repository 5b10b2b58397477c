/*
 * Holds the fixed set of ticket channels: a static list built once, plus string constants that
 * carry the same GUIDs so code can name a channel without searching the list.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TicketChannels
    {
        private static List<cORG_TicketChannel> _ITEMS;

        static cORG_TicketChannels()
        {
            _ITEMS = new List<cORG_TicketChannel>();
            
            // Each GUID here must match its constant below, so change both together.
            _ITEMS.Add(new cORG_TicketChannel("4f3f86ee-fe28-4d90-b8d5-a2f2510ec0b0","Email"));
            
            _ITEMS.Add(new cORG_TicketChannel("89a2f93c-57e4-4b1a-8ba6-18b659f07ce6","Web Portal"));

            _ITEMS.Add(new cORG_TicketChannel("cd6f8eff-00d0-4086-8784-2b28dc0aced8", "Phone Call"));

        }

        public const string Email       = "4f3f86ee-fe28-4d90-b8d5-a2f2510ec0b0";    
        
        public const string WebPortal   = "89a2f93c-57e4-4b1a-8ba6-18b659f07ce6";

        public const string PhoneCall   = "cd6f8eff-00d0-4086-8784-2b28dc0aced8";
        
        public static List<cORG_TicketChannel> Items { get { return _ITEMS;} }
    }
}
