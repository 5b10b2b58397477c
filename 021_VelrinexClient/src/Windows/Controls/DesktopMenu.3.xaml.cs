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
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
	public partial class DesktopMenu : System.Windows.Controls.UserControl, IDesktop
	{
		/// <summary>
		/// The organizer is switched after all groups, in the same order as in the black mode
		/// switch.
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
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			this.AddDebugMessage("DesktopMenu Erstellung gestartet", null, "Desktop");

			try
			{
				IServerConnector serverConnector = this.Connection;
				Cache.ServerDataCache tables = serverConnector.ServerDataCache;
				this.AddDebugMessage("Desktop: Tabellengruppen", null, "Desktop");
				this.AddDebugMessage("Desktop: " + GetTableGroupCount(tables.TableGroups), null, "Desktop");

				int anzJTVData = 0;
				foreach (TableGroup tableGroup in tables.TableGroups)
				{
					// Only tables whose GroupName matches this group's TableName are listed, so a
					// table with no matching group gets no tile here.
					foreach (Table table in tables.Tables.Where(entry => entry.GroupName == tableGroup.TableName))
					{
						// A group with an empty TableName is skipped; it still matches tables with
						// an empty GroupName, but neither counts nor shows them.
						if (tableGroup.TableName.Length > 0)
						{
							anzJTVData++;
							VelrinexObject newsJTVMunObjekt = new VelrinexObject(table.AccessID, table.AccessID, table.NewsJTVNumberName, null, false);
							this.ShowObjectInfo(newsJTVMunObjekt, table.GroupName, table.Caption);
						}
					}
				}

				// The "Tabellen" table is listed a second time under the "Neuigkeiten" group with
				// a formatted count caption, and it is counted in the total again.
				foreach (Table table in tables.Tables.Where(entry => entry.TableName == "Tabellen"))
				{
					VelrinexObject tableMo = new VelrinexObject(table.AccessID, table.AccessID, table.NewsJTVNumberName, null, false);
					anzJTVData++;
					this.ShowObjectInfo(tableMo, "Neuigkeiten", "Anzahl|FORMAT(X,'#,##0')");
				}

				// FirstOrDefault yields null when no "Service" group exists, and that null goes
				// straight to ExpandGroup.
				DesktopGroup Group = this.Groups.FirstOrDefault(group => group.Name == "Service");
				this.ExpandGroup(Group);

				if (this.LoadingIndicator != null)
				{
					this.LoadingIndicator.Visibility = Visibility.Collapsed;
				}

				// The count includes both the grouped tables and the extra "Tabellen" entries.
				this.AddDebugMessage("Desktop: " + anzJTVData + " Einträge", null, "Desktop");
			}
			catch (Exception e)
			{
				this.AddErrorMessage(e, "Desktop");
			}

			// This is logged after the catch, so the elapsed time is reported even when building
			// the menu failed.
			this.AddWarningMessage("DesktopMenu Erstellung [ms]: " + stopwatch.ElapsedMilliseconds, null, "Desktop");

			return;
		}


		public async Task SetIsDocumentOnItems()
		{
			IServerConnector serverConnector = Forms.Communication.Connection;
			Cache.ServerDataCache tables = serverConnector.ServerDataCache;

			IEnumerable<TableGroup> foundTables = tables.TableGroups.Where(entry => entry.TableName == "Tabellen");
			// A missing "NewsJTV" or "Tabellen" table skips only the rest of this group, and the
			// group has already been added by then.
			foreach (TableGroup tableGroup in foundTables)
			{

				this.AddDesktopGroup(tableGroup.TableName, tableGroup.Caption);
				var table = tables.Tables.FirstOrDefault(tab => tab.TableName == "NewsJTV");
				if (table == null) continue;
				VelrinexObject newsMo = new VelrinexObject(table.AccessID, table.NewsNr, $@"News_Nr_of_{tableGroup.TableName}Nr");
				
				table = tables.Tables.FirstOrDefault(tab => tab.TableName == "Tabellen");
				if (table == null) continue;
				VelrinexObject tableMunObjekt = new VelrinexObject(table.AccessID, table.NewsNr);
				// One info entry is shown per row of the "Tabellen" object, each keyed by the
				// row's Nr and the news number.
				foreach (var tableMunObjektEntry in tableMunObjekt)
					this.ShowObjectInfo(newsMo, $@"ADLGItemname={tableMunObjektEntry.Caption} ({tableMunObjektEntry.Nr})&Silent&Control|ReplaceCreateDataset|QP_SetIsDocument&ADLGItemname=Beschreibung&ADLGItemLines=5&ADLGItemRequired=1&ADLGItemName_type=TrueMemo&F068_1|Neuigkeit", $@"ADLGItemname=IsDocument&ADLGItemType=YesNo&ADLGItemValue=1&Silent&Control|ReplaceCreateDataset|QP_SetIsDocument&ADLGItemname={tableGroup.NewsNumberName}&ADLGItemValue={tableMunObjektEntry.Nr}&ADLGItemname=news_nr_of_Tabellennr&ADLGItemValue={newsMo.NewsNr}&F043_1|{tableGroup.NewsNumberName}|{tableGroup.NewsNumberName} = {tableMunObjektEntry.Nr} UND News_Nr_of_Tabellennr = {newsMo.NewsNr}");
			}
		}

		public void AddSearchGroup(string name, string caption)
		{
			DesktopGroup Group;
			// Adding a search group with an existing name does nothing, so names stay unique.
			if (this.ContainsGroup(name)) return;
			Group = new DesktopGroup(this.MainWindow, name, caption);
			this.AddGroup(Group);
		}

		private void ShowObjectInfo(VelrinexObject velrinexObject, string ziGroupName, string caption)
		{
			// Without a main window, the command overloads that take only this control are used.
			if (this.MainWindow != null)
			{
				Velrinex.Client.Common.Utils.Commands.Command_AddGroup(this.MainWindow, this, ziGroupName, caption);
				Velrinex.Client.Common.Utils.Commands.Command_SetNews(this.MainWindow, this, ziGroupName, velrinexObject);
			}
			else
			{
				Velrinex.Client.Common.Utils.Commands.Command_AddGroup(this, ziGroupName, caption);
				Velrinex.Client.Common.Utils.Commands.Command_SetNews(this, ziGroupName, velrinexObject);
			}
		}
	}
}
