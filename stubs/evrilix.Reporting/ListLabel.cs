// Stand-in for the report engine (see evrilix.Reporting.csproj): the engine object a program
// designs, prints and exports reports with. A plain stand-in: it keeps the variables, options,
// project files and the bound data; printing and exporting read every row of the bound data and
// produce no output; the designer does not open.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using evrilix.Reporting.DataProviders;

namespace evrilix.Reporting
{
    public class ListLabel : IDisposable
    {
        public ListLabel()
        {
            Core = new LlCore(this);
        }

        public LlCore Core { get; }

        public VariableCollection Variables { get; } = new VariableCollection();

        public ExportOptions ExportOptions { get; } = new ExportOptions();

        public List<DesignerFunction> DesignerFunctions { get; } = new List<DesignerFunction>();

        public LlUsageType LicenseUsageType { get; set; }

        public LlLanguage Language { get; set; }

        public string UserName { get; set; }

        public bool SpacePagesSideBySide { get; set; }

        public bool AutoShowSelectFile { get; set; }

        /// <summary>The data bound last and its name.</summary>
        public object DataSource { get; private set; }

        public string DataMember { get; private set; }

        /// <summary>The project file loaded last.</summary>
        public string ProjectFile { get; private set; }

        /// <summary>The number of rows read by the last print or export.</summary>
        public int RowsRead { get; private set; }

        public void SetDataBinding(object dataSource, string dataMember)
        {
            DataSource = dataSource;
            DataMember = dataMember;
        }

        public void LoadFile(string projectFile)
        {
            ProjectFile = projectFile;
        }

        public void LoadLabel(string projectFile)
        {
            ProjectFile = projectFile;
        }

        public void AddBarcode(string name, string value)
        {
            Variables.Add(name, value);
        }

        public void ProjectRelease()
        {
            ProjectFile = null;
        }

        public void Design(string title, LlProject project, string projectFile, bool showFileSelect)
        {
            ProjectFile = projectFile;
        }

        public void Print(LlProject project, string projectFile, bool showFileSelect, LlPrintMode mode, LlBoxType boxType, string title, bool showPrinterDialog, string tempPath,
            PrinterSettings printerSettings = null, PageSettings pageSettings = null, bool showPreview = false)
        {
            ProjectFile = projectFile;
            ReadData();
        }

        public void PrintCurHitsL(LlProject project, string projectFile, string title, LlBoxType boxType, string tempPath)
        {
            Print(project, projectFile, false, LlPrintMode.Preview, boxType, title, false, tempPath);
        }

        public void PrintingSetLLProperty(LlProject project, string projectFile, int property, int value)
        {
        }

        public void Export(ExportConfiguration configuration)
        {
            ProjectFile = configuration.ProjectFile;
            ReadData();
        }

        public void Export(string format, string fileName, string arguments)
        {
            ReadData();
        }

        public void Dispose()
        {
            DataSource = null;
        }

        void ReadData()
        {
            RowsRead = 0;
            if (DataSource is not IDataProvider provider)
                return;
            foreach (ITable table in provider.Tables)
            {
                foreach (ITableRow row in table.Rows)
                {
                    foreach (ITableColumn column in row.Columns)
                        _ = column.Content;
                    RowsRead++;
                }
            }
        }
    }
}
