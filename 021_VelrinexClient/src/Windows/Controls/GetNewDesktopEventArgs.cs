/*
 * Event data carrying a single VelrinexDesktop; Desktop has a public setter, so either the code
 * raising the event or a handler can fill it in, and it reads null until something assigns it.
 */
using System;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.ControlsV2;

namespace Velrinex.Client.Windows.Controls
{
    public class GetNewDesktopEventArgs : EventArgs
    {
        private VelrinexDesktop _desktop;
        public VelrinexDesktop Desktop
        {
            get { return _desktop; }
            set { _desktop = value; }
        }
    }

}
