// Stand-in for the report engine (see evrilix.Reporting.csproj): the kind of a data field.
namespace evrilix.Reporting
{
    public enum LlFieldType
    {
        Data
    }
}
