/*
 * Adds a desktop extension built from a setting record for the current object, reacts to layout
 * selection changes, loads a setting object for design mode and returns it as JSON, and sends
 * several UI events to the Lua extension editor. Extension adding runs in a fixed order: create
 * the record, load it by its new id, wrap it in a view model, then publish it on the desktop.
 */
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
        /// CreateAsync binds the new extension to the direct database object behind the current
        /// object's ID, and LoadAsync must follow because it needs the id that CreateAsync returns.
        /// </summary>
        public async Task AddExtensionToUI(SettingObjectModel settingModel)
        {
            DesktopExtensionModel extension = await DesktopExtensionService.CreateAsync(
                this.Database,
                settingModel.Id,
                this.Database.GetDirectObject(this.CurrentObject.ID));

            await DesktopExtensionService.LoadAsync(extension.Id, this.Database);

            VelrinexDesktop desktop = this.GetVelrinexDesktop();
            var viewmodel = new DesktopExtensionViewModel(extension);

            // The view model's Object is set before it joins the desktop's Extensions collection,
            // so the entry is complete when it appears there.
            viewmodel.Object = this.GetObject(extension);

            desktop.Extensions.Add(viewmodel);
        }

        #endregion

    

        /// <summary>
        /// Only closes the floating custom layout menu; nothing is saved or applied here.
        /// </summary>
        private async void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.FloatCustomLayoutMenu.IsOpen = false;
        }

        private void OnLayoutSelectionChanged2(object? sender, DevExpress.Xpf.LayoutControl.LayoutControlSelectionChangedEventArgs e)
        {
            SingletonHolder042.anLZAN2gR(StaticSelfHolder38.anLZAN2gR(this, StaticSelfHolder38.Instance01), SingletonHolder042.Instance16);

            // An empty selection returns here, so the closing call at the end of the method is
            // skipped as well.
            if (ElementCount(CollectionCaster.anLZAN2gR(e, CollectionCaster.fM1ZJIGe5r5)) == 0)
                return;

            // The selection is copied into a list kept in renderedElements; below, the whole list
            // and its first element are passed on separately.
            renderedElements = ((IEnumerable<FrameworkElement>)CollectionCaster.anLZAN2gR(e, CollectionCaster.fM1ZJIGe5r5)).ToList();
            if (renderedElements != null && renderedElements.Count > 0)
            {
                InstanceHolder145.anLZAN2gR(StaticSelfHolder38.anLZAN2gR(this, StaticSelfHolder38.Instance01), renderedElements, InstanceHolder145.Slot01);
                SelfInstanceHolderCc.anLZAN2gR(StaticSelfHolder38.anLZAN2gR(this, StaticSelfHolder38.Instance01), renderedElements[0], SelfInstanceHolderCc.SGjZJjSPiL3);
            }

            SingletonHolder042.anLZAN2gR(StaticSelfHolder38.anLZAN2gR(this, StaticSelfHolder38.Instance01), SingletonHolder042.Instance17);
        }

        /// <summary>
        /// Parses currentSetting into a setting object, switches the control into design mode, then
        /// serialises that same object back to JSON for the caller.
        /// </summary>
        public async Task<string> ShowAsync(
            string activeGuid, string currentSetting, bool updateActiveControls=false )
        {
            var currentSettingObject = await rW8AsRZaPGtbFYKukeKx.ipeZJuAnOuK(currentSetting);
           

            await this.ActivateDesignMode();

            var json = j5lVRGZKwiGIDBvJtwhk.ToJson(currentSettingObject);
            return json;
        }

        /// <summary>
        /// Explicit interface member; CheckTabForms runs synchronously with true, and an already
        /// completed task is returned.
        /// </summary>
        Task IDesktopUserControlWithSettings.ShowSettings()
        {
            DesktopMenu.CheckTabForms(this, true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// As async void, this handler and the two below cannot pass exceptions from
        /// OpenLuaExtensionEditor back to their caller.
        /// </summary>
        private async void FieldsSearchChanged()
        {
            await this.OpenLuaExtensionEditor();
        }

        private async void ActiveControlChangedSettingsHandler(object? sender, EventArgs? e)
        {
            await this.OpenLuaExtensionEditor();
            return;
        }

        private async void FieldTreeViewSelectField(object? sender, SelectFieldEventArgs e)
        {
            await this.OpenLuaExtensionEditor();
        }
}
}
