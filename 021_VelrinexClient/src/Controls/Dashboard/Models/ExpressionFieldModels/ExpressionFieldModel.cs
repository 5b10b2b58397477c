/*
 * Holds one dashboard expression field (an unbound column expression tied to a database object)
 * and moves it between JSON, the server's expression field table and a per-connector cache.
 * WriteToDatabase checks the name, looks up a row by object GUID, object type and name, then
 * either overwrites that row's settings after the user confirms or inserts a new row, and finally
 * stores this instance in the cache. GetExpressionFieldByName reads that cache first and only
 * queries the server on a miss.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels
{
	/// <summary>
	/// With OptIn, only the properties marked JsonProperty below go into the stored Settings JSON,
	/// each under its short key.
	/// </summary>
	[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public class ExpressionFieldModel : NotifyPropertyChanged
	{
		#region Properties

		[JsonProperty("DBG")]
		public string DatabaseObjectGuid
		{
			get => DatabaseObjectGuid_;
			set { DatabaseObjectGuid_= value; }
		}

		[JsonProperty("N")]
		public string FieldName
		{
			get => FieldName_;
			set { FieldName_ = value; }
		}

		[JsonProperty("CEN")]
		public string? Caption
		{
			get => Caption_;
			set { Caption_ = value; }
		}

		[JsonProperty("UE")]
		public string UnboundExpression
		{
			get => UnboundExpression_;
			set { UnboundExpression_ = value; }
		}

		[JsonProperty("UT")]
		public UnboundColumnType UnboundType
		{
			get => UnboundType_;
			set { UnboundType_= value; }
		}

		[JsonProperty("SDO")]
		public DatabaseObjectModel? SelectedDatabaseObject
		{
			get => SelectedDatabaseObject_;
			set { SelectedDatabaseObject_ = value; }
		}

		private string DatabaseObjectGuid_;
		private string FieldName_;
		private string? Caption_;
		private string UnboundExpression_;
		private UnboundColumnType UnboundType_;
		private DatabaseObjectModel? SelectedDatabaseObject_;
		#endregion

		#region Constructor(s)
		/// <summary>
		/// Only the caption gets a default; the GUID, name and expression stay null until set.
		/// </summary>
		public ExpressionFieldModel()
		{
			Caption = DashboardTexts.DefaultExpressionFieldCaption;
		}
		/// <summary>
		/// Copies every serialized property; SelectedDatabaseObject is assigned directly, not
		/// cloned.
		/// </summary>
		public ExpressionFieldModel(ExpressionFieldModel expressionFieldModel)
		{
			DatabaseObjectGuid     = expressionFieldModel.DatabaseObjectGuid;
			FieldName              = expressionFieldModel.FieldName;
			Caption                = expressionFieldModel.Caption;
			UnboundExpression      = expressionFieldModel.UnboundExpression;
			UnboundType            = expressionFieldModel.UnboundType;
			SelectedDatabaseObject = expressionFieldModel.SelectedDatabaseObject;
		}
		#endregion
		#region WriteToDatabase(IServerConnector connector) : Task<bool>
		internal async Task<bool> WriteToDatabase(IServerConnector connector)
		{
			// A null or empty name stops here with a message and false, before any server or cache
			// access.
			if (string.IsNullOrEmpty(FieldName))
			{
				VelrinexMessageBox.Show(DashboardTexts.ExpressionFieldNameMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
				return false;
			}

			// The filter matches on object GUID, expression field object type and name together,
			// so the same name may exist under other objects.
			var dt     = new ServerConnectorDataTable(connector, CommonTables.ExpressionFields);
			var filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison(CommonFields.DatabaseObjectGuid_, eFieldComparison.Equal, DatabaseObjectGuid));
			filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, CommonFields.ObjectType, eFieldComparison.Equal, ObjectTypes.ExpressionField));
			filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, CommonFields.Name, eFieldComparison.Equal, FieldName));
			await dt.Open(filter);

			if (dt.Table.Rows.Count != 0)
			{
				// If the user answers No, nothing is written, but the code still reaches the cache
				// update below and returns true.
				if (VelrinexMessageBox.Show(string.Format(DashboardTexts.ExpressionFieldOverwrite, FieldName), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
				{
					var settings = JsonConvert.SerializeObject(this);
					// Only the Settings column is rewritten; the row's name, GUID and type stay as
					// found.
					await dt.Edit();
					await dt.SetFieldValue(eExpressionFields.Settings, settings);
					await dt.Update();
				}
			}
			else
			{
				var newFields = new cFields();
				newFields[CommonFields.DatabaseObjectGuid_].Value = DatabaseObjectGuid;
				// ParentGuid gets the same value as DatabaseObjectGuid.
				newFields[CommonFields.ParentGuid].Value          = DatabaseObjectGuid;
				newFields[CommonFields.Name].Value                = FieldName;
				newFields[CommonFields.ObjectType].Value          = ObjectTypes.ExpressionField;
				// The JSON includes DatabaseObjectGuid under "DBG" and SelectedDatabaseObject
				// under "SDO".
				newFields[eExpressionFields.Settings].Value       = JsonConvert.SerializeObject(this);

				await connector.InsertRecord(CommonTables.ExpressionFields, newFields);
			}

			// The cache is grouped by object GUID and keyed by field name, which is the same
			// lookup GetExpressionFieldByName does first.
			ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup<string, string, ExpressionFieldModel>(CacheManager.ExpressionFields, DatabaseObjectGuid, FieldName, this);
			return true;
		}
		#endregion
		#region GetExpressionFieldByName(IServerConnector connector, string name, string databaseObjectGuid) : Task<ExpressionFieldModel>
		public static async Task<ExpressionFieldModel> GetExpressionFieldByName(IServerConnector connector,string name,string databaseObjectGuid)
		{
			ExpressionFieldModel result = null;

			// A hit needs both the group for this GUID and the name within it; the cached instance
			// itself is returned, so callers share it.
			if (ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, ExpressionFieldModel>(CacheManager.ExpressionFields, databaseObjectGuid) is {} dic && dic.ContainsKey(name))
			{
				result =  dic[name];
			}
			else
			{
				// Only the Settings column is fetched, since everything else is rebuilt from its
				// JSON.
				var dt = new ServerConnectorDataTable(connector, CommonTables.ExpressionFields,new cFieldNames(){eExpressionFields.Settings});
				var filter = new cFilter();
				filter.Comparisons.Add(new cFilterComparison(CommonFields.DatabaseObjectGuid_, eFieldComparison.Equal, databaseObjectGuid));
				filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, CommonFields.ObjectType, eFieldComparison.Equal, ObjectTypes.ExpressionField));
				filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, CommonFields.Name, eFieldComparison.Equal, name));
				await dt.Open(filter);

				// With no matching row the result stays null; a row found here is not added to the
				// cache.
				if (dt.RowCount > 0)
				{
					result = JsonConvert.DeserializeObject<ExpressionFieldModel>(dt.Rows[0][eExpressionFields.Settings].ToString());

					// The GUID is replaced with the one the caller asked for, whatever the JSON
					// held.
					result.DatabaseObjectGuid = databaseObjectGuid;
				}
			}
			return result;
		}

		#endregion
	}
}
