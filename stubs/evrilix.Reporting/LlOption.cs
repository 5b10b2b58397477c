// Stand-in for the report engine (see evrilix.Reporting.csproj): the engine's options that
// the callers set.
namespace evrilix.Reporting
{
    public enum LlOption
    {
        NoPrintJobSupervision,
        SuppressTaskbarButtonProgressState,
        NoFileVersionUpgradeWarning
    }
}
