// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what a spreadsheet
// function takes or gives back.
namespace DevExpress.Spreadsheet.Functions
{
    public enum ParameterType
    {
        Value
    }
}
