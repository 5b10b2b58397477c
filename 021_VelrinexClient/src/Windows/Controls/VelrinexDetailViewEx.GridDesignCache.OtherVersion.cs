/*
 * Keeps a per-control cache of grid design settings in detailGridSettings, keyed by database
 * object name plus grid name. ParseGridSettingsJson fills that cache from a layout JSON, and
 * UpdateCachedDetailGridDesign inserts or updates one entry afterwards. Both use FindGridSetting,
 * so an object and grid pair has at most one entry. The file also empties the attachment
 * collection and shortens text for display.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private DetailGridSettingObjectModel? FindGridSetting(string objectName, string gridName)
        {
            // Returns the first entry whose object and grid names both match, or null. A null
            // objectName matches only entries whose object name is also null.
            return detailGridSettings.Find(setting => setting.GridDatabaseObject == objectName && setting.GridName == gridName);
        }

        private void ParseGridSettingsJson(string fromJson)
        {
            // Empty input empties the cache, but input without "layouts" leaves it unchanged.
            if (string.IsNullOrEmpty(fromJson))
            {
                detailGridSettings.Clear();
                return;
            }

            var root = new JsonElement(fromJson).Elements;
            if (!root.Exists("layouts"))
            {
                return;
            }

            var layouts = root["layouts"].Elements;
            foreach (IJsonElement json in layouts)
            {
                // Each layout entry is re-read from its own string value before its properties are
                // accessed.
                json.ReadToken((string)json.Value);

                var layoutType = json.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort("type")].ValueString;
                // Only grid and detailgrid layouts have designs, so other layout types are
                // skipped.
                if (layoutType != "grid" && layoutType != "detailgrid")
                {
                    continue;
                }

                string? objectName = null;
                if (json.Elements.Exists("object"))
                {
                    objectName = json.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort("object")].ValueString;
                }

                var gridName = json.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort("name")].ValueString;

                string? designGuid = null;
                if (json.Elements.Exists("design"))
                {
                    designGuid = json.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort("design")].ValueString;
                }

                var setting = FindGridSetting(objectName, gridName);
                if (setting == null)
                {
                    setting = new DetailGridSettingObjectModel();
                    setting.GridName = gridName;
                    setting.GridDatabaseObject = objectName;
                    setting.GUID = designGuid;
                    setting.Type = SettingType.GRID;
                    detailGridSettings.Add(setting);
                }

                // A new entry already has this GUID, so only an existing entry whose design
                // changed loses its cached name and value.
                if (setting.GUID != designGuid)
                {
                    setting.Name = null;
                    setting.Value = null;
                }

                // With no design GUID the entry is named "Default". For example, stored GUID "A"
                // and no incoming GUID clears the value, names the entry "Default" and leaves GUID
                // null.
                if (string.IsNullOrEmpty(designGuid))
                {
                    setting.Name = "Default";
                }

                setting.GUID = designGuid;
            }
        }

        public void UpdateCachedDetailGridDesign(string gridName, string objectName, string designValue, string designName, string? designGuid = null)
        {
            var setting = FindGridSetting(objectName, gridName);
            if (setting != null)
            {
                setting.GridName = gridName;
                setting.GridDatabaseObject = objectName;
                setting.Value = designValue;
                setting.Name = designName;
            }
            else
            {
                var newSetting = new DetailGridSettingObjectModel();
                newSetting.GridName = gridName;
                newSetting.GridDatabaseObject = objectName;
                newSetting.Name = designName;
                newSetting.Value = designValue;
                newSetting.Type = SettingType.GRID;
                setting = newSetting;
                detailGridSettings.Add(setting);
            }

            // A null designGuid keeps the stored GUID, so callers can update the value without
            // knowing the design id.
            if (designGuid != null)
            {
                setting.GUID = designGuid;
            }
        }

        public void ClearAttachments()
        {
            GetAttachmentObjects().Clear();
        }

        private string? TruncateText(string str, int maxLen, string delimiter)
        {
            // The result can be longer than maxLen by the delimiter's length. For example,
            // "abcdef" with 3 and "..." gives "abc...". A negative maxLen makes Substring throw.
            return str.Length <= maxLen ? (str) : (string.Concat(str.Substring(0, maxLen), delimiter));
        }
    }
}
