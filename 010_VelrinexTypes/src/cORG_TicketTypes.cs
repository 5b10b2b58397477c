/*
 * Fixed catalogue of four ticket types (Problem, Incident, Question, Task), kept in a shared list
 * built once by the static constructor, with string constants giving each type's GUID by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Types
{
    public abstract class cORG_TicketTypes
    {
        private static List<cORG_TicketType> _ITEMS;

        static cORG_TicketTypes()
        {
            _ITEMS = new List<cORG_TicketType>();
            
            _ITEMS.Add(new cORG_TicketType("fe517fa2-c92b-4e47-8cf0-0abe6fc78355", "Problem"));
            
            _ITEMS.Add(new cORG_TicketType("9e897ff5-ee63-4bea-9bb7-27fdff56ead8", "Incident"));

            _ITEMS.Add(new cORG_TicketType("d68b283a-4920-4249-9258-46342e6661ac", "Question"));

            _ITEMS.Add(new cORG_TicketType("e4c42496-1e8a-45ae-88f9-e2a9b03a6dea", "Task"));

        }

        /// <summary>
        /// Constants are inlined into calling code at compile time; keep each one equal to its list
        /// entry above.
        /// </summary>
        public const string Problem     = "fe517fa2-c92b-4e47-8cf0-0abe6fc78355";
        
        public const string Incident    = "9e897ff5-ee63-4bea-9bb7-27fdff56ead8";

        public const string Question    = "d68b283a-4920-4249-9258-46342e6661ac";

        public const string Task        = "e4c42496-1e8a-45ae-88f9-e2a9b03a6dea";

        public static List<cORG_TicketType> Items { get { return _ITEMS;} }
    }
}
