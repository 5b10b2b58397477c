// Stand-in for the report engine (see evrilix.Reporting.csproj): the engine's low-level API.
namespace evrilix.Reporting
{
    public class LlCore
    {
    }
}
