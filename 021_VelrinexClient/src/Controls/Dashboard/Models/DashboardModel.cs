using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Controls.Dashboard.Models
{
    /// <summary>
    /// Represents a dashboard, which can be saved to and loaded from the database as json.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DashboardModel
    {
        #region properties

        /// <summary>
        /// Gets or sets the name of the dashboard.
        /// </summary>
        [JsonProperty("N")]
        public string DashboardName { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the dashboard
        /// which describes the vertical or horizontal
        /// orientation, in which the tile rows shall be added.
        /// </summary>
        [JsonProperty("DO")]
        [JsonConverter(typeof(Common.Converters.EnumWrapperToJsonConverter<DashboardOrientationWrapper, DashboardOrientation>))]
        public DashboardOrientationWrapper DashboardOrientation { get; set; }

        /// <summary>
        /// Gets or sets the dashboardcaption which can be shown
        /// on top of the dashboard.
        /// </summary>
        [JsonProperty("DCG")]
        public string DashboardCaption { get; set; }

        /// <summary>
        /// Gets the collection of user defined <see cref="VariableNameWithValueModel"/>
        /// which can be used, when creating the dashboard or loading
        /// a dashboard from a database.
        /// </summary>
        [JsonProperty("VS")]
        public IEnumerable<VariableNameWithValueModel> VariableNamesWithValues { get; set; }

        /// <summary>
        /// Gets or sets the collection of names together with a corresponding
        /// variablename (prefixed with a $) and a boolean wether or not a
        /// syntaxcheck shall be warned.
        /// </summary>
        [JsonProperty("TNS")]
        public List<Tuple<string, string, bool>> TileNames { get; set; }
        #endregion

        #region construction

        /// <summary>
        /// Creates a new instance of <see cref="DashboardModel"/>.
        /// </summary>
        public DashboardModel()
        {
            // VerticalWrapped is only the default for a fresh model; when deserializing, a "DO"
            // value in the JSON replaces it, while JSON without "DO" keeps it.
            this.DashboardOrientation = Enumerables.DashboardOrientation.VerticalWrapped;
        }
        #endregion

        #region methods

        /// <summary>
        /// Saves the dashboars as default for the connection
        /// of the current user and the selected dashboardname
        /// </summary>
        /// <param name="connector"></param>
        public void SaveDashboardAsDefault(IServerConnector connector)
        {
            // Only members marked with JsonProperty are written, because the class opts in to
            // member serialization, so the short keys N, DO, DCG, VS and TNS are the stored format
            // and renaming one stops older saved dashboards from loading that value.
            string json = JsonConvert.SerializeObject(this);
            _ = connector.SaveDatabaseObjectDesignSetting(SettingKeyName.DashboardName, true, true,
                SettingKeyName.DashboardJson, json, string.Empty);
        }

        /// <summary>
        /// Gets the dashboard setting for the connection of the
        /// current user and the selected dashboardname
        /// Task<string> jsonDashboard
        /// </summary>
        /// <returns></returns>
        private static async Task<string> GetDashboardSetting(object connector)
        {
            // The parameter is typed as object, so anything other than an IServerConnector fails
            // here with an InvalidCastException, before the try block that would log it.
            var serverConnector = (IServerConnector)connector;

            // Any failure while loading is logged and turned into an empty string, which FromJson
            // then turns into a fresh dashboard instead of an exception. The default is kept per
            // user: it is the user's design setting of the dashboards.
            try
            {
                var setting = await serverConnector.GetDatabaseObjectDesignSetting(SettingKeyName.DashboardName, true, true,
                    SettingKeyName.DashboardJson);
                // When nothing is stored, the empty string makes the caller build a new default
                // dashboard.
                return setting?.Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                typeof(DashboardModel).LogException(ex, "Loading of the default dashboard failed.");
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the dashboardmodel saved by the current user as default
        /// on a database connection for the chosen dashboardname.
        /// </summary>
        /// <returns></returns>
        public static async Task<DashboardModel> GetDefaultDashboardModelForUser(IServerConnector connector)
        {
            // This never returns null because of a missing setting: an empty or failed lookup
            // yields a new DashboardModel with the default orientation.
            return FromJson(await GetDashboardSetting(connector));
        }

        /// <summary>
        /// Converts a serialized version of the class
        /// <see cref="DashboardModel"/> to an instance
        /// of this class.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static DashboardModel FromJson(string json)
        {
            // Null, empty and whitespace input all give a new model rather than null, so callers
            // always get an instance for these cases.
            if (string.IsNullOrWhiteSpace(json))
            {
                return new DashboardModel();
            }
            // Non-empty text is passed to the deserializer unchecked, so malformed JSON throws
            // here for the caller to handle.
            return JsonConvert.DeserializeObject<DashboardModel>(json);
        }

        /// <summary>
        /// Writes the current <see cref="DashboardModel"/> to a database using a <see cref="ServerConnectorDataTable"/>
        /// This method can be asynchronous called using <c>await DashboardModel.WriteToDatabase(connector)</c>.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns>True, if the calling server connector on the database was successful.</returns>
        public async Task<bool> WriteToDatabase(IServerConnector connector)
        {
            bool result = false;
            try
            {
                var input = new WindowTextInput(
                    DashboardTexts.TextLblEnterDashboardName,
                    DashboardTexts.TextTitleEnterDashboardName,
                    this.DashboardName ?? string.Empty,
                    Visibility.Visible, null, false)
                {
                    Owner = Application.Current.MainWindow
                };
                input.ShowDialog();

                // Saving goes on only when the dialog was confirmed and the trimmed name is not
                // empty; a name of only spaces counts as cancelled.
                if (input.DialogResult.HasValue && input.DialogResult.Value
                    && input.InputText.Trim().Length != 0)
                {
                    this.DashboardName = input.InputText.Trim();
                    // An empty caption takes the name, so a new dashboard shows its name on top
                    // until a caption is set.
                    if (string.IsNullOrEmpty(this.DashboardCaption))
                    {
                        this.DashboardCaption = this.DashboardName;
                    }

                    // The caption and name are set before serializing, so the stored JSON holds
                    // the new name and caption.
                    var table = new ServerConnectorDataTable(connector,
                        SettingKeyName.DashboardName);
                    var filter = new cFilter();
                    filter.Comparisons.Add(new cFilterComparison("Category",
                        eFieldComparison.Equal, "Dashboard"));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Key",
                        eFieldComparison.Equal, SettingKeyName.DashboardJson));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, nameof(this.DashboardName),
                        eFieldComparison.Equal, this.DashboardName));
                    // This lookup decides between inserting a new row and overwriting the one with
                    // the same name and key.
                    await table.Open(filter);

                    // A new name is inserted without asking; an existing name needs the user's Yes
                    // before its value is replaced.
                    if (table.RowCount == 0)
                    {
                        string json = JsonConvert.SerializeObject(this);
                        await table.AddNew();
                        await table.SetFieldValue("Category", "Dashboard");
                        await table.SetFieldValue("Key", SettingKeyName.DashboardJson);
                        await table.SetFieldValue(nameof(this.DashboardName), this.DashboardName);
                        await table.SetFieldValue("Value", json);
                        await table.Update();
                    }
                    else if (VelrinexMessageBox.Show(
                        string.Format(DashboardTexts.TextMsgOverwriteDashboard, this.DashboardName),
                        MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
                    {
                        string json = JsonConvert.SerializeObject(this);
                        // The row has to be put into edit mode before the value is set, and the
                        // change only reaches the database with Update.
                        await table.Edit();
                        await table.SetFieldValue("Value", json);
                        await table.Update();
                    }

                    // The default flag is applied even if the user declined to overwrite, so in
                    // that case this model is still stored as the user's default.
                    if (input.IsChecked)
                    {
                        this.SaveDashboardAsDefault(connector);
                    }

                    // True means the dialog was confirmed with a name, not that a row was written;
                    // declining the overwrite also returns true.
                    result = true;
                }
                else
                {
                    VelrinexMessageBox.Show(DashboardTexts.TextMsgDashboardNotSaved, DialogButtons.Ok, null,
                        MessageBoxImage.None, null, null, null, null, null, false);
                    result = false;
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or the database are logged and reported as false instead
                // of being rethrown.
                this.LogException(ex, ex.Message, true, LogLevel.Error,
                    "Saving of the dashboardmodel failed.");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Loads the dashboard with the given name from the database.
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="dashboardName"></param>
        /// <returns>The dashboard or null, if no dashboard was found.</returns>
        internal static async Task<DashboardModel> GetDashboardByName(IServerConnector connector, string dashboardName)
        {
            // A null or empty name returns null without querying the database.
            if (string.IsNullOrEmpty(dashboardName))
            {
                return null;
            }

            DashboardModel dashboard = null;
            var table = new ServerConnectorDataTable(connector, SettingKeyName.DashboardName,
                new cFieldNames { "Value" });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("Category",
                eFieldComparison.Equal, "Dashboard"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Key",
                eFieldComparison.Equal, SettingKeyName.DashboardJson));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, nameof(DashboardName),
                eFieldComparison.Equal, dashboardName));
            await table.Open(filter);

            if (table.RowCount > 0)
            {
                // Only the first match is used if several rows carry the same name.
                dashboard = JsonConvert.DeserializeObject<DashboardModel>(
                    Convert.ToString(table.Rows[0]["Value"]));
                // The name comes from the query argument, not from the stored JSON, so a row
                // renamed in the database loads under its current name.
                dashboard.DashboardName = dashboardName;
            }
            return dashboard;
        }

        /// <summary>
        /// Loads the dashboard with the given guid from the database.
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="guid"></param>
        /// <returns>The dashboard or null, if no dashboard was found.</returns>
        internal static async Task<DashboardModel> LoadDashboard(IServerConnector connector, string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            DashboardModel dashboard = null;
            var table = new ServerConnectorDataTable(connector, SettingKeyName.DashboardName,
                new cFieldNames { "Value", nameof(DashboardName) });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("Category",
                eFieldComparison.Equal, "Dashboard"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Key",
                eFieldComparison.Equal, SettingKeyName.DashboardJson));
            // The row is selected by its Guid column, and the name is read from the row's
            // DashboardName column, because the id gives no name of its own.
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Guid",
                eFieldComparison.Equal, guid));
            await table.Open(filter);

            if (table.RowCount > 0)
            {
                dashboard = JsonConvert.DeserializeObject<DashboardModel>(
                    Convert.ToString(table.Rows[0]["Value"]));
                dashboard.DashboardName = Convert.ToString(table.Rows[0][nameof(DashboardName)]);
            }
            return dashboard;
        }

        /// <summary>
        /// Gets all dashboardnames from the database.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public async static Task<IEnumerable<string>> GetAllDashboardNames(IServerConnector connector)
        {
            var dashboardNames = new List<string>();

            var table = new ServerConnectorDataTable(connector, SettingKeyName.DashboardName,
                new cFieldNames { nameof(DashboardName) });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("Category",
                eFieldComparison.Equal, "Dashboard"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Key",
                eFieldComparison.Equal, SettingKeyName.DashboardJson));
            await table.Open(filter);

            // With no rows the list stays empty, so callers get an empty sequence and never null.
            if (table.RowCount > 0)
            {
                dashboardNames.AddRange(from r in table.Rows
                                        select Convert.ToString(r[nameof(DashboardName)]));
            }

            return dashboardNames;
        }

        #endregion
    }
}
