using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Json;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// VelrinexGrid.xaml ist die Code-Behind-Klasse
	/// </summary>
	public partial class VelrinexGrid : IDatabaseObjectContainer, IDesktopUserControlWithSettings, IFocusableElement, ITransversableElement, IReportUIGrid, IDesktop, ILuaExtensionContainer
	{
		/// <summary>
		/// Loads the filter stored for the given guid
		/// </summary>
		/// <param name="filterGuid"></param>
		/// <returns></returns>
		private async Task<cFilter> GetFilterFromData(string filterGuid)
		{
			// The table is opened with the column list "MyDynamicFilters;childElements", so only
			// the stored filter definition column is fetched.
			var dt = new ServerConnectorDataTable(Client, "MyDynamicFilters;childElements", null);
			var filter = new cFilter();
			// Matching on guid with EQUAL expects at most one stored filter per identifier; only
			// the first row is used.
			filter.Comparisons.Add(new cFilterComparison("guid", eFieldComparison.Equal, filterGuid));
			await dt.Load(filter, null);
			// Returns null when no filter exists for the guid, so callers must handle a missing
			// filter.
			if (dt.Rows.Count <= 0)
				return null;

			// The childElements column holds the filter serialized as JSON and is deserialized
			// back into a cFilter.
			return new Json().Deserialize<cFilter>(dt.FirstRow["childElements"].ToString());
		}

		/// <summary>
		/// Forces a refresh of the settings
		/// </summary>
		/// <param name="connector">The connector to use</param>
		/// <param name="objectName">The name of the object to update</param>
		/// <returns>Returns a descriptor providing asynchronous execution results</returns>
		public async Task ForceUpdateSettings(IServerConnector connector, string objectName)
		{
			// Passing true forces the reload from the server.
			await UpdateSettings(connector, objectName, true);
		}
	}
}
