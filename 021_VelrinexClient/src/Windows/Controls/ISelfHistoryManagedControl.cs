/*
 * Control that reports through CanGoBack whether it can navigate back on its own.
 */
namespace Velrinex.Client.Windows.Controls
{
    public interface ISelfHistoryManagedControl
    {
        bool CanGoBack();
    }
}
