/*
 * Opens a grid view for a database object on the desktop, in two overloads. The first reuses an
 * already open grid when activation succeeds, applying the new filter and refreshing it. Otherwise
 * it builds a grid, fills it, docks it unless it is embedded, wires its events and updates the
 * layout. The second waits for the core grids, then opens a grid through the tab window helper
 * with a filter built from text. Both log exceptions instead of throwing them.
 */
#region Using

using System;
using System.Threading.Tasks;
using System.Windows.Media;
using DevExpress.Xpf.Docking.Base;
using System.Windows;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

#endregion

#nullable enable
namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop
	{
		[UsedByPlugins]
		public async Task<VelrinexGrid?> OpenVelrinexGridAsync(
			VelrinexObject @object,
			bool isEmbedded,
			cFilter? filter,
			bool bOpen)
		{
			// Stays null when an existing grid is reused or an exception is thrown, so callers get
			// null in those cases.
			VelrinexGrid? MyVelrinexGrid = null;

			try
			{
				if (await ActivateExistingGridAsync(@object.ObjectName))
				{
					// The refresh is skipped when Content is not a VelrinexGrid, even if
					// activation succeeded.
					if (Content is VelrinexGrid CurrentGrid)
					{
						CurrentGrid.SetFilter(filter);
						await CurrentGrid.RefreshAsync(true);
					}
				} else
				{
					MyVelrinexGrid = new VelrinexGrid(this);

					if (isEmbedded)
						MyVelrinexGrid.IsEmbedded = true;

					MyVelrinexGrid.Loaded += OnViewLoaded;
					MyVelrinexGrid.ObjectName = @object.Name;

					// Awaited before the grid is docked and before its events are wired.
					await MyVelrinexGrid.fillGrid(
						Connector,
						@object.ObjectName,
						@object.FieldNames,
						filter,
						GridType.Normal,
						bOpen,
						null,
						false,
						null,
						null,
						null);

					// Embedded grids get no dock element and no layout update.
					if (!isEmbedded)
						await CreateNewElement(MyVelrinexGrid, @object.Caption, @object, true);

					MyVelrinexGrid.ShowDetailRecord += MyGrid_ShowDetailRecord;
					MyVelrinexGrid.NewDetailRecord += MyGrid_NewDetailRecord;
					MyVelrinexGrid.CloseMe += MyGrid_CloseMe;
					MyVelrinexGrid.Closing += HandleUnloadAsync;
					MyVelrinexGrid.AfterRefresh += HandleDesktopLoaded;

					if (!isEmbedded)
						UpdateDesktopLayout();
				}

				// Reached on both the reuse and create paths, but skipped when an exception is
				// thrown.
				isBusy = false;
				isInitialized = false;
			}
			catch (Exception e)
			{
				this.LogError(e, "VelrinexDesktop.OpenVelrinexGridAsync");
			}

			return MyVelrinexGrid;
		}

		[UsedByPlugins]
		public async Task OpenVelrinexGridAsync(
			VelrinexObject @object,
			string? filtertext,
			bool bOpen)
		{
			try
			{
				VelrinexGrid? MyVelrinexGrid = null;

				try
				{
					// No grid is created until the core grids have loaded.
					await WaitForAllCoreGridsLoad();

					MyVelrinexGrid = new VelrinexGrid(this);

					MyVelrinexGrid.SetLog(GetLog(), true);

					await MyVelrinexGrid.OpenWindowAsync(
						OpenWindowsAsync(
							TabInfo(),
							VisualTreeHelper.GetParent(this) as LayoutGroup,
							@object.ObjectDefinition,
							@object,
							true,
							false),
						await @object.ToFilterAsync(this, filtertext, FilterModes.AND), bOpen: bOpen);

					if (MyVelrinexGrid != null)
						MyVelrinexGrid.NewDetailRecord += MyGrid_NewDetailRecord;

					if (MyVelrinexGrid != null)
						MyVelrinexGrid.ShowDetailRecord += MyGrid_ShowDetailRecord;
				} catch (Exception e)
				{
					this.Log(e, $"VelrinexDesktop.OpenVelrinexTabAsync()", false, global::Common.Logging.LogLevel.Error, "VelrinexDesktop.OpenVelrinexTabAsync");
				}
			}
			finally
			{
				// Cleared whether opening succeeded or failed; unlike the first overload, isBusy
				// is left unchanged.
				isInitialized = false;
			}
		}
	}
}
