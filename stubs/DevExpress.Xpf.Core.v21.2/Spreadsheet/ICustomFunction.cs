// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a function the
// program adds to a spreadsheet.
namespace DevExpress.Spreadsheet.Functions
{
    public interface ICustomFunction : IFunction
    {
    }
}
