/*
 * Keys for button path icons: maximize, minimize, close, the two full-screen keys, check and
 * cancel.
 */
namespace Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels
{
    public enum ButtonPathIconKeys
    {
        Maximize,
        Minimize,
        Close,
        FullScreenKey,
        FullScreenMinimizeKey,
        CheckIconKey,
        CancelIconKey,
    }
}
