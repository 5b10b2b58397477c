/*
 * Places the dashboard named by a setting onto the main window's desktop. It fetches the setting's
 * desktop extension, loads its module, wraps it in a view model with a created view, then adds it
 * to the main container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings;

public partial class SettingsBar {
    private async void AddDashboardToDesktop(SettingObjectModel setting) {
        // Without a main window there is no container to add to, so nothing is fetched.
        if (MainWindow == null) return;

        var desktopExtension = await ServerConnector.GetDashboardDesktopExtensionAsync(
            setting.PropertyGuid, Owner);

        // The module is loaded before the view is created, so the view is only built for a loaded
        // extension.
        await desktopExtension.Module.LoadAsync(ServerConnector);

        var desktop = MainWindow.MainContainer;
        var viewModel = new DesktopExtensionViewModel(desktopExtension);
        viewModel.View = MainWindow.CreateDesktopExtensionView(desktopExtension);
        desktop.AddDesktopExtension(viewModel);
    }
}
