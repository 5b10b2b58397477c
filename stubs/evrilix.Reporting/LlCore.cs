// Stand-in for the report engine (see evrilix.Reporting.csproj): the engine's low-level API. It
// keeps the options and printers set for project files and counts the rows of the data bound to
// its ListLabel; it reads no project file.
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using evrilix.Reporting.DataProviders;

namespace evrilix.Reporting
{
    public class LlCore
    {
        readonly ListLabel owner;
        readonly Dictionary<LlOption, int> options = new Dictionary<LlOption, int>();
        readonly Dictionary<string, PrinterSettings> printers = new Dictionary<string, PrinterSettings>();

        internal LlCore(ListLabel owner)
        {
            this.owner = owner;
        }

        public LlLanguage Language { get; private set; }

        public void Init(LlLanguage language)
        {
            Language = language;
        }

        public void LlSetOption(LlOption option, int value)
        {
            options[option] = value;
        }

        public void LlSetPrinterInPrinterFile(LlProject project, string projectFile, PrinterSettings printerSettings, PageSettings pageSettings)
        {
            printers[projectFile] = printerSettings;
        }

        /// <summary>The fields and variables a project file uses; the stand-in reads none.</summary>
        public IEnumerable<string> LlGetUsedIdentifiers(string projectFile)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>The number of rows of the first table of the bound data.</summary>
        public Task<int> Data_GetMetaDataRowCountAsync()
        {
            ITable table = (owner.DataSource as IDataProvider)?.Tables.FirstOrDefault();
            return Task.FromResult(table?.Count ?? 0);
        }
    }
}
