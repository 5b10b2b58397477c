/*
 * Sets up the desktop view and opens further desktop pages. Init runs only once per control: it
 * builds a DesktopMenu, places it in the grid, registers two click handlers on it through
 * eventBindingRegister, makes it a tab and the main content, loads it, then collapses the
 * navigation buttons, with a spinning wheel shown throughout. OpenDesktopPageAsync asks the main
 * window for a new tab and desktop, can set that tab's header, and logs before and after.
 */
using System;



using System.Text;


using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;





using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls;





public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
{


    public async Task Init()
    {
        // DesktopMenu doubles as the initialized flag, so a second call returns at once without
        // adding a second menu or duplicate handlers.
        if (this.DesktopMenu != null)
        {
            return;
        }

        try
        {
            // The finally block stops the wheel even if creating or loading the menu throws.
            this.StartSpinningWheel();

            #region MENU
            this.DesktopMenu =
                new DesktopMenu(this._mainWindow, this, this.Connector);
            #endregion

            this.GridDesktop.Children.Add(this.DesktopMenu);

            // Event names come from NameLookup by numeric key, and both handlers attach to the
            // same menu instance.
            this.eventBindingRegister.AddHandler<DesktopMenuClickEventArgs>(this.DesktopMenu, NameLookup.GetString(201282, NameLookup.ResourceSet), new System.Action<object, DesktopMenuClickEventArgs>(this.OnDesktopMenuClick));

            this.eventBindingRegister.AddHandler<DesktopMenuClickEventArgs>(this.DesktopMenu, NameLookup.GetString(201334, NameLookup.ResourceSet), new System.Action<object, DesktopMenuClickEventArgs>(this.Menu_OnClick));

            this.AddTab(this.DesktopMenu);

            // The menu becomes the main content before LoadAsync, so it is already shown while its
            // data loads.
            await this.SetMainContent(this.DesktopMenu);

            // The menu's groups and tiles are built from the server's table groups (ShowMenu), its task
            // refresh started and the organizer loaded.
            await this.DesktopMenu.LoadAsync();

            #region Button Backgrounds
            // These buttons are hidden only after a successful load; if loading throws, they keep
            // their previous visibility.
            this.ButtonBackV2.Visibility = Visibility.Collapsed;
            this.ButtonForwardV2.Visibility = Visibility.Collapsed;
            this.ButtonHomeV2.Visibility = Visibility.Collapsed;
            this.ButtonCloseDesktopTab.Visibility = Visibility.Collapsed;
            this.ButtonRefreshV2.Visibility = Visibility.Collapsed;
            #endregion

        }
        finally
        {
            this.StopSpinningWheel();
        }

    }

    /// <summary>
    /// Passes null editOptions to the overload below, which returns a VelrinexDesktop exposed here
    /// as IParent.
    /// </summary>
    public async Task<Velrinex.Client.Controls.Dashboard.Interfaces.IParent> OpenDesktopPageAsync(string header)
        => await this.OpenDesktopPageAsync(header, null);

    [Obsolete("use OpenDesktopPageAsync")]
    public async Task<VelrinexDesktop> OpenDesktopPageAsync(string header, EditOptions editOptions)
    {
        #region

        this.Log(NameLookup.GetString(201398, NameLookup.ResourceSet), null, NameLookup.GetString(201476, NameLookup.ResourceSet));

        var parent =
            await this.MainWindow.CreateNewTabAndDesktop(false, editOptions);

        // With a null header, the new tab keeps whatever header CreateNewTabAndDesktop gave it.
        if (header != null)
        {
            parent.SetTabItemHeader(new TabItemHeaderEventArgs { Header = header });
        }
        this.Log(NameLookup.GetString(201512, NameLookup.ResourceSet), null, NameLookup.GetString(201476, NameLookup.ResourceSet));

        return parent;

        #endregion


    }
}
