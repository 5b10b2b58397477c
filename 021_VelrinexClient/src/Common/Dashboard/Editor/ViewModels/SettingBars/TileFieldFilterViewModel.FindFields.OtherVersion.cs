/*
 * Fetches dashboard variable models from the connector client for the current data source, and
 * asks for the "common" source instead when the data source is an empty string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Types;
using MVPCore.Commands;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class TileFieldFilterViewModel : ModelBase
    {
        #region Async Methods

        public async Task<IEnumerable<DashboardVariableModel>> FindFields()
        {
            // Only an exact empty string takes the fallback; a null DataSource goes to the else
            // branch and is passed on unchanged.
            if (DataSource == string.Empty)
            {
                var fields = await ConnectorClient.FindDashboardVariables("common");
                return fields;
            }
            else
                return await ConnectorClient.FindDashboardVariables(DataSource);
        }

        #endregion
    }
}
