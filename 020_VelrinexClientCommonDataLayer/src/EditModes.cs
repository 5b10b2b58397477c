/*
 * Lists three edit modes: Regular, NewTab and NewWindow.
 */
namespace Velrinex.Client.Common.DataLayer
{
    public enum EditModes
    {
        Regular,
        NewTab,
        NewWindow
    }
}
