// Stand-in for the report engine (see evrilix.Reporting.csproj): where a print goes.
namespace evrilix.Reporting
{
    public enum LlPrintMode
    {
        Normal,
        Preview
    }
}
