/*
 * Builds the grid's work menu: copy and select-all go straight to the grid view model, and
 * initialization links Lua desktop extensions to menu items. Loading first collects script names
 * from the list design's visible icons and its object desktop extensions, fetches the matching
 * extensions for the current record through the shared service, and wraps each one in a view model
 * whose command comes from the grid's extension runner. Linking then attaches each visible icon's
 * JSON and extension to the existing item of the same trimmed name. It also appends one new item
 * per extension named among the object desktop extensions, and raises PropertyChanged for Items.
 */
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Grid.Instruments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
    using Velrinex.Client.Common.Grid;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.VisibleIcon;
    using Velrinex.Client.Common.Utils.Helpers;
    using Newtonsoft.Json.Linq;

    public class GridWorkMenu : DatabaseObjectPresenterWorkMenuBase
    {
        /// <summary>
        /// The constructor passes a GridViewModel to the base, so this cast matches what was
        /// supplied.
        /// </summary>
        public GridViewModel ViewModel => (GridViewModel)base.ViewModel;
        
        public GridWorkMenu(GridViewModel gridViewModel) : base(gridViewModel)
        { 
        }

        protected override void CopyToClipboardImpl()
        {
            this.ViewModel.CopyToClipboard();
        }
        public override bool CanExecuteCopyToClipboard()
            => true;
        
        protected override void SelectAllImpl()
        {
            this.ViewModel.SelectAll();
        }
        public override bool CanExecuteSelectAll()
            => true;

        protected override async Task InitImpl()
        {
            // Loading must finish first, because linking reads LuaExtensionViewModelsAll and
            // LuaButtonViewModels, which loading sets.
            await this.CalcLuaExtensions();
            this.InitWorkMenuItemsAndLuaExtensions();
        }

        
        private void InitWorkMenuItemsAndLuaExtensions()
        {
            foreach (var vij in this.ViewModel
                         .Design.ValueParsed.ListDesign.VisibleIcons)
            {
                // Items are matched on the trimmed icon name, so an icon named "Print " links to
                // the item "Print"; the log line below still shows the untrimmed name.
                var name = vij.Name.Trim();
                var wmi = this.Items.FirstOrDefault(item => item.Name == name);
                if (wmi == null)
                {
                    Log.Debug(this, "No work menu item '" + name + "' found for visible icon '" + vij.Name + "'.", null, "Work menu");
                    // An icon without a matching item is only logged; no item is created for it.
                    continue;
                }
                
                wmi.LuaButtonJson = vij.Root;
                // An icon without a script name gets a null extension, and a script name with no
                // fetched extension also ends up as null.
                var devm = string.IsNullOrEmpty(vij.ScriptName)
                    ? null
                    : this.LuaExtensionViewModelsAll.FirstOrDefault(extension => extension.Name == vij.ScriptName);
                wmi.LuaExtension = devm;
            }

            // An extension linked to an icon above and also listed among the object desktop
            // extensions appears twice: once on the icon's item and once as a new item here.
            this.LuaButtonViewModels
                .Select(devm => new WorkMenuItem { LuaExtension = devm })
                .ForEach(this.AddMenuItemSorted);
            
            // Listeners are told once, after every link and addition is done.
            this.NotifyPropertyChanged(nameof(this.Items));
        }

        public List<DesktopExtensionViewModel> LuaExtensionViewModelsAll { get; private set; }
        public List<DesktopExtensionViewModel> LuaButtonViewModels { get; private set; }
        private async Task CalcLuaExtensions()
        {
            try
            {
                // Icons without a script name are dropped here, so they add no empty name to the
                // server request.
                var luaButtonScriptNamesJson = this.ViewModel.Design.ValueParsed.ListDesign.VisibleIcons
                    .Select(vij => vij.ScriptName)
                    .Where(scriptName => !string.IsNullOrEmpty(scriptName));
                var luaButtonScriptNames = this.ViewModel.Design.ValueParsed.ListDesign.ObjectDesktopExtensions;

                // Union removes duplicates; for example, object extensions ["A","B"] and icon
                // scripts ["B","C"] give ["A","B","C"], so a single request covers both sources.
                var allScriptNames = luaButtonScriptNames.Union(luaButtonScriptNamesJson)
                    .ToList();

                List<DesktopExtensionViewModel> luaExtensionViewModels = null;
                IEnumerable<DesktopExtensionViewModel> luaButtonViewModels = Enumerable.Empty<DesktopExtensionViewModel>();
                // With no names, the server is not called: the full list stays null and the button
                // list stays empty.
                if (allScriptNames.Any())
                {
                    // If the service returns null, the null-conditional leaves the list null and
                    // the preload step is skipped.
                    luaExtensionViewModels =
                        (await DesktopExtensionService.Instance.GetDesktopExtensionsByRecordAsync(allScriptNames, this.ViewModel.CurrentRecord.Key))
                        ?.Select(this.CreateLuaExtensionVm)
                        .ToList();
                    if (luaExtensionViewModels != null && luaExtensionViewModels.Any())
                    {
                        await DesktopExtensionScripts.PreloadAsync(
                            luaExtensionViewModels.Select(devm => devm.Model.Name),
                            DesktopExtensionService.Instance);
                        // Keeps only extensions named among the object desktop extensions, so an
                        // extension referenced only by an icon gets no item of its own; the query
                        // is deferred until ToList below.
                        luaButtonViewModels = luaExtensionViewModels.Where(devm => luaButtonScriptNames.Contains(devm.Name));
                    }
                }

                this.LuaExtensionViewModelsAll = luaExtensionViewModels;
                this.LuaButtonViewModels = luaButtonViewModels.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(this, ex, "Loading the desktop extensions failed.");
                // Rethrowing makes InitImpl fail before the linking step runs.
                throw;
            }
        }
        
        private void AddMenuItemSorted(WorkMenuItem wmi)
        {
            // Appends the item to the end of Items.
            this.Items.Add(wmi);
        }
        private DesktopExtensionViewModel CreateLuaExtensionVm(DesktopExtensionModel vm)
        {
            var devm = new DesktopExtensionViewModel(vm);
            // Each view model gets its command from the grid's runner, created for that model.
            devm.ExecuteCommand = this.ViewModel.DesktopExtensionRunner.CreateCommand(vm);
            return devm;
        }

        /// <summary>
        /// Raised when a member of the menu is replaced as a whole (the item list after linking).
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Another row became the primary selection: the items check again whether they can run.
        /// </summary>
        public void OnSelectedRowPrimaryChanged()
        {
            this.Refresh();
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The desktop extensions (Lua scripts) the server holds.
    /// </summary>
    internal sealed class DesktopExtensionService
    {
        /// <summary>
        /// A single instance is shared by every caller.
        /// </summary>
        public static DesktopExtensionService Instance { get; } = new DesktopExtensionService();

        /// <summary>
        /// The extensions of these names for the record's object; null when the server has none.
        /// </summary>
        public Task<IEnumerable<DesktopExtensionModel>> GetDesktopExtensionsByRecordAsync(IList<string> scriptNames, string databaseObjectGuid)
        {
            // The record key from the work menu is passed as the database object guid.
            return DesktopExtensionModel.GetExtensionsByNames(CoreObjectContainer.Connector, scriptNames, databaseObjectGuid);
        }
    }

    internal static class DesktopExtensionScripts
    {
        /// <summary>
        /// The extensions' scripts come with the extensions the service read, so nothing is left
        /// to load before they run.
        /// </summary>
        public static Task PreloadAsync(IEnumerable<string> scriptNames, DesktopExtensionService service)
        {
            return Task.CompletedTask;
        }
    }
}
