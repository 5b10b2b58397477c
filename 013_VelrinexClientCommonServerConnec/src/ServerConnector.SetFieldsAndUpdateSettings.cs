/*
 * Members of the partial ServerConnector that act on the current session: filtering object names
 * before setting their fields, switching the active client, changing account credentials and
 * saving a design setting. The server requests are built by Json for ActiveJSONVersion and sent
 * through DoMethod with SessionGUID.
 */
namespace Velrinex.Client.Common.ServerConnector;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static StringHolders.ServerConnectorStrings;

public partial class ServerConnector : IServerConnector
{
	public async Task SetDatabaseObjectFields(IEnumerable<string> databaseObjects)
	{
		// Drops every entry equal to one string-table name. The query is lazy, so ToList
		// materialises it before the call.
		var localDatabaseObjects = databaseObjects.Where(x => x != S("13460", "nmic3M"));
		await SetDatabaseObjectFieldsAndChilds(localDatabaseObjects.ToList());
	}

	public virtual async Task SwitchClient(string clientGuid, bool updateUsersTable = false)
	{
		Log.Info(this, S("08339", "9i62SWqFIRwp") + clientGuid, null, S("19034", ""));
		// The server-side switch is requested only when the feature is supported. The optional
		// user-table update, cache reload and user refresh below run either way.
		if (this.features.IsSupported(Features.SwitchCompanyClient))
		{
			var switchMethod = new Json().GetMethodSwitchCompanyClient(ActiveJSONVersion, clientGuid);
			string response = await DoMethod(SessionGUID, switchMethod.Name, switchMethod.Data);
			bool switched = false;
			// An empty reply, or one without the flag, leaves switched false. That case is logged
			// as an error, not thrown, and execution continues.
			if (response.Length > 0)
			{
				JsonElement responseElement = new(response);
				if (responseElement.Elements.Exists(S("08262", "B6fVRk")))
				{
					// bool.Parse throws FormatException unless the value's text is "True" or
					// "False", ignoring case.
					switched = bool.Parse(responseElement.Elements.Item(S("08262", "B6fVRk")).Value.ToString());
				}
			}
			if (!switched)
			{
				Log.Error(this, S("19070", ""), null, S("19034", ""));
			}
		}
		if (updateUsersTable)
		{
			Log.Info(this, S("19168", "") + clientGuid, null, S("19034", ""));
			var userFields = new cFields();
			// Stores the client GUID in one field of the active user's record.
			userFields.ItemAdd(S("03444", "eovwmd")).Value = clientGuid;
			var activeUser = GetActiveUserData();
			await EditUpdateRecord(S("08353", "qI9eTP"), activeUser.GUID, userFields);
		}
		Log.Info(this, S("08347", "jgPbxuT2HDL"), null, S("19034", ""));
		// After any switch, tables are reloaded into this connector's cache, then the active user
		// data is requested again with true.
		ServerDataCache cache = ServerDataCacheManager.GetCache(this);
		var loadTablesMethod = new ServerDataFetcher(this).LoadTables(cache);
		await ExecuteAsync(new IServerMethod[] { loadTablesMethod });
		Log.Info(this, S("08375", "C7OUmy"), null, S("19034", ""));
		await GetActiveUserData(true);
	}

	public async Task UpdateUserAccountSettings(string oldPassword, string newPassword)
	{
		var t = new Json().GetMethodUpdateUserAccountSettings(ActiveJSONVersion, oldPassword, newPassword);
		var result = await DoMethod(SessionGUID, t.Name, t.Data);
		// A refused change, e.g. a wrong old password, comes back as an "Exception..." reply.
		if (result.StartsWith("Exception", StringComparison.Ordinal))
			throw new ServerException(result, ServerException.ServerErrorCode.NA);
	}

	public async Task UpdateDatabaseObjectDesignByNameSetting(string databaseObjectName, bool forApplicationType, string name, string typeName, string value)
	{
		Json json = new();
		var t = json.GetMethodUpdateDatabaseObjectDesignByNameSetting(ActiveJSONVersion, databaseObjectName, forApplicationType, name, typeName, value);
		// The reply is assigned but not read. The method completes once DoMethod returns.
		var result = await DoMethod(SessionGUID, t.Name, t.Data);
	}
}
