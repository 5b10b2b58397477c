using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {

        #region extensions

        /// <summary>
        /// Creates a desktop extension for the current record from the given setting, loads it, and
        /// adds its view model to the user's desktop.
        /// </summary>
        public async Task AddExtensionToUI(SettingObjectModel settingModel)
        {
            DesktopExtensionModel extension = await DesktopExtensionService.CreateAsync(
                this.Database,
                settingModel.Id,
                this.Database.GetDirectObject(this.CurrentObject.ID));

            // Loads by the id returned from CreateAsync, so creation must finish first.
            await DesktopExtensionService.LoadAsync(extension.Id, this.Database);

            VelrinexDesktop desktop = this.GetVelrinexDesktop();
            var viewmodel = new DesktopExtensionViewModel(extension);

            viewmodel.Object = this.GetObject(extension);

            desktop.Extensions.Add(viewmodel);
        }

        #endregion

    }
}
