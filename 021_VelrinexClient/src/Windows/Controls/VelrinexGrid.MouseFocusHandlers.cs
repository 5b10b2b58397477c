using Velrinex.Client.Common.Grid.Instruments;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaktionslogik für Grid.xaml
/// </summary>
public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
{
	private void OnFulltextFilterChanged(object sender, TextChangedEventArgs e)
	{
		// At most one full-text comparison is kept in the query; it is found by this fixed field
		// name and then added, updated or removed.
		cFilterComparison filterComparison = CurrentProject.Query.Comparisons.FirstOrDefault(_ => _.FieldName == "FB_full_textcol_private");
		var filter_key = TextBoxFulltextFilter.Text.Trim();
		OriginalFiltertext = filter_key;
		// The format is applied before the empty check, so a format that adds text around an empty
		// key stops the comparison from ever being removed.
		filter_key = SearchTextFilterComparison.GetFilterTextWithDummy(FulltextSearchType ?? string.Empty, filter_key);
		if (filter_key == string.Empty)
		{
			if (filterComparison != null)
				CurrentProject.Query.Comparisons.Remove(filterComparison);
		}
		else if (filterComparison == null)
		{
			CurrentProject.Query.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.FullText, 
				filter_key));
		}
		else
		{
			filterComparison.ComparisonValue = filter_key;
		}
		InitializeRefreshTimer();
	}

	private async void TimerRefreshGrid_Tick(object sender, System.EventArgs e)
	{
		await StartReloadHandlingAsync(true);
	}

	/// <summary>
	/// Restarting an existing timer instead of creating a new one debounces typing: each keystroke
	/// pushes the refresh back by the full 400 ms, so the grid refreshes once, 400 ms after the
	/// last change.
	/// </summary>
	private void InitializeRefreshTimer()
	{
		if (refreshTimer != null)
		{
			refreshTimer.Stop();
		}
		else
		{
			refreshTimer = new DispatcherTimer();
			refreshTimer.Tick += TimerRefreshGrid_Tick;
			refreshTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);
		}
		refreshTimer.Start();
	}

	/* <summary>
     * Grid's View: mouse click [no double-click] => focus grid's first row filter field!
     * </summary>
     */
	private async void View_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
	{
		this.GridInteractionCounter = -1;
		await FocusCellEditor();
	}
	/* <summary>
     * Grid: WPF mouse click [no double-click] => focus grid's first row filter field!
     * </summary>
     */
	private async void Grid_MouseDown(object sender, MouseButtonEventArgs e)
	{
		this.GridInteractionCounter = -1;
	}
	private void ReservedHook()
	{
	}

	private void Grid_DragEnter(object sender, DragEventArgs e)
	{
		try
		{
			// The flag is reset on every enter, so it is set only while the current drag carries
			// "Weboptimizer" data.
			isDragActive = false;
			DataObject dataObject = e.Data as DataObject;
			if (dataObject != null && dataObject.ContainsFileDropList())
			{
				e.Effects = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent("Weboptimizer"))
			{
				e.Effects = DragDropEffects.Copy;
				isDragActive = true;
			}
			// The event is marked handled even when no branch matched, which leaves the default
			// effect for unsupported data.
			e.Handled = true;
		}
		catch (Exception ex)
		{
			typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: global::Common.Logging.LogLevel.Error, category: "Fehler beim auswerten des DragEnter Events!");
		}
	}

	private async void Grid_Drop(object sender, DragEventArgs e)
	{
		await HandleDropAsync(e);
	}

	private async void View_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		// The short delay lets the double-click finish its own handling before the cell editor
		// takes focus.
		await Task.Delay(300);
		this.GridInteractionCounter = -1;
		await FocusCellEditor();
		UcMouseDoubleClick?.Invoke(this, EventArgs.Empty);
		// The row under the double click is opened as a record.
		await OpenRecordAsync(GetGuidFromActiveRecord());
	}

	private async void LabelInfo_MouseDown(object sender, MouseButtonEventArgs e)
	{
		GridInteractionCounter = -1;
	}
	/* <summary>
     * Grid's GotFocus stuff to show an border if the grid has the focus.
     * </summary>
     */
	private void Grid_GotFocus(object sender, RoutedEventArgs e)
	{
		try
		{
			ReservedHook();
			// The focus border is shown only on editable detail grids; lost focus resets detail
			// grids no matter whether they are read-only.
			if (GridType == GridType.Detail && !isReadOnly)
			{
				gridDataControl1.Margin = new Thickness(3);
				GridOverGrid.Background = FocusedBorderBrush;
			}
			RoutedEventHandler eventHandler = this.gotFocusHandler;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
			// Handling the event here keeps focus from bubbling further when the grid sits inside
			// a project.
			if (ParentProject != null)
				e.Handled = true;
		}
		catch (Exception ex)
		{
			typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: global::Common.Logging.LogLevel.Error, category: "Fehler beim anzeigen des PDF-Vorschaubildes!");
		}
	}
	/* <summary>
     * Grid's LostFocus stuff to show an border if the grid has the focus.
     * </summary>
     */
	private void Grid_LostFocus(object sender, RoutedEventArgs e)
	{
		try
		{
			if (CurrentProject == null)
				return;
			if (GridType == GridType.Detail)
			{
				gridDataControl1.Margin = new Thickness(1);
				GridOverGrid.Background = (Brush)new BrushConverter().ConvertFromString("InactiveBorderColor");
			}
			RoutedEventHandler routedEventHandler = this.lostFocusHandler;
			if (routedEventHandler != null)
			{
				routedEventHandler(this, e);
			}
		}
		catch (Exception ex)
		{
			typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: global::Common.Logging.LogLevel.Error, category: "Fehler beim ausblenden des Vorschaubildes!");
		}
	}
	/* <summary>
     * Catch focus event to propagate it to columns!
     */
	protected override void OnGotFocus(RoutedEventArgs e)
	{
		base.OnGotFocus(e);
		// Focus given to the user control is forwarded to the inner grid so that keyboard input
		// reaches its cells.
		gridDataControl1.Focus();
	}

	/// <summary>
	/// This hides UserControl.Focus, so calls through a VelrinexGrid reference focus the inner grid
	/// and return no result.
	/// </summary>
	public new void Focus() => gridDataControl1.Focus();

	/// <summary>
	/// The project the grid works in: its query is the grid's current filter.
	/// </summary>
	private GridProject CurrentProject => new GridProject(this);

	/// <summary>
	/// The detail view the grid sits in; null for a grid of the desktop.
	/// </summary>
	private VelrinexDetailViewEx ParentProject => DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<VelrinexDetailViewEx>(this);

	private class GridProject
	{
		private readonly VelrinexGrid grid;

		public GridProject(VelrinexGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// The grid's current filter, made empty when the grid has none yet.
		/// </summary>
		public cFilter Query => this.grid.CurrentFilter ??= new cFilter();
	}
}
