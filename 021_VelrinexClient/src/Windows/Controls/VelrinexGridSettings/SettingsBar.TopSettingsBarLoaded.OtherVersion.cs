/*
 * Prepares the settings bar when it loads for a grid. It takes the grid's table connector and
 * setting key, reloads the desktop extension settings from the server, and builds and hosts a
 * field selection view. It then points the detail view, filter and variables panels at that
 * connector and at setting keys. A dragged grid makes the filter and variables panels share the
 * default setting key, and its setting name goes to all three panels. Exceptions are logged at
 * error level instead of escaping the async void handler.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Drawing.Color;

#pragma warning disable SA1600

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings;

public partial class SettingsBar : UserControl
{
	async void DevExpress_VelrinexControls_TopSettingsBar_OnLoaded(VelrinexGrid velrinexGrid)
	{
		this.LogMessage("Loading settings bar", null, "DevExpress_VelrinexControls_TopSettingsBar_OnLoaded");

		try
		{
			this.ServerConnector = velrinexGrid.velrinexTable.ServerConnector;
			this.SettingKey = this.ServerConnector.GetSettingKey(velrinexGrid.velrinexTable.TableName);

			// Clearing first makes a repeated load replace the fetched extensions rather than
			// append to them.
			this.DesktopExtensions.Clear();
			ObservableCollection<SettingObjectModel> collection = this.DesktopExtensions;
			IEnumerable<SettingObjectModel> source = await this.ServerConnector.GetSettings(
				velrinexGrid.velrinexTable.TableName,
				"DesktopExtensions",
				SettingType.DESKTOP_EXTENSIONS,
				false,
				false);
			collection.AddRange(source);

			// A dragged grid starts with Init and IsDirty both false.
			if (velrinexGrid.isDragging)
			{
				this.Init = false;
				this.IsDirty = false;
			}

			this.VelrinexGrid = velrinexGrid;
			IServerConnector connector = velrinexGrid.velrinexTable.ServerConnector;

			this.fieldSelection = new VelrinexFieldSelection
			{
				Background = Brushes.Transparent,
			};

			// The selection is awaited until initialized before it becomes the container's
			// content.
			await this.fieldSelection.InitializeAsync(this.VelrinexGrid, null);

			this.fieldSelection.Padding = new System.Windows.Thickness(0);
			this.fieldSelection.Margin = new System.Windows.Thickness(3, 5, 3, 3);
			this.VelrinexFieldTreeViewSelectionContainer.Content = this.fieldSelection;

			if (velrinexGrid.Parameters.ContainsKey("filter") && velrinexGrid.Parameters["filter"] == Constants.EMPTY)
			{
				this.SelectionDetailView.SelectionName = velrinexGrid.TableLabel + velrinexGrid.FilterSuffix;
			}

			this.SelectionDetailView.SelectionFilteredTable = connector;
			// Only the filter and variables panels switch to the default key while dragging. The
			// detail view below always keeps the table's own key.
			string settingKey = velrinexGrid.isDragging
				? velrinexGrid.velrinexTable.ServerConnector.GetSettingKey(Constants.DEFAULT_SETTING_NAME)
				: velrinexGrid.velrinexTable.ServerConnector.GetSettingKey(velrinexGrid.velrinexTable.TableName);
			this.SelectionDetailView.SettingKey = velrinexGrid.velrinexTable.ServerConnector.GetSettingKey(velrinexGrid.velrinexTable.TableName);
			this.SelectionFilter.SelectionFilteredTable = connector;
			this.SelectionFilter.SettingKey = settingKey;
			this.SelectionVariables.SelectionFilteredTable = connector;
			this.SelectionVariables.SettingKey = settingKey;

			if (velrinexGrid.isDragging)
			{
				this.SelectionFilter.SelectionName = this.SelectionDetailView.SelectionName = this.SelectionVariables.SelectionName = velrinexGrid.SettingName;
			}
		}
		catch (Exception ex)
		{
			this.AddEvent(ex, null, true, global::Common.Logging.LogLevel.Error, "DevExpress_VelrinexControls_TopSettingsBar_OnLoaded");
		}
	}
}
