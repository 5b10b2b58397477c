/*
 * Builds the main window's UI and reacts when a docked document panel becomes active. CreateUi
 * enables the window, loads data, creates a locked dashboard, fills it through the plugin object
 * parser, then opens a document panel and updates login info.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.IO;

namespace Velrinex.Client;

/// <summary>
/// Interaktionslogik für MainWindow.xaml
/// </summary>
public partial class MainWindowV2 : Window, Windows.Controls.Desktop.IMainWindowV2, INotifyPropertyChanged
{
    private async Task CreateUi()
    {
        this.IsEnabled = true;
        await this.LoadData(false);
        var dash = new Velrinex.Client.Windows.Controls.VelrinexDashboard(this.SPG, this.ActiveDesktop);
        // The layout is locked before the dashboard is stored and filled, so parsed content is
        // added to a locked layout.
        dash.Layout.IsLocked = true;
        this.dashboard = dash;
        await Common.ParserFactory.PluginObjectParser.Get(this.SPG, this.dashboard, Constants.Localization.Dashboard);
        await this.CreateDocumentPanel(true, null);
        this.UpdateLoginInfo();
    }

    private async void DeferWatcher_ItemActivated(object sender, DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs activatedArgs)
    {
        // Activations of dock items other than document panels are ignored.
        if (activatedArgs.Item is DevExpress.Xpf.Docking.DocumentPanel dc)
        {
            // A panel whose content is not a VelrinexDesktop is passed on as null.
            this.SetActivePanel(dc.Content as Velrinex.Client.Windows.Controls.VelrinexDesktop);
            await this.UpdateToolbar();
            // SPG can be null here, so the refresh is skipped then.
            if (this.SPG != null)
            {
                this.SPG.Refresh();
            }
        }
    }
}
