// Stand-in for the report engine (see evrilix.Reporting.csproj): the kinds of report project.
namespace evrilix.Reporting
{
    public enum LlProject
    {
        List,
        Label
    }
}
