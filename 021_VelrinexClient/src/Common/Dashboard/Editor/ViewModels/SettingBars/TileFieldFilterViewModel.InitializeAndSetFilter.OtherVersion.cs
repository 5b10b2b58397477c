/*
 * Loads the fields of the filter's table into AvailableFields, then replaces the filter with an
 * empty one and reapplies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class TileFieldFilterViewModel : ModelBase {
        public async void Initialize() {
            var fieldConverter = new FieldConverter();
            var tableName = Filter?.TableName;
            // Without a table name there is nothing to load, so the fields and filter stay as they
            // were.
            if (string.IsNullOrEmpty(tableName)) {
                return;
            }
            fieldConverter.NextIndex = 0;
            var d = this.Connector.SelectTableFields(Filter.TableName, false);
            var fields = await d;
            // Select is deferred, so fields are converted when AvailableFields is enumerated.
            this.AvailableFields = fields.Select<KeyValuePair<string, cField>, TileFieldModel>(new Func<KeyValuePair<string, cField>, TileFieldModel>(fieldConverter.CreateFieldModel));
            await this.SetFilter(new cFilter());
        }

        public async Task SetFilter(cFilter value) {
            newFilter = value;
            // An empty property name signals that every property changed, so all bindings refresh.
            this.OnPropertyChanged("");
            this.ApplyFilter();
        }
    }
}
