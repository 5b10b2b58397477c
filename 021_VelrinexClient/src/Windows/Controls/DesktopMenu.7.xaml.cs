using Velrinex.Client.Common.Utils;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Velrinex.Forms;
using Velrinex.Types;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using System.Timers;
using Velrinex.Client.Common.ServerConnector;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Web;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
		private async Task FilterGroupsAsync(string filtertext)
		{
			try
			{
				// Whitespace-only text counts as no filter, so it skips the database search and
				// restores the recent and favorites groups.
				isUpdating = filtertext.Trim().Length > 0;
				HasVisibleGroups = false;

				// Only groups passing IsGroupFiltered are changed; the others keep their current
				// visibility.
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

				if (isUpdating && isReady)
				{
					try
					{
						if (parentElement != null)
							BusyIndicator.IsBusy = true;

						// Awaited before the selection is cleared and the special groups are
						// updated, so those steps run after the results are added.
						await FilterDatabaseObjectsAsync(filtertext.Trim());
					}
					finally
					{
						// The busy indicator is cleared even if the search throws.
						if (parentElement != null)
							BusyIndicator.IsBusy = false;
					}
				}

				if (selectedItem != null)
				{
					selectedItem.FilterState = DesktopGroupItemFilterState.Normal;
					itemPopup.IsOpen = false;
				}

				// Clear the selection, since the selected item may now be hidden.
				SelectedGroup = null;
				SelectedItem = null;

				if (isUpdating)
				{
					if (GroupLastItems != null)
						GroupLastItems.Visibility = Visibility.Collapsed;
					if (GroupFavorites != null)
						GroupFavorites.Visibility = Visibility.Collapsed;
				}
				else
				{
					// With no filter, recent and favorites show only when they have entries.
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
				// Errors are reported to the user and not rethrown, so callers never see an
				// exception.
				this.LogException(ex, "Fehler beim Aktualisieren der Auswahl!", true);
			}
		}
		internal async Task FilterAsync(string filtertext, bool bFilterDatabaseObjects)
		{
			try
			{
				// A false argument suppresses the database search for this one pass.
				isReady = bFilterDatabaseObjects;
				await Filter(filtertext, null);
			}
			finally
			{
				// Always reset to true, even if filtering throws, so later passes search the
				// database again.
				isReady = true;
			}
		}
		private async Task FilterDatabaseObjectsAsync(string filtertext)
		{
			try
			{
				List<IObjectSearchRecord> dsobjects = null;

				isLoading = true;
				// The name search runs off the UI thread, so the control stays responsive while it
				// runs.
				dsobjects = await Task.Run(() => Connector.GetFilteredRecordGUIDS(filtertext));
				isLoading = false;

				// Results only apply if the search field still holds this text. A slower, older
				// search finishing after the user typed more is discarded.
				if ((this.SearchField.Text == filtertext) && (dsobjects != null))
					AddDatasourceObjects(dsobjects);
			}
			catch (Exception ex)
			{
				this.LogException(ex, "Fehler beim Aktualisieren der Auswahl!", true);
			}
		}
	}
}
