// Stand-in for the report engine (see evrilix.Reporting.csproj): what an export writes:
// format, target file and project file.
namespace evrilix.Reporting
{
    public class ExportConfiguration
    {
        public ExportConfiguration(LlExportTarget target, string fileName, string projectFile)
        {
            Target = target;
            FileName = fileName;
            ProjectFile = projectFile;
        }

        public LlExportTarget Target { get; }

        public string FileName { get; }

        public string ProjectFile { get; }

        public bool ShowResult { get; set; }

        public bool ShowDialog { get; set; }
    }
}
