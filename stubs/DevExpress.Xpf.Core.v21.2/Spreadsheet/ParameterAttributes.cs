// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): whether an argument
// of a spreadsheet function must be given.
namespace DevExpress.Spreadsheet.Functions
{
    public enum ParameterAttributes
    {
        Required
    }
}
