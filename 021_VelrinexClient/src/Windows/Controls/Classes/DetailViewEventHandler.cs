/*
 * Delegate for handlers that receive a sender and DetailViewEventArgs.
 */
namespace Velrinex.Client.Windows.Controls.Classes
{
    public delegate void DetailViewEventHandler(object sender, DetailViewEventArgs e);
}
