/*
 * Switches the grid to a saved setting: unless it is already active, the grid is reset, the
 * setting loaded, the connector table's fields rebuilt one of two ways, then the setting is
 * selected and data refreshed. Because the method is async void, every failure is caught and
 * logged here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using LogLevel = global::Common.Logging.LogLevel;

// ReSharper disable once CheckNamespace

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaction logic for VelrinexGrid.xaml
	/// </summary>
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
	{
		private async void PrepareData(SettingObjectModel setting)
		{
			try
			{
				// A case-sensitive name match with the active setting skips the whole reload.
				if (string.Equals(activeSettingName, setting.Name))
				{
					return;
				}

				IServerConnector connector = ConnectorDataTable.Connector;
				ResetGrid();
				await LoadSettingAsync(setting.Name, false, null);

				// While dragging, fields come from the source object, kept only where the
				// connector reports the key, and each kept key is also added as a primary key.
				if (isDragging)
				{
					ConnectorDataTable.Fields = new cFields();
					ConnectorDataTable.FieldNames = new cFieldNames();
					var fieldNames = connector.GetFieldNames(ConnectorDataTable.ObjectName, ViewName, ref columnDefinitions);
					foreach (KeyValuePair<string, cField> cField in SourceDatabaseObject.Fields.Where(kv => fieldNames.Contains(kv.Key)))
					{
						ConnectorDataTable.PrimaryKeys.Add(cField.Key);
						ConnectorDataTable.Fields.Add(cField.Key, cField.Value);
					}
				}
				else
				{
					cFieldNames inFns = new cFieldNames();
					// Only the returned field names are used; the boolean result is ignored.
					Tuple<bool, cFieldNames> ret = await ExecGetUiTableFieldNames(connector, ConnectorDataTable.ObjectName, inFns);
					inFns = ret.Item2;
					ConnectorDataTable.Fields = null;
					ConnectorDataTable.FieldNames = inFns;
					await LoadColumnsAsync(true, string.Empty, true, false);
				}

				// Selection and refresh run only after either branch has finished setting up
				// fields.
				SelectSetting(setting.Name);
				await RefreshDataAsync();
			}
			catch (Exception ex)
			{
				this.Log(ex, null, true, LogLevel.Error, "Fehler beim Laden der UI Daten");
			}
		}
	}
}
