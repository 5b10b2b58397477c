using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A page the desktop shows as its main content; the desktop has it refresh itself when it is
    /// shown again in place of another element (SetMainContent).
    /// </summary>
    public interface IPage
    {
        Task Refresh();
    }
}
