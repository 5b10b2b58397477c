/*
 * Builds and filters the desktop menu's group panel. loadDesktop builds only when the DataContext
 * is a DesktopFormViewModel: it collects the group items, registers their captions with the
 * connector, then refreshes each item in turn. FilterGroupsAsync sets which groups are visible
 * from the filter text and filters the menu tree. For non-blank text it also searches database
 * objects behind the busy indicator, then clears the selection and sets the visibility of the
 * special groups. SetIsDocumentOnItems adds a search group for each matching table group and sends
 * object-info requests for its entries.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class DesktopMenu : UserControl, IDesktop
{
    /// <summary>
    /// Callers cannot await an async void method, so any exception from buildDesktop is caught and
    /// logged here instead.
    /// </summary>
    public async void loadDesktop()
    {
        try
        {
            //Dynamically generate all elements 
            if (DataContext is DesktopFormViewModel)
                await buildDesktop();
        }
        catch (Exception ex)
        {
            this.LogInfo($"loadDesktop(): Exception occured. {ex}.");
        }
    }

    private async Task buildDesktop()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        this.LogDebug("buildDesktop(): Building desktop.", null, "buildDesktop()");

        List<DesktopGroupItem> groupItems = new List<DesktopGroupItem>();

        // With a DataContext the items come from every group's children; without one they come
        // from groupPanel's direct children.
        if (DataContext is not null)
        {
            foreach (DesktopGroup desktopGroup in Groups)
                foreach (var child in desktopGroup.Children)
                    groupItems.Add(child as DesktopGroupItem);
        }
        else
        {
            foreach (var child in groupPanel.Children)
                groupItems.Add(child as DesktopGroupItem);
        }

        string[] groups = groupItems.Select(x => x.Caption).ToArray();
        // Captions are registered with the connector before any item refreshes.
        await Connector.initializeGroups(groups);

        // Each refresh is awaited before the next, so items refresh one at a time in panel order.
        foreach (DesktopGroupItem groupItem in groupItems)
            await groupItem.refresh();

        // The elapsed time covers group registration and all item refreshes.
        this.LogTrace($"buildDesktop(): Successfully initialized group panel. Execution time {stopWatch.ElapsedMilliseconds} ms", null, "buildDesktop()");
    }

		public async Task SetIsDocumentOnItems()
		{
			IServerConnector serverConnector = this.Connector;
			ServerDataCache tables = ServerDataCacheManager.GetCache(serverConnector);

			IEnumerable<TableGroup> foundTables = tables.TableGroups.Where(entry => entry.Name == "Tabellen");
			foreach (TableGroup tableGroup in foundTables)
			{

				this.AddSearchGroup(tableGroup.Name, tableGroup.Caption);
				var table = tables.Tables.FirstOrDefault(tab => tab.Name == "NewsJTV");
				// If the table is missing, the loop moves to the next group, but this group's
				// search group has already been added.
				if (table == null) continue;
				// The name is built from the group name, so a group named Tabellen gives
				// News_Nr_of_TabellenNr.
				VelrinexObject newsMo = new VelrinexObject(table.AccessID, table.NewsNr, $@"News_Nr_of_{tableGroup.Name}Nr");
				
				table = tables.Tables.FirstOrDefault(tab => tab.Name == "Tabellen");
				if (table == null) continue;
				VelrinexObject tableMunObjekt = new VelrinexObject(table.AccessID, table.NewsNr);
				// One ShowObjectInfo call per entry, with that entry's Caption and Nr and newsMo's
				// NewsNr placed into the request strings.
				foreach (var tableMunObjektEntry in tableMunObjekt)
					this.ShowObjectInfo(newsMo, $@"ADLGItemname={tableMunObjektEntry.Caption} ({tableMunObjektEntry.Nr})&Silent&Control|ReplaceCreateDataset|QP_SetIsDocument&ADLGItemname=Beschreibung&ADLGItemLines=5&ADLGItemRequired=1&ADLGItemName_type=TrueMemo&F068_1|Neuigkeit", $@"ADLGItemname=IsDocument&ADLGItemType=YesNo&ADLGItemValue=1&Silent&Control|ReplaceCreateDataset|QP_SetIsDocument&ADLGItemname={tableGroup.NewsNumberName}&ADLGItemValue={tableMunObjektEntry.Nr}&ADLGItemname=news_nr_of_Tabellennr&ADLGItemValue={newsMo.NewsNr}&F043_1|{tableGroup.NewsNumberName}|{tableGroup.NewsNumberName} = {tableMunObjektEntry.Nr} UND News_Nr_of_Tabellennr = {newsMo.NewsNr}");
			}
		}

		private async Task FilterGroupsAsync(string filtertext)
		{
			try
			{
				// Whitespace-only text trims to length 0, so it counts as no filter.
				isUpdating = filtertext.Trim().Length > 0;
				// Reset first so it ends true only if at least one filtered group matched.
				HasVisibleGroups = false;

				foreach (var group in Groups.Where(IsGroupFiltered))
				{
					if (group.Filter(filtertext))
					{
						HasVisibleGroups = true;
						group.Visibility = Visibility.Visible;
					}
					else
						group.Visibility = Visibility.Collapsed;
				}

				menuTree.Filter(this, filtertext);
				UpdateFocus();

				// Database objects are searched only for non-blank text, and only once isReady is
				// set.
				if (isUpdating && isReady)
				{
					try
					{
						if (parentElement != null)
							BusyIndicator.IsBusy = true;

						await FilterDatabaseObjectsAsync(filtertext.Trim());
					}
					finally
					{
						if (parentElement != null)
							BusyIndicator.IsBusy = false;
					}
				}

				// The popup is closed and the previous item's filter state reset before the
				// selection is cleared.
				if (selectedItem != null)
				{
					selectedItem.FilterState = DesktopGroupItemFilterState.Normal;
					itemPopup.IsOpen = false;
				}

				SelectedGroup = null;
				SelectedItem = null;

				// While filtering, last items and favorites are hidden. Otherwise each is shown
				// only if it has children, and other search results are hidden.
				if (isUpdating)
				{
					if (GroupLastItems != null)
						GroupLastItems.Visibility = Visibility.Collapsed;
					if (GroupFavorites != null)
						GroupFavorites.Visibility = Visibility.Collapsed;
				}
				else
				{
					if (GroupLastItems != null)
						GroupLastItems.Visibility = GroupLastItems.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
					if (GroupFavorites != null)
						GroupFavorites.Visibility = GroupFavorites.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
					if (GroupOtherSearchResults != null)
						GroupOtherSearchResults.Visibility = Visibility.Collapsed;
				}
			}
			catch (Exception ex)
            {
				this.LogException(ex, "Fehler beim Aktualisieren der Auswahl!", true);
			}
		}
}
