using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Common.ServerConnector
{
	/// <summary>
	/// Provides a method for getting a <see cref="Printing.DatabaseObject.ObjectDesignSetting"/>
	/// from the server.
	/// </summary>
	public class GetDatabaseObjectDesignSettingMethod : ServerMethod<IObjectDesignSetting>, IServerMethodWithResult<IObjectDesignSetting, IObjectDesignSetting>
	{
		/// <summary>
		/// Creates a <see cref="ServerMethod{T}"/> instance of type <see cref="GetDatabaseObjectDesignSettingMethod"/>.
		/// </summary>
		public static GetDatabaseObjectDesignSettingMethod Create(IServerConnector connector, string databaseObjectName, string typeName, bool forApplication, bool forUser)
		{
			string dBOName = databaseObjectName;
			Dictionary<string, IObjectDesignSetting> d = default;
			GetDatabaseObjectDesignSettingMethod getDatabaseObjectDesignSettingMethod = new GetDatabaseObjectDesignSettingMethod
			{
				DatabaseObjectName = dBOName,
				TypeName = typeName,
				ForApplication = forApplication,
				ForUser = forUser
			};
			ServerDataCache c = ServerDataCacheManager.GetCache(connector);
			// Served from the cache only when the object has an entry that also holds this type
			// name. Otherwise the server is called and the answer is cached afterwards.
			if (c.DesignSettings.TryGet(dBOName, (DatabaseObject dbObj) => dbObj.DesignSetting, out d) && d.ContainsKey(typeName))
			{
				// With no server call, Result is filled here instead of by AfterAction.
				getDatabaseObjectDesignSettingMethod.ShouldExecute = false;
				getDatabaseObjectDesignSettingMethod.Result = d[typeName];
			}
			else
			{
				getDatabaseObjectDesignSettingMethod.AfterAction = delegate(IObjectDesignSetting setting)
				{
					// The cache is read again when the server answers, not at creation. Type names
					// cached for this object in the meantime are therefore kept.
					if (!c.DesignSettings.TryGet(dBOName, (DatabaseObject dbObj) => dbObj.DesignSetting, out d))
					{
						d = new Dictionary<string, IObjectDesignSetting>();
					}
					// Replaces any earlier setting stored for the same type name.
					d[typeName] = setting;
					getDatabaseObjectDesignSettingMethod.Result = setting;
					// The dictionary for the object is written back whole, holding every cached
					// type name.
					c.DesignSettings.Set(dBOName, (DatabaseObject dbObj) => dbObj.DesignSetting, d);
				};
			}
			return getDatabaseObjectDesignSettingMethod;
		}

		/// <summary>
		/// If set, the name of the database object that represents the file.
		/// </summary>
		public string DatabaseObjectName { get; set; }

		/// <summary>
		/// If true then it will try to get only the design settings of the application.
		/// </summary>
		public bool ForApplication { get; set; }

		public bool ForUser { get; set; }

		public string TypeName { get; set; }

		/// <summary>
		/// The event that gets raised when the method has finished.
		/// </summary>
		public override Action<IObjectDesignSetting> AfterAction { get; set; }
		/// <summary>
		/// For internal use only.
		/// </summary>
		public override IObjectDesignSetting ProcessResult(string returnValue)
		{
			ServerConnector.ObjectDesignSetting setting = new ServerConnector.ObjectDesignSetting();
			// The setting belongs to the object it was asked for.
			setting.datenbankObjectIdentifier = this.DatabaseObjectName;
			// An empty reply yields a default setting with no fields filled.
			if (returnValue.Length > 0)
			{
				Json.JsonElement rawdata = new Json.JsonElement(returnValue);
				if (rawdata.Elements.Exists("value"))
				{
					setting.Value = rawdata.Elements.Item("value").Value.ToString();
					// The flag is optional in the reply and keeps its default when absent.
					if (rawdata.Elements.Exists(nameof(setting.NewPrintJobAfterEveryRecord)))
					{
						setting.NewPrintJobAfterEveryRecord = VelrinexConvert.ToBoolean(rawdata.Elements.Item(nameof(setting.NewPrintJobAfterEveryRecord)).Value);
					}
				}
				else
				{
					ServerConnector.DoError(ref returnValue, GetMethodCallParams().ToString());
				}
			}
			return setting;
		}

		/// <summary>
		/// Sends the name, both scope flags and the type name, all taken from the properties at the
		/// time of the call.
		/// </summary>
		public override MethodCallParams GetMethodCallParams() => new Json.Json().GetMethodGetDatabaseObjectDesignSetting(1, this.DatabaseObjectName, this.ForApplication, this.ForUser, this.TypeName).ToMethodCallParams();

		/// <summary>
		/// Gets the result of the method which is at the end <see cref="ServerMethodWithResult.ShouldExecute"/> == true,
		/// or set if <see cref="ServerMethodWithResult.ShouldExecute"/> == false.
		/// </summary>
		public IObjectDesignSetting Result { get; private set; }

		public GetDatabaseObjectDesignSettingMethod()
		{
		}
	}
}
