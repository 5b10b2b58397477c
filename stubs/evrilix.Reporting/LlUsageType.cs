// Stand-in for the report engine (see evrilix.Reporting.csproj): the licence kind the
// engine runs under.
namespace evrilix.Reporting
{
    public enum LlUsageType
    {
        Unknown,
        Source_Distribution_With_Run_Time_Fees,
        Client_Server_With_Run_Time_Fees
    }
}
