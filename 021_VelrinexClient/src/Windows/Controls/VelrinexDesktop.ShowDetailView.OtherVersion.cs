/*
 * Opens a detail view for a data object, reusing an existing one unless a new one is forced, and
 * hands it the desktop's pending result, content and root grid. The object's definition is then
 * loaded through the view with a setting picked from the selected design or the given setting
 * name. Embedded views are returned right after loading; other views are shown or reactivated,
 * then the toolbar, quick settings, breadcrumb and module activation event are updated. Any
 * exception is logged and turns into a null result, and isTemplateApplied is reset on every exit.
 */
#region usings

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.DataLayer;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     Provides an implementation of a velrinex desktop user control
    ///     which is supposed to be dynamic configurated by a json string
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, ISpinningWheelContainer
    {
        /// <summary>
        ///     Show a detailview
        /// </summary>
        /// <param name="sender">Origin of the request</param>
        /// <param name="dataObject">Object to show</param>
        /// <param name="currentSetting">Setting to apply</param>
        /// <param name="selectedDesign">Design to load, if any</param>
        /// <param name="parentGuidFieldName">Name of the parent guid field</param>
        /// <param name="parentGuid">Guid of the parent object</param>
        /// <param name="isEmbedded">Is the detailview embedded?</param>
        /// <param name="forceCreateNew">Force the creation of a new detailview?</param>
        /// <returns>The detailview or null on failure</returns>
        public async Task<VelrinexDetailViewEx> ShowDetailView(object sender, ObjectViewModel dataObject, string currentSetting,
            DesignViewModel selectedDesign, string parentGuidFieldName, string parentGuid, bool isEmbedded, bool forceCreateNew = false)
        {
            this.Log(NameLookup.GetString(207828), null, NameLookup.GetString(207928));

            // Desktop extensions are closed only for non-embedded views, so embedding a view
            // leaves open extensions in place.
            if (DesktopExtensions.Any() && !isEmbedded)
                CloseDesktopExtensions();

            // A null definition becomes an empty string, so the string passed to LoadObjectAsync
            // below is never null.
            if (dataObject.Definition == null)
                dataObject.Definition = string.Empty;

            try
            {
                isTemplateApplied = true;

                SettingObjectModel loadedSetting = null;

                // When no design is selected, loadedSetting stays null and the setting choice
                // further down falls back to currentSetting or an empty string.
                if (selectedDesign != null)
                    loadedSetting = await Connector.LoadSettingAsync(dataObject.ObjectName, selectedDesign.Guid);

                // These are read from the desktop before the detail view is prepared and
                // activated, and are then handed to the view as its pending result, original
                // content and root grid.
                var pendingResult = ActiveControl?.PendingResult;
                var grid = RootGrid;
                var content = Content;

                isDragging = true;

                VelrinexDetailViewEx detailView = null;

                // With forceCreateNew set, the lookup is skipped, detailView stays null and a new
                // view is always created below.
                if (!forceCreateNew)
                    detailView = await GetDetailViewAsync(dataObject, false, false);

                PrepareDetailView();

                var isNew = detailView == null;

                if (isNew)
                    detailView = CreateDetailView(dataObject);

                detailView.PendingResult = pendingResult;
                detailView.OriginalContent = content;
                detailView.ParentGUIDFieldName = parentGuidFieldName;
                detailView.Sender = sender;
                detailView.ParentGUID = parentGuid;
                detailView.RootGrid = grid;
                detailView.IsEmbedded = isEmbedded;
                detailView.Initialize();

                SetActiveDetailView(detailView);

                // Only an exact empty string takes this branch; a null currentSetting goes to the
                // else branch. Example: currentSetting "A" with no design loads with "A", while a
                // loaded design's setting always wins over "A".
                if (currentSetting == string.Empty)
                {
                    if (loadedSetting == null)
                        dataObject.Definition = await detailView.LoadObjectAsync(dataObject.Definition, string.Empty);
                    else
                        dataObject.Definition = await detailView.LoadObjectAsync(dataObject.Definition, loadedSetting.Setting);
                }
                else
                {
                    // The dirty flag is cleared only when the requested setting differs from the
                    // one the view already has.
                    if (detailView.CurrentSetting != currentSetting)
                        detailView.isDirty = false;

                    // With no design loaded, SettingName is set to null.
                    detailView.SettingName = loadedSetting?.Name;

                    if (loadedSetting != null)
                        dataObject.Definition = await detailView.LoadObjectAsync(dataObject.Definition, loadedSetting.Setting);
                    else
                        dataObject.Definition = await detailView.LoadObjectAsync(dataObject.Definition, currentSetting);
                }

                // The caption is stored on the data object and also builds the layout of a new
                // view.
                var caption = GetObjectCaption(dataObject);
                dataObject.Caption = caption;

                // Embedded views return here, so they skip showing, toolbar and quick settings
                // updates, the breadcrumb entry and the activation event.
                if (isEmbedded)
                {
                    this.Log(NameLookup.GetString(207956), null, NameLookup.GetString(207928));

                    return detailView;
                }

                // New views are shown with their layout; reused views are activated and then
                // refreshed.
                if (isNew)
                {
                    await ShowNewDetailView(detailView, detailView.GetLayout(caption), dataObject, false);
                }
                else
                {
                    await ActivateDetailView(detailView, false);

                    detailView.Refresh();
                }

                // Both flags are cleared before the toolbar, quick settings and view
                // initialization run.
                isDragging = false;
                isTemplateApplied = false;

                await UpdateToolbarAsync(detailView, null);
                await UpdateQuickSettingsAsync(null, true);
                await detailView.InitializeAsync(false);

                var breadCrumbCaption = BreadCrumbCaption;

                // A breadcrumb entry is added only when BreadCrumbCaption is not null, and it
                // keeps the freshly loaded definition.
                if (breadCrumbCaption != null)
                    BreadCrumb.TagList.Add(new TagDetailViewModel
                    {
                        Owner = breadCrumbOwner, Header = breadCrumbCaption, Definition = dataObject.Definition
                    });

                // The connector is notified only when a handler is subscribed to ModuleActivated.
                if (ModuleActivated != null)
                {
                    ModuleActivated.Invoke(this, EventArgs.Empty);

                    await Connector.NotifyAsync(this, this, NameLookup.GetString(199064));
                }

                this.Log(NameLookup.GetString(207956), null, NameLookup.GetString(207928));

                return detailView;
            }
            catch (Exception ex)
            {
                // Failures are logged as errors and reported to the caller as null.
                this.Log(ex, null, true, global::Common.Logging.LogLevel.Error, NameLookup.GetString(207928));

                return null;
            }
            finally
            {
                // Runs on every exit, including the embedded early return and the exception path.
                isTemplateApplied = false;
            }
        }
    }
}
