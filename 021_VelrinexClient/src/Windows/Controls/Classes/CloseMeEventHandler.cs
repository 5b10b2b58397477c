/*
 * Delegate for handlers that receive a sender and CloseMeEventArgs.
 */
namespace Velrinex.Client.Windows.Controls.Classes
{
    public delegate void CloseMeEventHandler(object sender, CloseMeEventArgs e);
}
