/*
 * Routed-event arguments that name the VelrinexDesktop to close and carry a JumpToParent flag,
 * which is true unless the caller passes false.
 */
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public class CloseDesktopEventArgs : RoutedEventArgs
    {
        private bool m_JumpToParent;
        private VelrinexDesktop m_Desktop;

        /// <summary>
        /// The base RoutedEvent is left unset here, so whoever raises the event must assign it
        /// before calling RaiseEvent.
        /// </summary>
        public CloseDesktopEventArgs(VelrinexDesktop desktop, bool jumpToParent = true)
        {
            this.JumpToParent = jumpToParent;
            this.Desktop = desktop;
        }

        public bool JumpToParent
        {
            get => this.m_JumpToParent;
            set => this.m_JumpToParent = value;
        }

        public VelrinexDesktop Desktop
        {
            get => this.m_Desktop;
            set => this.m_Desktop = value;
        }
    }
}
