// Stand-in for the report engine (see evrilix.Reporting.csproj): the progress box shown while
// printing.
namespace evrilix.Reporting
{
    public enum LlBoxType
    {
        None,
        EmptyWait
    }
}
