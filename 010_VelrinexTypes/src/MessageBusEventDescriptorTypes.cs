/*
 * Holds the two predefined message bus event descriptors, which the static constructor creates
 * once before the class is first used, and exposes them together through Items.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class MessageBusEventDescriptorTypes
    {
        public static MessageBusEventDescriptorType DatabaseEvent;
        public static MessageBusEventDescriptorType ServiceBusEvent;

        public static IEnumerable<MessageBusEventDescriptorType> Items
        {
            get
            {
                // Builds a new list on each read from the current field values. The fields are
                // public and writable, so reassigning one changes later results.
                return new List<MessageBusEventDescriptorType>(){ DatabaseEvent, ServiceBusEvent };
            }
        }
    
        static MessageBusEventDescriptorTypes()
        {
            DatabaseEvent = new MessageBusEventDescriptorType("3f6d746d-61e9-44d8-9fe2-eb4c098bf117", new Dictionary<string, string>() { { "de", "Database event" }, { "en", "Database event" } },
                "DATABASE_EVENT");
            ServiceBusEvent = new MessageBusEventDescriptorType("9be5c26f-5775-4b26-a9ab-f92cc014a51d", new Dictionary<string, string>() { { "de", "Service bus event" }, { "en", "Service bus event" } },
                "SERVICE_BUS_EVENT");
        }
    }
}
