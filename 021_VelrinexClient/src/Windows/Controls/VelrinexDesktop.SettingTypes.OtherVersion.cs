/*
 * Fills a list box with the setting types of the desktop's current content and gives back the
 * selected one's tag. Also looks up a GUID-valued field in a detail view's or grid's data table,
 * builds a display path, shows the active client's short name and adds form fields to the settings
 * pane. GetActiveSettingTag reads the tag of the selected list item, which PopulateSettingTypes
 * sets to each setting type's enum value string. Both methods act only when the content is an
 * IDatabaseObjectContainer with HasDesktopSettingTypes.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		private void PopulateSettingTypes()
		{
			if (Content == null)
			{
				return;
			}
			IDatabaseObjectContainer databaseObjectContainer = Content as IDatabaseObjectContainer;
			if (databaseObjectContainer == null || !databaseObjectContainer.HasDesktopSettingTypes || _listBox == null)
			{
				return;
			}
			_listBox.Items.Clear();
			// Selection falls back to the first item when no type is default; if several are
			// default, the last one wins, e.g. defaults at indexes 1 and 3 select 3.
			int selectedIndex = 0;
			int index = 0;
			// A detail view whose main grid is a VelrinexGrid takes its setting types from that
			// grid, not from the view itself.
			if ((databaseObjectContainer as VelrinexDetailViewEx)?.MainGrid is VelrinexGrid)
			{
				databaseObjectContainer = (databaseObjectContainer as VelrinexDetailViewEx).MainGrid as IDatabaseObjectContainer;
			}
			// The cast above yields null when the grid is not an IDatabaseObjectContainer, leaving
			// the list empty.
			if (databaseObjectContainer != null)
			{
				foreach (DatabaseObjectContainerSettingType databaseObjectContainerSettingType in databaseObjectContainer.GetDatabaseObjectContainerSettingTypes())
				{
					_listBox.Items.Add(new ListBoxItem
					{
						Content = databaseObjectContainerSettingType.GetDisplayText(),
						Tag = databaseObjectContainerSettingType.GetEnumValueStr()
					});
					if (databaseObjectContainerSettingType.IsDefault())
					{
						selectedIndex = index;
					}
					index++;
				}
			}
			_listBox.SelectedIndex = selectedIndex;
		}

		public object GetActiveSettingTag()
		{
			IDatabaseObjectContainer databaseObjectContainer = Content as IDatabaseObjectContainer;
			if (databaseObjectContainer == null || !databaseObjectContainer.HasDesktopSettingTypes)
			{
				return null;
			}
			ListBoxItem selectedItem = (ListBoxItem)_listBox?.SelectedItem;
			if (selectedItem == null)
			{
				return null;
			}
			return selectedItem.Tag;
		}

		/// <summary>
		/// Returns empty when the control is neither a detail view nor a grid, or when the table,
		/// its rows, the matching row or the field's column is missing; a value that does not parse
		/// as a GUID, null included, throws instead.
		/// </summary>
		private string LookupSettingValue(IDesktopUserControlWithSettings control, string fieldName, string key)
		{
			ServerConnectorDataTable table = null;
			VelrinexDetailViewEx detailView = control as VelrinexDetailViewEx;
			if (detailView != null)
			{
				table = detailView.DataTable;
			}
			else
			{
				VelrinexGrid grid = control as VelrinexGrid;
				if (grid != null)
				{
					table = grid.ConnectorDataTable;
				}
			}
			if (table == null || table.Rows == null)
			{
				return string.Empty;
			}
			// Matching is ordinal and case-insensitive, so a key of "Sales" finds a row whose
			// DatabaseName is "SALES"; only the first match is used.
			IDataRow row = (from IDataRow it in table.Rows
				where StringComparer.OrdinalIgnoreCase.Compare(it.Field<string>("DatabaseName"), key) == 0
				select it).FirstOrDefault();
			if (row == null)
			{
				return string.Empty;
			}
			if (!table.Columns.Keys.Contains(fieldName))
			{
				return string.Empty;
			}
			string text = row[fieldName]?.ToString();
			if (Guid.TryParse(text, out Guid _))
			{
				return text;
			}
			throw new Exception($"{Environment.NewLine}: {fieldName}: {text}");
		}

		/// <summary>
		/// Sources are tried in order: category list, selected category item, then the desktop
		/// menu's selected caption. The path argument only affects the first two.
		/// </summary>
		internal string GetDisplayPath(string path = null)
		{
			if (categoryList != null)
			{
				List<string> enabledCategories = categoryList.GetEnabledCategories();
				// With a category list but no enabled categories the result is empty; the selected
				// category item is not consulted.
				if (enabledCategories.Count > 0)
				{
					string text = enabledCategories[0];
					if (path != null)
					{
						return CombineDisplayPath(SelectedCategoryItem, path, text);
					}
					return text;
				}
				return string.Empty;
			}
			if (SelectedCategoryItem != null)
			{
				string categoryText = SelectedCategoryItem.Text;
				if (path != null)
				{
					return CombineDisplayPath(SelectedCategoryItem, path, categoryText);
				}
				return categoryText;
			}
			DesktopMenu desktopMenu = Content as DesktopMenu;
			if (desktopMenu == null)
			{
				return string.Empty;
			}
			DesktopGroupItem groupItem = desktopMenu.SelectedItem;
			// A missing selection or a tag that is not a VelrinexObject gives an empty path.
			VelrinexObject velrinexObject = ((groupItem != null) ? groupItem.Tag : null) as VelrinexObject;
			if (velrinexObject == null)
			{
				return string.Empty;
			}
			return velrinexObject.Caption;
		}

		public void ShowActiveClient()
		{
			try
			{
				IActiveClientInfo activeClient = Connector.GetActiveClientData();
				if (activeClient == null)
				{
					// No active client hides the label instead of showing stale text.
					LabelClient.Visibility = Visibility.Collapsed;
					return;
				}
				LabelClient.Visibility = Visibility.Visible;
				string clientName = activeClient.ShortName;
				// A short name of only whitespace displays as empty.
				LabelClient.Content = ((clientName.Trim().Length > 0) ? activeClient.ShortName : string.Empty);
			}
			catch (Exception ex)
			{
				// Failures are reported in a message box rather than passed to the caller.
				MessageBoxHelper.Error(this, ex, string.Format("{0}.{1}.ShowActiveClient", "Velrinex.Client.Controls.Dashboard.", "Client"), MessageBoxHelper.WindowServiceParameters.Default);
			}
		}

		public void ShowFormFields(UIElement element)
		{
			PaneSettingTypes.Children.Add(element);
			// The attached row is set on the element, so it lands in row 1 of the pane's grid.
			element.SetValue(Grid.RowProperty, 1);
		}
	}
}
