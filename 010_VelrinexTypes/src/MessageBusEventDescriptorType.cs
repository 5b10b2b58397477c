/*
 * Read-only holder for a message bus event descriptor: its GUID string, its display names keyed by
 * language code, and its code. The names dictionary is kept as given rather than copied.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class MessageBusEventDescriptorType
    {
        private readonly string m_guid;
        private readonly Dictionary<string, string> m_names;
        private readonly string m_code;


        public MessageBusEventDescriptorType(string guid, Dictionary<string, string> names, string code)
        {
            m_guid = guid;
            m_names = names;
            m_code = code;
        }
        public string Guid => m_guid;
        public Dictionary<string, string> Names => m_names;
        public string Code => m_code;
    }
}
