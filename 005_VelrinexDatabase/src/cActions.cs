/*
 * Stores actions by string key; Item looks one up and returns null when none matches.
 */
using Velrinex.Types;

namespace Velrinex.Database
{
    public class cActions : SafeDictionary<string, cAction>
    {

        public cAction Item(string name)
        {
            return TryGetValue(name, out var action) ? action : null;
        }

        public cActions()
        {

        }

    }
}
