// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the cell a
// spreadsheet function is evaluated for; the callers read nothing of it.
namespace DevExpress.Spreadsheet.Functions
{
    public class EvaluationContext
    {
    }
}
