/*
 * Builds the desktop menu from cached server data and switches its groups between background
 * modes. ShowMenu reads the cache for the current connector and passes each tile through
 * ShowObjectInfo. There are two kinds of tile: every table whose Group matches a table group's Id
 * under a non-empty group name, and every table named "Tabellen". ShowObjectInfo creates a desktop
 * group once per name and then adds the tile to it. When all tiles are placed, ShowMenu expands
 * the "Service" group, hides the loading indicator, and logs the tile count and the elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Forms;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO.Enums;
using Microsoft.Win32;
using Velrinex.Client.Common.Utils;
using System.Diagnostics;
using Velrinex.Database;
using System.Text.RegularExpressions;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
	public partial class DesktopMenu : System.Windows.Controls.UserControl, IDesktop
	{
		/// <summary>
		/// Applies the mode to each group currently in Groups, then to the organizer.
		/// </summary>
		public void ChangeToBackgroundPictureMode()
		{
			foreach (DesktopGroup desktopGroup in Groups)
			{
				desktopGroup.ChangeToBackgroundPictureMode();
			}

			organizer.ChangeToBackgroundPictureMode();
		}

		public void ChangeToBlackBackgroundMode()
		{
			foreach (DesktopGroup desktopGroup in Groups)
			{
				desktopGroup.ChangeToBlackBackgroundMode();
			}

			organizer.ChangeToBlackBackgroundMode();
		}

		public void ShowMenu()
		{
			// The timing log after the catch runs on success and failure alike, so the reported
			// time covers a failed build too.
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			this.LogDebug("DesktopMenu Erstellung gestartet", null, "Desktop");

			try
			{
				IServerConnector serverConnector = this.Connector;
				ServerDataCache tables = ServerDataCacheManager.GetCache(serverConnector);
				this.LogDebug("Desktop: Tabellengruppen", null, "Desktop");
				this.LogDebug("Desktop: " + tables.TableGroups.Count, null, "Desktop");

				// Counts every tile added. For example, two tables in a named group plus one
				// "Tabellen" table give 3.
				int anzJTVData = 0;
				foreach (TableGroup tableGroup in tables.TableGroups)
				{
					// Only tables whose group is this group are listed, so a table with no matching
					// group gets no tile here.
					foreach (Table table in tables.Tables.Where(entry => string.Equals(entry.Group, tableGroup.Id.ToString(), StringComparison.OrdinalIgnoreCase)))
					{
						// A group with an empty Name is skipped; its tables are neither counted nor
						// shown.
						if (tableGroup.Name.Length > 0)
						{
							anzJTVData++;
							VelrinexObject newsJTVMunObjekt = new VelrinexObject(table.Name, table.Name, table.CaptionPlural, null, false);
							this.ShowObjectInfo(newsJTVMunObjekt, tableGroup.Name, table.GroupCaption);
						}
					}
				}

				// This tile goes into "Neuigkeiten" whatever its group, so a "Tabellen" table with
				// a matching named group is shown and counted twice.
				foreach (Table table in tables.Tables.Where(entry => entry.Name == "Tabellen"))
				{
					VelrinexObject tableMo = new VelrinexObject(table.Name, table.Name, table.CaptionPlural, null, false);
					anzJTVData++;
					this.ShowObjectInfo(tableMo, "Neuigkeiten", "Anzahl|FORMAT(X,'#,##0')");
				}

				// Group is null when no group is named "Service", and that null is passed on to
				// ExpandGroup.
				DesktopGroup Group = this.Groups.FirstOrDefault(group => group.Name == "Service");
				this.ExpandGroup(Group);

				// Reached only if nothing above threw, so after an exception the indicator keeps
				// its visibility.
				if (this.LoadingIndicator != null)
				{
					this.LoadingIndicator.Visibility = Visibility.Collapsed;
				}

				this.LogDebug("Desktop: " + anzJTVData + " Einträge", null, "Desktop");
			}
			catch (Exception e)
			{
				// The exception is logged and not rethrown, so tiles after the failing one are not
				// added and the caller sees a normal return.
				this.LogException(e, category: "Desktop");
			}

			this.LogWarning("DesktopMenu Erstellung [ms]: " + stopwatch.ElapsedMilliseconds, null, "Desktop");

			return;
		}


		public void AddSearchGroup(string name, string caption)
		{
			DesktopGroup Group;
			// Only the first call per name sets the caption. If a later table in the same group
			// has a different GroupCaption, that caption is ignored.
			if (this.ExistsGroup(name)) return;
			Group = new DesktopGroup(this.Desktop, name, caption);
			this.AddGroup(Group);
		}

		private void ShowObjectInfo(VelrinexObject velrinexObject, string ziGroupName, string caption)
		{
			// Both with and without a hosting window the group is added (once per name) and the
			// object added to it as a tile.
			if (Window.GetWindow(this) != null)
			{
				this.AddSearchGroup(ziGroupName, caption);
				this.AddSearchGroupItem(ziGroupName, velrinexObject);
			}
			else
			{
				this.AddSearchGroup(ziGroupName, caption);
				this.AddSearchGroupItem(ziGroupName, velrinexObject);
			}
		}
	}
}
