/*
 * Contract for controls that offer an asynchronous ShowSettings call.
 */
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public interface IDesktopUserControlWithSettings
    {
        Task ShowSettings();
    }
}
