/*
 * Fills and responds to the settings bar's hierarchy and design lists. SetHierarchyTypes and
 * LoadSettingsAsync do their fetching on a thread-pool task. They then switch to the UI dispatcher
 * to refill the backing collections _lbHierarchies and _lvSettings and bind them as ItemsSource,
 * so the WPF controls are touched only on their own thread. The handlers then act on selections
 * and edits. Choosing a design sets the localizer's edit mode and passes it to every tile. The
 * editor handler opens a formula editor for a setting, and the delete handler removes grid columns
 * that match a setting's property name.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
        using System;
        using System.Collections.Generic;
        using System.Linq;
        using System.Reflection.Emit;
        using System.Threading.Tasks;
        using System.Windows;
        using System.Windows.Controls;
        using DevExpress.Xpf.Core;
        using Velrinex.Client.Common.Logging;
        using Velrinex.Client.Controls.Dashboard.Interfaces;
        using Velrinex.Client.Controls.Dashboard.Models;
        using Velrinex.Client.Windows.Controls;
        using Velrinex.Database;
        using static Velrinex.Client.Windows.Controls.VelrinexTileControl.TileLayoutWrapperControl;
        using System.Windows.Controls.Primitives;
        using DevExpress.Xpf.Grid;
        using Velrinex.Client.Windows.DataLayer;
        using Velrinex.Types;
        using Velrinex.Client.Common.DataLayer;
        using Velrinex.Client.Controls.Dashboard.Extensions;
        using static Velrinex.Client.Common.IO.FileSystemWatcher;

public partial class SettingsBar
    {
        /// <summary>
        /// Runs the script component named REL_RELATED and turns its hierarchyTypes register into
        /// one VelrinexHierarchyTypeModel per additional register. If the script is not found, the
        /// action returns null, or no tile field control is set, the hierarchy list is left as it
        /// was.
        /// </summary>
        public async Task SetHierarchyTypes()
        {
            await Task.Run(async () =>
                           {
                               var script = await DataLayerManager.DlManager.GetScriptComponentByName("REL_RELATED");

                               var hierarchies = new List<VelrinexHierarchyTypeModel>();

                               if (script != null)
                               {
                                   var res = await DataLayerManager.DlManager.DoScriptComponentAction(script.Name, String.Empty);

                                   // If the result has no hierarchyTypes register, the dispatcher
                                   // step below still runs, so the list box is cleared and rebound
                                   // as an empty list.
                                   if (res != null && _tileFieldControl != null)
                                   {
                                         var fields = res.Register.FirstOrDefault(a => a.RegisterName == "hierarchyTypes");

                                         if (fields != null)
                                         {
                                             // The register value is cast directly, so a value of
                                             // another type throws InvalidCastException, which is
                                             // not caught here and comes out of the returned task.
                                             var source =
                                                 (cObjectList<cChildDatabaseObject>)fields.Value;

                                             // Root and detail entries are both looked up by the
                                             // root tile field's ViewSettingsID, and each lookup
                                             // yields null when no entry matches.
                                             var rootField = source.FirstOrDefault(b => b.ID == _tileFieldControl.RootTileField?.ViewSettingsID);
                                                 
                                             // Each additional register becomes one model named
                                             // after that register, and all of them share the same
                                             // root list and root entry; three additional
                                             // registers give three models.
                                             foreach (var entry in fields.AdditionalRegisters)
                                             {
                                                 var objHierarchy =
                                                     (cObjectList<cChildDatabaseObject>)entry.Value;
                                                 var detailObj = objHierarchy.FirstOrDefault(b => b.ID == _tileFieldControl.RootTileField?.ViewSettingsID);

                                                 hierarchies.Add(new VelrinexHierarchyTypeModel(entry.RegisterName,
                                                                                              rootField,
                                                                                              source,
                                                                                              detailObj,
                                                                                              objHierarchy));
                                             }
                                         }

                                         // Switches to the list box's dispatcher because
                                         // _lbHierarchies is bound to lbHierarchy.
                                         await lbHierarchy.Dispatcher.InvokeAsync(() =>
                                                                         {
                                                                                // Clearing and re-adding keeps the same collection
                                                                                // instance, so repeated calls replace the items
                                                                                // rather than append to them.
                                                                                _lbHierarchies.Clear();
                                                                                foreach (var hierarchy in hierarchies)
                                                                                {
                                                                                    _lbHierarchies.Add(hierarchy);
                                                                                }

                                                                                lbHierarchy.ItemsSource = _lbHierarchies;

                                                                                if (_settings != null)
                                                                                {
                                                                                    // Stores the currently selected hierarchy as JSON in
                                                                                    // the settings; with no selection the setting
                                                                                    // becomes null.
                                                                                    var localHierarchy = (VelrinexHierarchyTypeModel)lbHierarchy.SelectedItem;
                                                                                    _settings.HierarchySetting = localHierarchy?.ToOptJson();
                                                                                }

                            

                                                                         }); 
                                             
                                                                 
                                   }
                               }
                           });
        }
         /// <summary>
         /// True when the object's database type equals the grid's default database type.
         /// </summary>
         private bool MatchesFieldFilter(cChildDatabaseObject a) => 
             a.DatabaseType() == this.GridControl.DefaultDatabaseType;

         private async void OnHierarchySelectionChangedAsync(object a, SelectionChangedEventArgs b)
         {
             // Sender must be a VelrinexSettingNameSelection whose selected register is a
             // SettingObjectModel; otherwise the next lines throw NullReferenceException.
             var item = a as VelrinexSettingNameSelection;

             var theme = item.SelectedRegister as SettingObjectModel;

             fields.RemoveAll(c => c.FieldName == theme.PropertyName);
         }

         /// <summary>
         /// Collects every register of every entry in _tfFields, searches their inherited registers
         /// and keeps those whose PPK is #FIELD#. It drops three setting types before filling
         /// lvDesigns. Any exception is shown through VelrinexLogging instead of being rethrown, so
         /// the returned task completes normally.
         /// </summary>
         private async Task LoadSettingsAsync()
         {
             await Task.Run(async () =>
                            {
                                try
                                {
                                    var registers = _tfFields.SelectMany(a => a.Register).ToList();

                                    var themes = await registers.SearchForInheritedRegisters();
                                    var designs = themes.Where(a => a.PPK == "#FIELD#").ToList();

                                    // RemoveAll works in place on the list made by ToList, so
                                    // themes itself is unchanged.
                                    designs.RemoveAll(a => a.PType == cSetting.UNIVERSAL_XAML);
                                    designs.RemoveAll(a => a.PType == cSetting.USER_COLUMN_FILTERS);
                                    designs.RemoveAll(a => a.PType == cSetting.TILE_FIELD_TABFILTER);

                                    // Switches to this control's dispatcher since _lvSettings
                                    // backs lvDesigns.
                                    await Dispatcher.InvokeAsync(() =>
                                                  {
                                                        _lvSettings.Clear();
                                                        foreach (var d in designs)
                                                        {
                                                            _lvSettings.Add(d);
                                                        }

                                                        lvDesigns.ItemsSource = _lvSettings;
                                                  });
                                }
                                catch (Exception ex)
                                {
                                    VelrinexLogging.ShowException(ex);
                                }
                      });
         }

         private async void OnDetailSelectionChangedAsync(object a, SelectionChangedEventArgs b)
         {

                SettingObjectModel selectedRegister =
                             (SettingObjectModel)lvDesigns.SelectedItem;
                     
                 
                 // Editing is on only when globalized features are enabled and the design's first
                 // register comes from system 1 for shared settings or from system 2 for
                 // user-specific ones. For example, a user-specific setting whose SystemID is 1
                 // gives false. A null selection or an empty register list also gives false,
                 // because the null-conditional chain then compares null with the number.
                 _localizer.IsEdit = _globalizedFeatures && ((!_userSpecificSetting &&
                        selectedRegister?.Register.FirstOrDefault()?.Database.SystemID == 1) ||
                       (_userSpecificSetting && selectedRegister?.Register.FirstOrDefault()?.Database.SystemID == 2));

                 if (_tileFieldControl != null)
                 {
                     // Every tile gets the same localizer instance, so the IsEdit value just set
                     // applies to all of them.
                     foreach (var tile in _tileFieldControl.Tiles)
                     {
                         tile.SetLocalizer(_localizer);
                     }
                 }  
                 

         }

         private async void SelectionExpressionFieldsOnOpenEditor(SettingObjectModel setting)
         {
                // Takes the editable default registers of the current script from a new
                // ScriptEditorLoader.
                var register =
                new ScriptEditorLoader()
                    .CurrentScript?
                    .GetEditableDefaultScriptRegisters();

                     // Every register named by cSettingsLibrary.FILTER_FIELD is taken out of the
                     // list given to the editor.
                     if (register.FirstOrDefault(a => a.RName == cSettingsLibrary.FILTER_FIELD) != null)
                     {
                        register.RemoveAll(a => a.RName == cSettingsLibrary.FILTER_FIELD);   
                     }
                 
                     // The editor receives four things: the formula helper's lookup fields wrapped
                     // as ComponentScriptListField, the grid's default scripts that have a
                     // PPKHELPER value, the filtered registers and the setting's current value.
                     var editor = new ExcelLikeFormulaEditor(
                         this
                                                                       .GridControl
                                                                       .CExcelFormulaHelper
                                                                       .CurrentFormulaHelper.FieldLookup.ListFields
                                                                       .Select(
                                                                               a => (ValueAssistField)new ComponentScriptListField(a.Value))
                                                                       .ToList(),
                                                                   this.GridControl.DefaultScripts
                                                                        .Where(a => !a.PPKHELPER.FieldIsNullOrEmpty()).ToList(),
                                                                   register,
                                                                   setting.Value);
         
                     
                 
                     editor.SetValues(setting);
                     // The editor is shown inside EditorGrid, and a back button is then added to
                     // the selection tab's content container.
                     EditorGrid.Children.Add(editor);

                     var panel = SelectionExpressionFields.DxTab
                                                          .GetTabContentContainer();
                            
                     panel.Children.Add(new EditorBackButton());
         }

         private void SelectionExpressionFieldsItemDeleted(object sender, RoutedEventArgs e)
         {
                var selection = sender as VelrinexSettingNameSelection;
                // Sender must be a VelrinexSettingNameSelection holding a SettingObjectModel;
                // otherwise this throws NullReferenceException.
                var setting = selection.SelectedRegister as SettingObjectModel; 
                
                 // Removes every grid column whose FieldName equals the setting's PropertyName;
                 // nothing is removed when no column matches.
                 this.GridControl.Grid.Columns.RemoveAll(c => c.FieldName == setting.PropertyName);
         }
    }
}
