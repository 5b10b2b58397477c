/*
 * Fetches client authorizations and design settings from the server through the connector's
 * session. Authorization checks send a JSON method call through DoMethod and read the
 * "AuthorizedGuids" array from the reply. Design-setting lookups first check the per-connector
 * cache. On a miss they query the database-object application-types table, prefer settings from
 * the linked design type, and store the result in the cache under the object name and type name.
 * Per-user setting values are read straight from the object design setting values table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.IO;
using Newtonsoft.Json;
using Velrinex.Client.Common.ServerConnector.Helpers;
using Velrinex.Client.Common.DataLayer;
using System.Threading.Tasks;
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Entities;

namespace Velrinex.Client.Common.ServerConnector
{
	public partial class ServerConnector:IServerConnector
	{
		#region Methods

		#region Base

		/// <summary>
		/// Returns null when the reply is empty or has no "AuthorizedGuids" key. A present key with
		/// no elements gives an empty list, so callers can tell "no answer" apart from "nothing
		/// authorized".
		/// </summary>
		public async Task<List<string>> GetClientAuthorizations(List<string> authorizationGuids, List<string> authorizationNames)
		{
			List<string> result = null;

			var jsonMethod = new Json.Json().GetMethodGetWindowsClientAuthorizations(this.ActiveJSONVersion, authorizationGuids, authorizationNames);

			var jsonResult = await this.DoMethod(this.SessionGUID, jsonMethod.Name, jsonMethod.Data);

			if (jsonResult.Length > 0)
			{
				JsonElement jsonElement = new JsonElement(jsonResult);

				if (jsonElement.Elements.Exists("AuthorizedGuids") == true)
				{
					List<string> authorizedGuids = new();
					authorizedGuids.AddRange(jsonElement.Elements["AuthorizedGuids"].Elements.Select(x => { return x.ValueString; }));

					result = authorizedGuids;
				}
			}

			return result;
		}

		#endregion
		#region DesignSettings

		public async Task<IObjectDesignSetting?> GetDesignSettingDatabaseObject(string databaseObjectName, bool forApplicationType, bool forUser, string typeName)
		{
			IObjectDesignSetting result = null;

			// Called on every invocation, before the cache is consulted, so it runs for cache hits
			// as well.
			GetDatabaseObjectDesignSettingMethod.Create(this, databaseObjectName, typeName, forApplicationType, forUser);

			var cache = ServerDataCacheManager.GetCache(this);

			Dictionary<string, IObjectDesignSetting> designSettings;

			// A hit needs both a cached dictionary for the object name and an entry for typeName.
			// A cached dictionary for the object without typeName still goes through the whole
			// server path.
			if (cache.DesignSettings.TryGet<Dictionary<string, IObjectDesignSetting>>(databaseObjectName, x => { return x.DesignSetting; }, out designSettings) == true && designSettings.ContainsKey(typeName) == true)
			{
				result = designSettings[typeName];
			}
			else
			{
				string typeGUID = null;

				// When forUser is false, typeGUID stays null, so the filter below matches rows
				// whose determiner value equals null.
				if (forUser == true)
				{
					typeGUID = this.GetActiveUserData().GUID;
				}

				var filter = new cFilter();

				filter.Comparisons.Add(new cFilterComparison("DatabaseObjectGUID", eFieldComparison.Equal, this.GetDatabaseObjectGUID(databaseObjectName)));
				filter.Comparisons.Add(new cFilterComparison("ApplicationTypeDeterminerField", eFieldComparison.Equal, "GUID"));
				filter.Comparisons.Add(new cFilterComparison("ApplicationTypeDeterminerFieldValue", eFieldComparison.Equal, typeGUID));
				filter.Comparisons.Add(FilterHelpers.GetFilterForTypeName(typeName));

				var dataTable = new ServerConnectorDataTable(this, DataTableTypes.DataTableNames.DatabaseObjectApplicationTypes, new cFieldNames() { "DesignSettings", "TypeGUID", "NewPrintJobAfterEveryRecord" });

				await dataTable.Open(filter, null);

				string value = string.Empty;
				bool newPrintJobAfterEveryRecord = false;

				// Only the first row is used if several match.
				if (dataTable.RowCount > 0)
				{
					string typeGuid = dataTable.Rows[0].Field<string>("TypeGUID");

					if (string.IsNullOrEmpty(typeGuid) == false)
					{
						var typeFilter = new cFilter();

						typeFilter.Comparisons.Add(new cFilterComparison("TypeGUID", eFieldComparison.Equal, typeGuid));

						ServerConnectorDataTable designTypeTable = new ServerConnectorDataTable(this, DataTableTypes.DataTableNames.DesignTypes, new cFieldNames() { "DesignSettings", "NewPrintJobAfterEveryRecord" });

						await designTypeTable.Open(typeFilter, null);

						if (designTypeTable.RowCount > 0)
						{
							value = designTypeTable.Rows[0].Field<string>("DesignSettings");
							newPrintJobAfterEveryRecord = designTypeTable.Rows[0].Field<bool>("NewPrintJobAfterEveryRecord");
						}
					}

					// Falls back to the application-type row when there is no TypeGUID, no
					// design-type row, or that row's DesignSettings is empty. In the fallback,
					// NewPrintJobAfterEveryRecord is also taken from the application-type row,
					// replacing any value read from the design type.
					if (string.IsNullOrEmpty(value) == true)
					{
						value = dataTable.Rows[0].Field<string>("DesignSettings");
						newPrintJobAfterEveryRecord = dataTable.Rows[0].Field<bool>("NewPrintJobAfterEveryRecord");
					}
				}

				// The cache is read again so that entries for other type names of the same object
				// are kept and only typeName is replaced.
				if (cache.DesignSettings.TryGet<Dictionary<string, IObjectDesignSetting>>(databaseObjectName, x => { return x.DesignSetting; }, out designSettings) == false)
				{
					designSettings = new Dictionary<string, IObjectDesignSetting>();
				}

				var designSetting = new ObjectDesignSetting()
				{
					Value = value,
					NewPrintJobAfterEveryRecord = newPrintJobAfterEveryRecord
				};

				// This runs even when no row matched, so a setting with an empty Value is cached,
				// and later calls for the same object and type skip the server.
				designSettings[typeName] = designSetting;

				cache.DesignSettings.Set(databaseObjectName, (x)=> { return x.DesignSetting; }, designSettings);

				result = designSetting;
			}

			return result;
		}

			public async Task<string?> GetObjectDesignSettingValue(string databaseObjectName, string field)
			{
			string result = null;

			try
			{
				ServerConnectorDataTable dataTable = new ServerConnectorDataTable(this, Velrinex.Client.Common.ServerConnector.DataTableTypes.DataTableNames.ObjectDesignSettingValues, Velrinex.Client.Common.ServerConnector.DataTableTypes.FieldsNames.ObjectDesignSettingValuesFields.Value);

				// Matches the object's GUID, the active user's GUID stored as TypeGUID, and the
				// requested field name.
				await dataTable.Open(new cFilter( new cFilterComparison(Velrinex.Client.Common.ServerConnector.DataTableTypes.FieldsNames.ObjectDesignSettingValuesFields.DatabaseObjectGUID, eFieldComparison.Equal, this.GetDatabaseObjectGUID(databaseObjectName)), new cFilterComparison(Velrinex.Client.Common.ServerConnector.DataTableTypes.FieldsNames.ObjectDesignSettingValuesFields.TypeGUID, eFieldComparison.Equal, this.GetActiveUserData().GUID), new cFilterComparison(Velrinex.Client.Common.ServerConnector.DataTableTypes.FieldsNames.ObjectDesignSettingValuesFields.Field, eFieldComparison.Equal, field)), null);
				if (dataTable.RowCount > 0)
				{
					result = dataTable.Rows[0].Field<string>("Value");
				}
				else
				{
					// Returns an empty string when no row exists, which keeps it distinct from the
					// null left by a failed query.
					result = String.Empty;
				}
			}
			catch (Exception ex)
			{

			}

			// Any exception thrown while opening or reading the table is caught, leaving result
			// null.
			return result;
		}

		#endregion

		#endregion
	}
}
