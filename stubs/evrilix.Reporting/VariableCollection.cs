// Stand-in for the report engine (see evrilix.Reporting.csproj): the variables a report can
// print, each with its value; a name added again takes the new value.
using System.Collections.Generic;

namespace evrilix.Reporting
{
    public class VariableCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name] => values.TryGetValue(name, out object value) ? value : null;

        public int Count => values.Count;

        public void Add(string name, object value)
        {
            values[name] = value;
        }
    }
}
