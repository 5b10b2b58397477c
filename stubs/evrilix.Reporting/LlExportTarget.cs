// Stand-in for the report engine (see evrilix.Reporting.csproj): the formats an export
// writes.
namespace evrilix.Reporting
{
    public enum LlExportTarget
    {
        Pdf,
        Tiff
    }
}
