using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    /// <summary>
    /// A popup that does not stay above other applications' windows: WPF opens a popup as a
    /// topmost window, so once it is open its window is set back to not topmost (a suggestion or
    /// selection list then goes behind another program that the user switches to).
    /// </summary>
    public class NonTopmostPopup : Popup
    {
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            if (Child != null && PresentationSource.FromVisual(Child) is HwndSource hwndSource)
            {
                SetWindowPos(hwndSource.Handle, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
            }
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
