/*
 * Reads the field list from a stored print design and opens a database object selector set up for
 * printing. Print scans the design text for a marker line, splits the lines after it on semicolons
 * into field and tag names, then fills a PrintContext with the current detail view or grid and a
 * new selector. The selector gets the object tree, a report definition or dashboard, and the print
 * fields, and its PrintClicked event is routed to the context before it is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.ServerConnector;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls;
using System.Collections.ObjectModel;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
	public partial class DesktopPrintManager
	{
		#region Functions
		/// <summary>
		/// Printing itself is not done here; it is started later through the context's PrintClicked
		/// handler wired below.
		/// </summary>
		public async Task Print(string guid, bool useDesigner = true, VelrinexDetailViewEx parentControl = null, List<UniqueFieldValues> uniqueFieldValues = null, string objectName = "", string bLabel = "")
		{
			PrintContext printContext = new PrintContext();
			printContext.Owner = this;
			printContext.ObjectName = guid;
			printContext.IsConfirmed = bLabel;
			printContext.ObjectGuid = objectName;
			try
			{
				Logger.Write(this, "[unreadable string 231154]", null, "[unreadable string 231216]");
				centerWindow.EnsureCache();
				List<string> fieldNames = new List<string>();
				List<string> tagNames = new List<string>();

				#region Get Print Design
				// With an empty first argument no design is fetched, so both field lists stay
				// empty and the selector gets no print fields.
				if (!string.IsNullOrEmpty(printContext.ObjectName))
				{
					ServerConnector.ObjectDesignSetting jdoJsonDesignObject = await GetPrintDesign(printContext.ObjectName, true, getMainDatabaseObject(), "");

					using (StringReader sreTmp = new StringReader(jdoJsonDesignObject.jdoPrintDesign))
					{
						string line;
						while ((line = await sreTmp.ReadLineAsync()) != null)
						{
							// Lines before the first marker are skipped, and the break after it
							// means only the first marker in the design counts.
							if (!line.Contains("[unreadable string 230896]"))
							{
								continue;
							}

							string nextLine = await sreTmp.ReadLineAsync();
							if (nextLine.StartsWith("[unreadable string 230934]"))
							{
								// Drops the first 11 characters and splits the rest on semicolons,
								// keeping empty entries; every part goes to fieldNames, but only
								// those passing MatchesSearchText become tag names.
								string[] fields = nextLine.Substring(11, nextLine.Length - 11).Split(';', StringSplitOptions.None);
								fieldNames.AddRange(fields);
								tagNames.AddRange(fields.Where(MatchesSearchText));
								// Advances so the next check looks at the line after the first
								// list; without a first list, the same line is tested again.
								nextLine = await sreTmp.ReadLineAsync();
							}
							if (nextLine.StartsWith("[unreadable string 231272]"))
							{
								// Fields from this line go only to fieldNames, never to tagNames.
								fieldNames.AddRange(nextLine.Substring(8, nextLine.Length - 8).Split(';', StringSplitOptions.None));
							}
							break;
						}
					}
				}
				#endregion

				#region Get selected print fields
				List<string> itemNames = new List<string>();
				foreach (string fieldName in fieldNames.Where(IsFieldNameAllowed))
				{
					itemNames.Add(fieldName);
				}
				#endregion

				#region Get Grid
				// A detail view's content is used as the grid; otherwise the current view itself
				// is tried as a grid, so Grid can end up null.
				printContext.DetailView = centerWindow.GetCurrentDetailView() as VelrinexDetailViewEx;
				if (printContext.DetailView == null)
				{
					printContext.Grid = centerWindow.GetCurrentDetailView() as VelrinexGrid;
				}
				else
				{
					printContext.Grid = printContext.DetailView.Content as VelrinexGrid;
				}
				#endregion

				#region Get Field for object
				DatabaseObjectSelector.DatabaseObjectSelector dosDatabaseObjectSelector = new DatabaseObjectSelector.DatabaseObjectSelector();
				// A null argument falls back to the window's own unique field values.
				dosDatabaseObjectSelector.Init(uniqueFieldValues ?? centerWindow.uniqueFieldValues);
				printContext.Selector = dosDatabaseObjectSelector;
				#endregion

				await centerWindow.LoadObjectTreeAsync(tagNames, printContext.Selector.DatabaseName, printContext.Selector.ObjectName);

				if (ActiveGrid != null && ActiveGrid.GridType == GridType.Report)
				{
					printContext.Selector.SetGrid(ActiveGrid);
					printContext.Selector.SetEditable(false);
					printContext.Selector.Title = ActiveGrid.Settings.Title;
				}

				#region Get Object list
				ObservableCollection<string> objectList = printContext.Selector.otmObjectTreeSource;
				// Adds to the selector's existing tree source instead of replacing it.
				objectList.AddRange(itemNames.Select(TrimLeadingPrefix21));
				#endregion

				// ActiveGrid is dereferenced here without the null check used above, so a null
				// grid throws when no dashboard is set.
				if (centerWindow.Dashboard == null && ActiveGrid.GridType == GridType.Report)
				{
					printContext.Selector.ReportDefinition = ActiveGrid.ReportDefinition;
				}
				else
				{
					await printContext.Selector.LoadDashboardAsync(centerWindow.DashboardManager);
				}

				printContext.Selector.SetPrintFields(fieldNames);
				printContext.Selector.PrintClicked += printContext.OnPrintClicked;
				await centerWindow.ShowPluginAsync(printContext.Selector, "[unreadable string 231292]");
			}
			finally
			{
				// Runs on every exit, including exceptions, so busy content is cleared and the
				// closing log entry written.
				centerWindow.BusyContent = null;
				Logger.Write(this, "[unreadable string 231342]", null, "[unreadable string 231216]");
			}
		}
        #endregion
    }
}
