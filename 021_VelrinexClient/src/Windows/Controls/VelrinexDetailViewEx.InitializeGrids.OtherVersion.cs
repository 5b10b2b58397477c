/*
 * Fills the detail view's child controls with data. InitializeGridsAsync walks the control tree
 * and awaits each grid or property grid before moving to the next element. It gives
 * ConnectorDataTable to property grids and detail controls. The wait cursor is shown for the whole
 * walk and hidden in finally, even if a load throws. FinishLoadAsync just awaits
 * RefreshDetailsAsync.
 */
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Data;
using System.Linq.Expressions;
using System.Net.Mime;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Markup;
using Velrinex.Client.Windows.Controls;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf;

namespace Velrinex.Client.Windows.Controls {
	public partial class VelrinexDetailViewEx : System.Windows.Controls.UserControl,
		IDatabaseObjectContainer,
		IDesktopUserControlWithSettings, ILuaExtensionContainer, IComponentConnector
	{
		private async System.Threading.Tasks.Task FinishLoadAsync()
		{
			await RefreshDetailsAsync(false, true);
		}

		private async System.Threading.Tasks.Task InitializeGridsAsync()
		{
			try
			{
				WaitCursor.Show(true);

				foreach (UIElement element in ControlsTreeWalker.ChildElements(this))
				{
					if (element is VelrinexGrid mg)
					{
						// A grid with no server data table is skipped outright, with no filter,
						// load or refresh.
						if (mg.ServerDataTable?.DataTable == null)
						{
							continue;
						}

						// A selected filter is shown first and data reloaded after it;
						// RefreshAsync then runs for every grid that has a table, whether filtered
						// or not.
						if (!string.IsNullOrEmpty(mg.SelectedFilterName))
						{
							await mg.ShowFilterAsync(mg.SelectedFilterName, null);
							await mg.LoadData(false, false);
						}

						await mg.RefreshAsync(true);
					}
					else if (element is VelrinexPropertyGrid mpg)
					{
						await mpg.SetDatabaseObjectAsync(ConnectorDataTable);
					}
					else if (element is IDetailViewDetailControl detailControl)
					{
						// Detail controls get the record synchronously, and only when the element
						// is neither a VelrinexGrid nor a VelrinexPropertyGrid.
						detailControl.SetDatabaseObject(ConnectorDataTable);
					}
				}
			}
			finally
			{
				WaitCursor.Show(false);
			}
		}
	}
}
