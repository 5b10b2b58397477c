using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Velrinex.Client.Common.Logging;
using Newtonsoft.Json.Bson;
using System.Diagnostics;
using Newtonsoft.Json.Converters;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, System.Windows.Markup.IComponentConnector
    {
        private async void BackToMainMenuClicked(object sender, RoutedEventArgs e)
        {
            await this.BackToMainMenu(e);
        }

        private async void SelectionDesktopExtensionsOnOpenEditor(SettingObjectModel? setting)
        {
            this.DeactivateExtension();

            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;

            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; }); 

            await this.OpenLuaExtensionEditor(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }

        private async Task ApplySettingAsync(SettingObjectModel? setting = null)
        {
            this.DeactivateExtension();
            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;

            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; });

            await this.OpenLuaExtensionEditor(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }

        private async Task LoadDataAsync()
        {
            await this.BackToMainMenu(new RoutedEventArgs());
        }

        private async Task UpdateViewAsync()
        {
            await this.OpenLuaExtensionEditor(null);
        }

        private async Task InitializeAsync2()
        {
            await this.OpenLuaExtensionEditor(null);
        }

        private async Task SaveChangesAsync()
        {
            await this.BackToMainMenu(new RoutedEventArgs());
        }

        private async void SelectionDesktopExtensionsOnItemSelectionChanged(SettingObjectModel? setting)
        {
            this.DeactivateExtension();
            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;
            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; }); 

            await this.AddExtensionToUI(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }
    }
}
