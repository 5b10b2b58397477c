// Stand-in for the report engine (see evrilix.Reporting.csproj): the languages of the engine's
// dialogs.
namespace evrilix.Reporting
{
    public enum LlLanguage
    {
        English,
        German,
        French,
        Russian,
        Dutch
    }
}
