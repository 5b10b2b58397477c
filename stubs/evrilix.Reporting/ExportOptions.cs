// Stand-in for the report engine (see evrilix.Reporting.csproj): the option values of the
// next export; a value set again replaces the old one.
using System.Collections.Generic;

namespace evrilix.Reporting
{
    public class ExportOptions
    {
        readonly Dictionary<LlExportOption, string> values = new Dictionary<LlExportOption, string>();

        public string this[LlExportOption option] => values.TryGetValue(option, out string value) ? value : null;

        public void SetOption(LlExportOption option, string value)
        {
            values[option] = value;
        }
    }
}
