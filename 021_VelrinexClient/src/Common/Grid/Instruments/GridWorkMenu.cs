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
        public GridViewModel ViewModel => (GridViewModel)this.UntypedViewModel;
        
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

        /// <summary>
        /// Extensions must be loaded first, because the item linking below reads
        /// LuaExtensionViewModelsAll and LuaButtonViewModels, which CalcLuaExtensions sets.
        /// </summary>
        protected override async Task InitImpl()
        {
            await this.CalcLuaExtensions();
            this.InitWorkMenuItemsAndLuaExtensions();
        }

        
        private void InitWorkMenuItemsAndLuaExtensions()
        {
            foreach (var vij in this.ViewModel
                         .DatabaseObject.Json.ListDesigns.VisibleIconJsons)
            {
                // Matching uses the trimmed icon name against the item text, so surrounding spaces
                // in the list design still match. The log message shows the untrimmed name.
                var name = vij.Name.Trim();
                // Only the first item with this text is linked. Later items with the same text
                // keep their previous values.
                var wmi = this.WorkMenuItems.FirstOrDefault(item => item.Text == name);
                if (wmi == null)
                {
                    Log.Debug(this, "No work menu item '" + name + "' found for visible icon '" + vij.Name + "'.", null, "Work menu");
                    continue;
                }
                
                wmi.LuaButtonJson = vij.Json;
                // An empty icon Text clears any extension on the matched item. An unmatched script
                // name also leaves it null.
                var devm = string.IsNullOrEmpty(vij.Text)
                    ? null
                    : this.LuaExtensionViewModelsAll.FirstOrDefault(extension => extension.ScriptName == vij.Text);
                wmi.LuaExtensionViewModel = devm;
            }

            this.LuaButtonViewModels
                .Select(devm => new WorkMenuItem { LuaExtensionViewModel = devm })
                .ForEach(this.AddMenuItemSorted);
            
            // Items are added without a per-item change event, so the whole collection is
            // announced once here.
            this.NotifyPropertyChanged(nameof(this.WorkMenuItems));
        }

        public List<DesktopExtensionViewModel> LuaExtensionViewModelsAll { get; private set; }
        public List<DesktopExtensionViewModel> LuaButtonViewModels { get; private set; }
        private async Task CalcLuaExtensions()
        {
            try
            {
                var luaButtonScriptNamesJson = this.ViewModel.DatabaseObject.Json.ListDesigns.VisibleIconJsons
                    .Select(vij => vij.Text)
                    .Where(scriptName => !string.IsNullOrEmpty(scriptName));
                var luaButtonScriptNames = this.ViewModel.DatabaseObject.Json.ListDesigns.LuaButtonScriptNames;

                // Union drops duplicates, so a script named both in LuaButtonScriptNames and by an
                // icon is requested once. Example: ["A","B"] with icons ["B","C"] gives
                // ["A","B","C"].
                var allScriptNames = luaButtonScriptNames.Union(luaButtonScriptNamesJson)
                    .ToList();

                // Stays null when no script names exist or the service returns null.
                // LuaExtensionViewModelsAll is then null, while LuaButtonViewModels is always a
                // list, empty in that case.
                List<DesktopExtensionViewModel> luaExtensionViewModels = null;
                IEnumerable<DesktopExtensionViewModel> luaButtonViewModels = Enumerable.Empty<DesktopExtensionViewModel>();
                if (allScriptNames.Any())
                {
                    luaExtensionViewModels =
                        (await DesktopExtensionService.Instance.GetDesktopExtensionsByRecordAsync(allScriptNames, this.ViewModel.CurrentRecord.Key))
                        ?.Select(this.CreateLuaExtensionVm)
                        .ToList();
                    if (luaExtensionViewModels != null && luaExtensionViewModels.Any())
                    {
                        await DesktopExtensionScripts.PreloadAsync(
                            luaExtensionViewModels.Select(devm => devm.Model.ScriptName),
                            DesktopExtensionService.Instance);
                        // Only scripts listed in LuaButtonScriptNames become separate menu
                        // entries. Scripts named only by a visible icon's Text are reachable only
                        // through that icon's existing item.
                        luaButtonViewModels = luaExtensionViewModels.Where(devm => luaButtonScriptNames.Contains(devm.ScriptName));
                    }
                }

                this.LuaExtensionViewModelsAll = luaExtensionViewModels;
                this.LuaButtonViewModels = luaButtonViewModels.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(this, ex, "Loading the desktop extensions failed.");
                // The failure is logged here and then rethrown, so InitImpl fails and no menu
                // items are linked.
                throw;
            }
        }
        
        private void AddMenuItemSorted(WorkMenuItem wmi)
        {
            this.WorkMenuItems.Add(wmi);
        }
        private DesktopExtensionViewModel CreateLuaExtensionVm(DesktopExtensionModel vm)
        {
            var devm = new DesktopExtensionViewModel(vm);
            devm.ExecuteCommand = this.ViewModel.DesktopExtensionRunner.CreateCommand(vm);
            return devm;
        }
    }
}
