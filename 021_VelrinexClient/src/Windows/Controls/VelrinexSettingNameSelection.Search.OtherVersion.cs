/*
 * Loads setting objects through the server connector for the control's current type and search
 * term. It replaces the held list with the results sorted by name and reapplies the local filter.
 * No query is sent when there is no online connector or tag type, or when a tag-type search has no
 * term.
 */
using Common.WPF.Helpers.HelperClasses;
using DevExpress.Mvvm;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    {
        /// <summary>
        /// Handles a change of the selected setting.
        /// </summary>
        /// <param name="setting"> The setting </param>
        public delegate void ItemSelectionChangedDelegate(SettingObjectModel setting);

        private async Task Search(bool force = false)
        {
            if (this.Connector == null || this.Connector.IsOffline || this.TagType == null)
            {
                return;
            }

            var currentSettingType = this.Type;
            // Tag and CustomTag searches need a term; a null or empty SearchTerm leaves the
            // current list untouched.
            if ((currentSettingType == SettingType.Tag || currentSettingType == SettingType.CustomTag) && string.IsNullOrEmpty(this.SearchTerm))
            {
                return;
            }

            // Property values are copied to locals before the await.
            var serverConnector = this.Connector;
            var restrictSearch = this.RestrictSearchToSettingType;
            var settingSearch = this.SettingSearchString;
            var searchTerm = this.SearchTerm;
            List<SettingObjectModel> settings = new();
            var settingType = this.Type;
            // SelectedTagType wins; TagType, checked non-null above, is the fallback.
            var tagType = this.SelectedTagType ?? this.TagType;

            IEnumerable<SettingObjectModel> result;
            if (restrictSearch)
            {
                result = await this.Connector.SearchSettingObjectsAsync(settingSearch, tagType, settingType, force);
            }
            else
            {
                // An explicit setting search string wins; otherwise a null term becomes an empty
                // string.
                var tagSearch = settingSearch ?? serverConnector.GetTagSearchString(string.IsNullOrEmpty(searchTerm) ? "" : searchTerm);
                result = await serverConnector.GetCustomTagValueInformationAsync(tagSearch, tagType, settingType, force, displayError: true);
            }

            settings.AddRange(result);
            // Clearing first replaces rather than merges, so results B, A become A, B.
            this.settingObjects.Clear();
            this.settingObjects.AddRange(settings.OrderBy(sm => sm.Name));
            this.filterText = restrictSearch ? settingSearch : this.SearchTerm;
            this.ApplyFilter();
        }
    }
}
