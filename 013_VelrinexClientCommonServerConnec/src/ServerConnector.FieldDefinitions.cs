/*
 * Loads field definitions from the server into per-node data tables for the session, and resolves
 * field and object metadata. GetFieldDefinitions clears the session's stored definitions, calls
 * the server, then walks the "Combination" elements in order, giving each "Node" the most recent
 * "Interval" seen before it. GetFieldInDatabaseObject resolves dotted field paths by recursing
 * through linked objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
	public partial class ServerConnector : IServerConnector
	{
		public async Task GetFieldDefinitions()
		{
			Log.Info(this, "call UpdateIndexDatabase");
			// Clearing happens before the server call, so an empty reply leaves the session with
			// no definitions.
			new JsonElement().ClearFieldDefinitions(SessionGUID);
			JsonMethod lMethod = new Velrinex.Client.Common.Json.Json().GetMethodGefFieldDefinitions(ActiveJSONVersion);
			var lRet = await DoMethod(SessionGUID, lMethod.Name, lMethod.Data);
			if (0 < lRet.Length)
			{
				IJSONElements lJSONNodes = new JsonElement(lRet).Elements.Item("Combination").Elements;
				String lInterval = String.Empty;
				int lCountout = 0;
				foreach (IJsonElement lJsonNode in lJSONNodes)
				{
					// An Interval applies to every Node that follows it until the next Interval; a
					// Node before any Interval gets String.Empty.
					if (lJsonNode.Name == "Interval")
						lInterval = lJsonNode.ValueString;
					if (lJsonNode.Name == "Node")
					{
						lCountout++;
						// Each Node is wrapped alone in a new element so CreateDataTable builds
						// one table per node.
						JsonElement lTableElement = new JsonElement() { Elements = new JsonElements() };
						((ICollection<IJsonElement>)lTableElement.Elements).Add(lJsonNode);
						lTableElement.CreateDataTable(SessionGUID, lInterval, null, false);
					}
				}
				Log.Debug(this, string.Format("UpdateIndexDatabase: new {0} Objects.", lCountout));
			}
			Log.Info(this, "end UpdateIndexDatabase");
		}

		public async Task<Velrinex.Database.cField> GetFieldInDatabaseObject(string baseDatabaseObject, string fieldName)
		{
			if (fieldName.Contains('.'))
			{
				Velrinex.Database.cFields lCFields = await this.GetObjectFields(baseDatabaseObject);
				String[] lAttribute = fieldName.Split('.');
				// For "Customer.City" on "Order", this looks up "Customer" on Order, then recurses
				// with "City" on Customer's linked object.
				return await this.GetFieldInDatabaseObject(lCFields.Item(lAttribute[0]).LinkDatabaseObject, fieldName.Substring(lAttribute[0].Length + 1, fieldName.Length - (lAttribute[0].Length + 1)));
			}
			else
			{
				Velrinex.Database.cFields lCFields = await this.GetObjectFields(baseDatabaseObject);
				return lCFields.Item(fieldName);
			}

		}

		public async Task<String> GetDatabaseObjectName(String databaseObjectName)
		{
			cChildDatabaseObjects lCChildDatabaseObjects = await this.GetObjectChildDatabaseObjects(databaseObjectName);
			if (lCChildDatabaseObjects == null)
				return string.Empty;
			else
			{
				IEnumerable<IServerObject> lIServerObjects = await this.GetObjectsInfoAsync(lCChildDatabaseObjects.Select(kv => kv.Key));
				KeyValuePair<String, cChildDatabaseObject> lKeyValuePair = lCChildDatabaseObjects.FirstOrDefault(kv => kv.Value.DatabaseObjectName == databaseObjectName);
				// FirstOrDefault yields the default pair when nothing matches, and this comparison
				// turns that case into String.Empty.
				if (lKeyValuePair.Equals(new KeyValuePair<String, cChildDatabaseObject>()))
					return string.Empty;
				else
					return lKeyValuePair.Value.DatabaseObjectName;
			}
		}
	}
}
