/*
 * Opens a detail view for a database object on this desktop and decides which view guid and design
 * to pass to DetailViewLogicNew.OpenDetailView. It closes desktop extensions, fills in missing
 * parent linkage from the sender, and preloads the object's collection into the cache. It then
 * tries, in order, a matching open view from OpenViewLookup, an existing detail view, and finally
 * a design resolved through OptionHandler. ViewPositions.Update runs before each of these three
 * opens.
 */
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        public async Task<VelrinexDetailViewEx> OpenDetailForObject(cDatabaseObject? @object, string parentGuid, string parentGuidFieldName, object? sender, bool forceCreateNew, bool isEmbedded, SettingObjectModel? design)
        {
            var existingExtensions = DesktopExtensionLogic.GetPossibleExtensions(this);

            // Embedded opens leave existing extensions open.
            if (existingExtensions.Any() && !isEmbedded)
                DesktopExtensionLogic.CloseExtensions(this);

            if (String.IsNullOrEmpty(parentGuid) && String.IsNullOrEmpty(parentGuidFieldName))
            {
                VelrinexDetailViewEx? hit = sender as VelrinexDetailViewEx;
                // Parent linkage is inferred only when the sender is a detail view of another
                // collection, e.g. sender on collection A and object in collection B: B is looked
                // up among A's child collections.
                if (hit != null && hit.CurrentObject.Collection != @object.Collection)
                {
                    //Look in database to load the parent guid
                    cChildDatabaseObjects? dbs = await DatabaseObjectLogic.GetChildObjects(Connector, hit.CurrentObject.Collection);
                    if (dbs != null && dbs.ContainsKey(@object.Collection))
                    {
                        // The child definition gives the link field, and the sender's active
                        // record supplies the parent guid.
                        parentGuidFieldName = dbs[@object.Collection].parentguidfieldname;
                        parentGuid = hit.ActiveGUID;
                    }
                }
            }

            await DesktopCacheLogic.PreloadCollection(cacheManager, @object.Collection, false, null);

            var openView = OpenViewLookup.Find(defaultState, @object.Collection);
            if (openView != null)
            {
                ViewPositions.Update();
                // A matching open view supplies its own guid, and isEmbedded is passed as false
                // whatever the caller asked.
                return await DetailViewLogicNew.OpenDetailView(this, @object, parentGuid, parentGuidFieldName, sender, openView.Guid, false, design, false);
            }

            VelrinexDetailViewEx? existingView = null;
            // forceCreateNew skips the search, so a new view is always built.
            if (!forceCreateNew)
                existingView = await FindDetailView(@object, true, true);
            if (existingView != null)
            {
                ViewPositions.Update();
                return await DetailViewLogicNew.OpenDetailView(this, @object, parentGuid, parentGuidFieldName, sender, String.Empty, false, design, false);
            }

            string? guid;
            // Without a design, the collection's design is fetched; with one, that specific design
            // is resolved.
            if (design == null)
                guid = (await OptionHandler.GetObjectDesign(Connector, @object.Collection, true, true, "A4: cVelrinexDesktop.OpenDetailForObject")).Guid;
            else
                guid = (await OptionHandler.GetObjectDesignModel(Connector, @object.Collection, design.Guid)).Guid;

            if (String.IsNullOrEmpty(guid))
            {
                design = await OptionHandler.GetDefaultObjectDesign(Connector, @object.Collection);
                guid = design?.Guid;
            }

            // If the default design also has no guid, the view opens with an empty guid and no
            // design.
            if (String.IsNullOrEmpty(guid))
            {
                design = null;
                guid = String.Empty;
            }

            ViewPositions.Update();
            // Only this path forwards the caller's isEmbedded flag.
            return await DetailViewLogicNew.OpenDetailView(this, @object, parentGuid, parentGuidFieldName, sender, guid, isEmbedded, design, false);
        }
    }
}
