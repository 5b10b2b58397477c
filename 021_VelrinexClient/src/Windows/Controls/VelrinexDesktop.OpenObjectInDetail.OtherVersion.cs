/*
 * Opens a database object in a detail view and returns the new view. Unless the open is embedded,
 * it first collapses any desktop extensions. When no parent link is given and the sender is a
 * detail view of another object, it takes the parent GUID and field name from that view's
 * child-object list. It then records one usage of the object and chooses a view name from a
 * default layout host, from an already open view, or from the design lookups. Every path ends in
 * VelrinexDetailViewEx.CreateAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Types;
using DevExpress.Xpf.Docking;
using System.Windows.Threading;


namespace Velrinex.Client.Windows.Controls
{
    #region Desktop

    public partial class VelrinexDesktop : UserControl, Velrinex.Client.Windows.Controls.Desktop.IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, Velrinex.Client.Windows.Basics.ISpinningWheelContainer
    {

        #region Methods
        #region OpenObjectInDetailEx

        /// <summary>
        /// The parentGuid and parentGuidFieldName parameters may be replaced locally when both
        /// arrive null or empty. The returned view is whatever CreateAsync produced on the chosen
        /// path.
        /// </summary>
        public async Task<VelrinexDetailViewEx> OpenObjectInDetailEx(cChildDatabaseObject obj, string parentGuid, string parentGuidFieldName, FutureObject sender, bool isEmbedded = false, Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel design = null, bool forceCreateNew = false)
        {

            this.LogDebug("Opening object in detail view", null, nameof(OpenObjectInDetailEx));

            // Embedded opens leave the desktop extensions as they are.
            if (this.DesktopExtensions.Any() && !isEmbedded)
            {
                this.CollapseDesktopExtensions();
            }

            // The parent link is inferred only when both values are missing. If either one is
            // supplied, both are passed on unchanged.
            if (String.IsNullOrEmpty(parentGuid) && String.IsNullOrEmpty(parentGuidFieldName))
            {

                VelrinexDetailViewEx parentDetailView = sender as VelrinexDetailViewEx;

                // Inference is skipped when the sender is not a detail view or shows an object of
                // the same name. For example, opening an object from a view of that same object
                // leaves the link empty.
                if (parentDetailView != null && parentDetailView.DatabaseObject.GetName() != obj.Name)
                {

                    cChildDatabaseObjects childObjects = await this.Desktop.GetChildDatabaseObjectsAsync(parentDetailView.DatabaseObject.GetName());

                    // If obj is not listed as a child of the sender's object, no link is set and
                    // both values stay empty.
                    if (childObjects != null && childObjects.ContainsKey(obj.Name))
                    {
                        parentGuidFieldName = childObjects[obj.Name].ParentGuidFieldName;
                        parentGuid = parentDetailView.ActiveGUID;
                    }
                }
            }

            // Tracking runs before any view is created, so the usage is counted even if creation
            // later throws.
            await this.usageTracker.TrackAsync(obj.Name, 1);

            // GetValueOrDefault yields null when no layout host is stored under the object name,
            // which selects the else branch.
            DesktopLayoutHost layoutHost = defaultState.GetValueOrDefault(obj.Name);

            VelrinexDetailViewEx ucVelrinexDetailView = null;

            if (layoutHost != null)
            {

                // This path ignores isEmbedded and forceCreateNew and passes false for both. The
                // view name comes from the host.
                ucVelrinexDetailView = await VelrinexDetailViewEx.CreateAsync(this, obj, parentGuid, parentGuidFieldName, sender, layoutHost.ViewName, false, design, false);
            }
            else
            {

                VelrinexDetailViewEx openDetailView = null;

                // With forceCreateNew, the lookup is skipped, openDetailView stays null, and the
                // design lookup below always runs.
                if (!forceCreateNew)
                {
                    openDetailView = await this.GetOpenDetailViewAsync(obj, true, true);
                }

                if (openDetailView != null)
                {

                    // When a view for obj is already open, the new one is created with an empty
                    // view name and no design resolution.
                    ucVelrinexDetailView = await VelrinexDetailViewEx.CreateAsync(this, obj, parentGuid, parentGuidFieldName, sender, String.Empty, false, design, false);
                }
                else
                {

                    cFieldNames fieldNameList = new cFieldNames();
                    fieldNameList.Add(cChildDatabaseObjectDesign.nOccurrenceType);

                    ServerConnectorDataTable dsDesigns = new ServerConnectorDataTable(this.Desktop, DatabasesNames.ChildObjectDesignDatabaseName, fieldNameList);

                    cFilter filter = new cFilter();

                    filter.Comparisons.Add(new cFilterComparison(cChildDatabaseObjectDesign.nTargetDatabase, eFieldComparison.Equal, this.Desktop.GetTargetDatabaseName(obj.Name)));
                    filter.Comparisons.Add(new cFilterComparison(cChildDatabaseObjectDesign.nViewType, eFieldComparison.Equal, cChildDatabaseObjectDesign.nViewTypeDetail));
                    filter.Comparisons.Add(new cFilterComparison(cChildDatabaseObjectDesign.nUser, eFieldComparison.Equal, this.Desktop.CurrentUser.Guid));
                    filter.Comparisons.Add(new cFilterComparison(cChildDatabaseObjectDesign.nByUser, eFieldComparison.Equal, cChildDatabaseObjectDesign.nByUserNo));

                    await dsDesigns.Open(filter, null);

                    //Get Name of the View

                    String viewName;

                    // A supplied design takes priority. Otherwise the detail-type design setting
                    // for the object gives the name.
                    if (design != null)
                    {
                        viewName = await this.Desktop.GetDesignViewNameAsync(obj.Name, design.Guid);
                    }
                    else
                    {
                        IObjectDesignSetting designSetting = await this.Desktop.GetObjectDesignSettingAsync(obj.Name, true, true, cChildDatabaseObjectDesign.nViewTypeDetail);
                        viewName = designSetting.ViewName;
                    }

                    // In this fallback the default design also replaces design, so it is the one
                    // passed to CreateAsync. If no default design exists, viewName becomes null.
                    if (String.IsNullOrEmpty(viewName))
                    {
                        design = await this.Desktop.GetDefaultDesignAsync(obj.Name);
                        viewName = design?.ViewName;
                    }

                    // The null or empty name is normalised to empty, and null is passed as the
                    // design, so a design without a view name is not applied.
                    if (String.IsNullOrEmpty(viewName))
                    {

                        viewName = String.Empty;
                        ucVelrinexDetailView = await VelrinexDetailViewEx.CreateAsync(this, obj, parentGuid, parentGuidFieldName, sender, viewName, isEmbedded, null, forceCreateNew);
                    }
                    else
                    {

                        ucVelrinexDetailView = await VelrinexDetailViewEx.CreateAsync(this, obj, parentGuid, parentGuidFieldName, sender, viewName, isEmbedded, design, forceCreateNew);
                    }
                }
            }

            this.LogDebug("Detail view opened", null, nameof(OpenObjectInDetailEx));

            return ucVelrinexDetailView;
        }

        #endregion
        #endregion

    }

    #endregion
}
