// Stand-in for the report engine (see evrilix.Reporting.csproj): the types of a designer
// function's parameters and result.
namespace evrilix.Reporting
{
    public enum LlParamType
    {
        All,
        Barcode,
        Bool,
        Date,
        Double,
        Drawing,
        String
    }
}
