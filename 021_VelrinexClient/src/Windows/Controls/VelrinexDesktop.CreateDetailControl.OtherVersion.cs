/*
 * Opens a detail view for a VelrinexObject on the desktop by awaiting ShowDetailAsync and handing
 * back the view it produces.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Utils;


namespace Velrinex.Client.Windows.Controls {
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent  {
        /// <summary>
        /// ShowDetailAsync takes parentGuid and parentGuidFieldName ahead of sender and isEmbedded,
        /// so the arguments are reordered in the call below; swapping the two string arguments
        /// would still compile but would pass each value into the other's slot.
        /// </summary>
        [UsedByPlugins]
        public async Task<VelrinexDetailViewEx> CreateDetailControlAsync(VelrinexObject @object, Control sender, bool isEmbedded, string parentGuid, string parentGuidFieldName, SettingObjectModel design, bool forceCreateNew = false) {
            // All arguments are forwarded as given. When forceCreateNew is true, a fresh detail
            // view is requested instead of reusing one.
            var detailView = await ShowDetailAsync(@object, parentGuid, parentGuidFieldName, sender, isEmbedded, design, forceCreateNew);

            // The view comes back exactly as ShowDetailAsync produced it, so any setup the caller
            // needs afterwards must be done on the returned view.
            return detailView;
        }
    }
}
