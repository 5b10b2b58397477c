using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// An element whose content loads in the background; the desktop waits for Context to finish
    /// when it shows the element again in place of another one (SetMainContent).
    /// </summary>
    public interface IHasContext
    {
        Task Context { get; }
    }
}
