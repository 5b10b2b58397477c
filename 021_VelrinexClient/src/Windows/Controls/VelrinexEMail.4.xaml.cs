using Limilabs.Mail;
using Limilabs.Mail.Headers;
using Limilabs.Mail.MIME;
using Microsoft.Win32;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using static Velrinex.Common.ControlLayer.Overloads;

namespace Velrinex.Client.Windows.Controls {
    using Image = System.Windows.Controls.Image;

    /// <summary>
    /// Interaction logic for VelrinexEMail.xaml
    /// </summary>
    public partial class VelrinexEMail : UserControl, IDisposable {

        /// <summary>
        /// Gets the shared desktop menu and registers this panel as its caller. Being async void,
        /// any exception from GetDesktopMenu is not returned to the caller of Load.
        /// </summary>
        public async void Load(VelrinexDesktop desktop) {
            if (desktopMenu == null) {
                var result = await desktop.GetDesktopMenu();

                desktopMenu = result.Item1;
                // Item2 marks a freshly created menu. The object-command handler is attached only
                // then, so later loads do not add it a second time.
                if (result.Item2) {
                    desktopMenu.MenuControl.DesktopMenuDoObject += Desktop_DesktopMenuDoObject;
                }
            } else {
                desktopMenu = (await desktop.GetDesktopMenu()).Item1;
            }
            // Runs on every load, so each load makes this panel the menu's caller again.
            desktopMenu.MenuControl.SetCaller(this);
        }
    }
}
