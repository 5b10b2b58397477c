/*
 * Fills the desktop's content areas and moves the user between them. It opens detail views whose
 * grid is filtered to one object and the rows it owns. It rebuilds the menu and the boxes board
 * only when the language or the controllers changed after lastChangeDesktop. It loads the old
 * dashboard and the list viewer, and selects rows in a target grid by querying primary keys and
 * building an OR filter from them. The fields board, Actualllview, DesktopMenu and
 * lastChangeDesktop cache what was built, so repeated calls reuse it.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Velrinex.Client.Common.PluginAttribute;


namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Desktop view in VelrinexPlayer
	/// </summary>
	public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent
	{
		/// <summary>
		/// Builds a VelrinexGrid over the object's row and the rows it owns, then opens a detail
		/// view on it. With bOnlyCheck the grid is still constructed, but null is returned before
		/// any view opens.
		/// </summary>
		private async Task<VelrinexDetailViewEx> ShowDetailViewAsync(VelrinexObject @object, bool bOnlyCheck = false, bool bBringToFront = true)
		{

			List<DataRowState> states = new List<DataRowState>
				{
					DataRowState.Unchanged
				};
			// For the user object no row-state list is passed and the controller load is skipped.
			// Every other object requests only unchanged rows and first ensures a type controller
			// exists, adding one if none is found.
			if (@object.ObjectName == Config.Settings.userobject)
				states = null;
			else
			{
				await TypeControllerUtils.CheckObjectIsLoaded(@object.ObjectName, addControllerIfNotFound: true, withoutCache: false);
			}

			// Example: autoid 42 gives "(autoid = 42 or ownerautoid = 42)", so the grid shows the
			// object and the rows it owns; values are concatenated into the text directly.
			string filter = "(autoid = " + @object.autoid + " or ownerautoid = " + @object.autoid + ")";
			// Rows of several object types share the short-name table, so the filter is narrowed
			// to this object's objecttype, e.g. " and shortnametableobjecttype = 7".
			if (Shortnametable == @object.ObjectName)
				filter += " and shortnametableobjecttype = " + @object.objecttype;
			VelrinexGrid mgrid = new VelrinexGrid(@object.ObjectName, filter, states, selectRowTag: null);
			if (bOnlyCheck)
				return null;
			// These are set only after the bOnlyCheck exit, so the check path never binds the grid
			// to the object.
			mgrid.objecttype = @object.objecttype;
			mgrid.objectname = @object.ObjectName;
			mgrid.actRow = @object;
			return VelrinexDetailViewEx.showVelrinexDetailView(@object.ObjectName, @object: @object, myGrid: mgrid, bOnlyCheck: false, bBringToFront: bBringToFront);
		}

		/// <summary>
		/// Same grid setup as ShowDetailViewAsync, but opened through showVelrinexDetailViewEx,
		/// with showElement passed through.
		/// </summary>
		private async Task<VelrinexDetailViewEx> ShowDetailViewElementAsync(VelrinexObject @object,
			bool bOnlyCheck = false, bool showElement = true)
		{

			List<DataRowState> states = new List<DataRowState>
				{
					DataRowState.Unchanged
				};
			if (@object.ObjectName == Config.Settings.userobject)
				states = null;
			else
			{
				await TypeControllerUtils.CheckObjectIsLoaded(@object.ObjectName, addControllerIfNotFound: true, withoutCache: false);
			}

			string filter = "(autoid = " + @object.autoid + " or ownerautoid = " + @object.autoid + ")";
			if (Shortnametable == @object.ObjectName)
				filter += " and shortnametableobjecttype = " + @object.objecttype;
			VelrinexGrid mgrid = new VelrinexGrid(@object.ObjectName, filter, states, selectRowTag: null);
			if (bOnlyCheck)
				return null;
			mgrid.objecttype = @object.objecttype;
			mgrid.objectname = @object.ObjectName;
			mgrid.actRow = @object;
			// The result is cast directly, so a return that is not a VelrinexDetailViewEx would
			// throw InvalidCastException here.
			return (VelrinexDetailViewEx)VelrinexDetailViewEx.showVelrinexDetailViewEx(@object.ObjectName, @object: @object, myGrid: mgrid, bOnlyCheck: false, showElement: showElement);
		}
		/// <summary>
		/// Returns the cached DesktopMenu unless the language or the controller set changed after
		/// lastChangeDesktop; then the menu is rebuilt.
		/// </summary>
		private async Task<DesktopMenu> LoadDesktopMenuAsync()
		{
			DesktopMenu retVal;
			int ct = -1;
			// A LastChangeToController of DateTime.MinValue means no controller change is
			// recorded, so only the language timestamp counts then.
			if (Translate.lastChangeToLanguage > lastChangeDesktop || (TypeControllerUtils.LastChangeToController != DateTime.MinValue && TypeControllerUtils.LastChangeToController > lastChangeDesktop))
			{
				// After more than 15 minutes, if the menu grid is already shown in the layout
				// panel, the title is reset and the existing menu is returned. lastChangeDesktop
				// is not updated on that path, so the same check runs on the next call.
				if ((DateTime.Now - lastChangeDesktop).TotalMinutes > 15)
				{

					VelrinexGrid? g = (LayoutPanel.Content as LayoutGroup)?.Content as VelrinexGrid;
					if (g != null)
					{
						if (g.objectname == DesktopMenu.objectname)
						{
							labelTitle.Text = Translate.translateUiString("Home");
							return DesktopMenu;
						}
					}
				}

				// Moving lastChangeDesktop to now makes later calls return the cached menu until
				// another language or controller change.
				retVal = await setupMenu(ct);
				lastChangeDesktop = DateTime.Now;
			}
			else
			{
				retVal = DesktopMenu;
			}

			return retVal;
		}

		/// <summary>
		/// Rebuilds the boxes desktop only when no board exists or the language changed after
		/// lastChangeDesktop. In every other case, and on any failure, null is returned rather than
		/// the existing board.
		/// </summary>
		private async Task<VelrinexBoxes> LoadBoxesAsync()
		{
			if (board == null || Translate.lastChangeToLanguage > lastChangeDesktop)
			{
				int ct = -1;
				// The header row (row 0, 32 high) is added before the server call, so its two
				// buttons appear even when loading the board fails.
				paneldesktop.Children.Clear();
				var gTabHeader = new Grid();
				gTabHeader.Height = 32;
				Grid.SetRow(gTabHeader, 0);
				var sTabButtons = new StackPanel();
				var bAdd = new Button();
				bAdd.Background = new SolidColorBrush(Colors.Transparent);
				bAdd.Padding = new Thickness(5);
				bAdd.Width = 50;
				bAdd.Content = new Image()
				{
					Source = new BitmapImage(new Uri("pack://application:,,,/Velrinex.Client.Windows;component/Resources/addnew.png", UriKind.RelativeOrAbsolute)),
					Width = 20,
					Height = 20,
					Stretch = Stretch.Uniform
				};
				// The add button runs HandleDesktopLoaded, which calls AddBox.
				bAdd.Click += HandleDesktopLoaded;
				var bSelect = new Button();
				bSelect.Background = new SolidColorBrush(Colors.Transparent);
				bSelect.Padding = new Thickness(5);
				bSelect.VerticalAlignment = VerticalAlignment.Top;
				bSelect.Width = 50;
				bSelect.Content = new Image()
				{
					Source = new BitmapImage(new Uri("pack://application:,,,/Velrinex.Client.Windows;component/Resources/settings.png", UriKind.RelativeOrAbsolute)),
					Width = 20,
					Height = 20,
					Stretch = Stretch.Uniform
				};
				bSelect.Click += HandleUnloadAsync;
				sTabButtons.Children.Add(bAdd);
				sTabButtons.Children.Add(bSelect);

				sTabButtons.HorizontalAlignment = HorizontalAlignment.Right;
				gTabHeader.Children.Add(sTabButtons);
				paneldesktop.Children.Add(gTabHeader);
				try
				{
					// board is stored before the control is created, so later calls skip the
					// rebuild even if the steps below throw or yield another control type.
					board = await VelrinexBoxes.createVelrinexDesktopbyServer(ct);
					if (board != null)
					{
						board.retValue.desktop = this;
						// The control type is resolved from board.gridType by name; with
						// throwOnError true an unknown name throws into the catch below. The nine
						// arguments must match one of that type's constructors in order and count,
						// or Activator throws.
						object o = Activator.CreateInstance(Type.GetType(board.gridType, true), new object[] { board.retValue, board.myGrid, board.actualBox, 0, board.defaultCustomizingBoxes, board.boxtextvalues, board.withoutTitle, board.modern, null });
						if (o != null)
						{
							// The board is returned only when the created control is a
							// VelrinexObjectControl. Otherwise null is returned, even though board
							// stays set.
							if (o is VelrinexObjectControl)
							{
								VelrinexObjectControl tabpage = (VelrinexObjectControl)o;
								Grid.SetRow(tabpage, 1);
								paneldesktop.Children.Add(tabpage);
								tabpage.Show();
								return board;
							}
						}
					}
				}
				catch (Exception e)
				{
					// The failure is logged and shown as a warning; the method then falls through
					// to return null.
					string errorStr = "Fehler beim Lesen des Objektes VelrinexDesktop: " + e.Message;
					Log.Error(errorStr);

					xaas.showWarning(this, "Error", errorStr);
				}
			}
			return null;
		}

		/// <summary>
		/// Clears board, so the next LoadBoxesAsync builds a new one. Dashboards are read from the
		/// server only when the list is null, not when it is empty, and the first dashboard's
		/// Analytics is returned.
		/// </summary>
		private async Task<VelrinexDashboardOld> LoadOldDashboardAsync()
		{
			var boards = this.Munixodashboards;
			board = null;
			if (boards == null)
			{
				await ReadDesktopFromServer();
				boards = Munixodashboards;
			}
			if (boards != null && boards.Count > 0)
			{
				return boards[0].Analytics;
			}

			return null;
		}
		private async Task<VelrinexLLViewer> LoadLlViewerAsync()
		{
			// The current viewer is reused when it already shows shorttableobjectname. Otherwise a
			// new one is fetched, and on a null result or an exception Actualllview and the panel
			// stay as they were and null is returned.
			if (Actualllview == null || (Actualllview != null && Actualllview.objectname != shorttableobjectname))
			{
				int cnt = -1;
				try
				{
					VelrinexLLViewer shorttable = await VelrinexLLViewer.getVelrinexLLViewerbyServer(cnt, shorttableobjectname, null, true, cleartable: true, onTheFlyEditor: Velrinex.ControlsV2.Desktop.ShowAsOnTheFlyEditor.SelectRowInGrid);
					if (shorttable != null)
					{
						Actualllview = shorttable;
						pannelllViewer.Children.Clear();
						pannelllViewer.Children.Add(shorttable);
						return shorttable;
					}
				}
				catch (Exception e)
				{
					string errorStr = "Fehler beim Lesen der Tabelle " + shorttableobjectname + ": " + e.Message;
					Log.Error(errorStr);
					xaas.showWarning(this, "Error", errorStr);
				}
			}
			else
			{
				return Actualllview;
			}
			return null;
		}
		/// <summary>
		/// Show the selected row of fromGrid in the grid with objectName. Important: Filter and the ObjectNamge of fromGrid must be the same!
		/// </summary>
		/// <param name="selectRowTag">An alphanumeric tag which will be setted to the found row within the grid and mustn't be longer than 50 chars. </param>
		/// <param name="objectName">The name of the object which contains the row and where the grid will be shown.</param>
		/// <param name="filter">The filter to get the record starting to switch.</param>
		/// <param name="filterText"></param>
		/// <param name="setFocus"></param>
		public async Task SelectRowFromGridAsync(object selectRowTag, string objectName, cFilter filter, string filterText, bool multiSelect, bool setFocus)
		{
			// The source grid is whatever VelrinexGrid sits in the main layout panel; it may be
			// null, and then only the filter drives the key query.
			VelrinexGrid? fromGrid = (LayoutPanel.Content as LayoutGroup)?.Content as VelrinexGrid;
			Dictionary<string, object> wherevalues = new Dictionary<string, object>();
			string? tableName;
			var type = TypeControllerUtils.GetType(objectName);
			string? sql = null;
			string[] keyFields = DbSqlService.getPrimaryKeyFields(type);
			if (string.IsNullOrEmpty(filterText))
				filterText = "";
			ServerConnectorAnswer answer = null;
			// Without primary key fields no row condition can be built, so nothing is queried or
			// shown.
			if (keyFields == null || keyFields.Length == 0)
				return;
			if (TypeControllerUtils.getCustomDataTable(objectName, out tableName, out IDataTable dataTable))
			{
				// For a custom data table the key columns of every row are fetched; the caller's
				// filter is not applied to this query.
				FormattableString sqlForCustomTable = $"SELECT \"{String.Join("\",\"", keyFields)}\" FROM \"{tableName}\" ";
				answer = await QueryHandler.getMultiRecordAnswerFromServerAsync(sqlForCustomTable);
			}
			else
			{

				//get autoid of main row selected
				if (filter != null)
				{
					wherevalues = filter.getFiltervalues();
					// The filter's values and SQL text form the WHERE part. A quick-search text in
					// the filter is ANDed to that SQL, and its display text replaces filterText.
					sql = filter.getFilter(withValues: true, stringnochanged: false, withoutGroups: true, withstoredfilter: true, primarykeyonly: false, showparameters: true);
					if (filter.getSearchText(forDelete: false) != null)
					{
						sql += " and " + filter.getSearchText(forDelete: false).Item2;
						filterText = filter.getSearchText(forDelete: false).Item1;
					}
				}
				var rows = fromGrid?.getGridControl(true)?.VisibleRowCount;
				// The first cell of the source grid decides the query: a cobjects row selects all
				// cobjects columns, anything else selects distinct key fields of objectName.
				object? row = fromGrid?.getGridControlRowObject(0, 0);

				string? qForKeys = row is Velrinex.Database.cVelrinexTypes.cobjects ?
					DbSqlService.getProperSelectSQL(nameof(Velrinex.Database.cVelrinexTypes.cobjects), "*", null, null, false)
					: DbSqlService.getProperSelectSQL(objectName, keyFields, Distinct: true);
#pragma warning disable CS0618 // Type or member is obsolete
				// Errors are not thrown, and a result that is not a ServerConnectorAnswer leaves
				// answer null, so no grid is filtered.
				object keysAnswer = await ProgramUtils.QueryHandlerMember(qForKeys, sql, wherevalues, typeof(Velrinex.Database.cVelrinexTypes.cobjects), throwError: false);
#pragma warning restore CS0618 // Type or member is obsolete
				if (keysAnswer is ServerConnectorAnswer)
				{
					answer = keysAnswer as ServerConnectorAnswer;
				}

			}
			if (answer != null)
			{
				var showGrid = FindGridByObjectName(objectName, out System.Windows.UIElement? panel);
				if (panel != null && panel is LayoutGroup)
					((LayoutGroup)panel).ItemWidth = new System.Windows.GridLength(2.5, System.Windows.GridUnitType.Star);

				if (showGrid != null)
				{
					sql = "";

					// Each returned row becomes a bracketed AND of key equalities, and rows are
					// joined with OR. Example: key autoid and rows 5 and 6 give "(autoid='5' ) or
					// (autoid='6' )". Single quotes in values are doubled.
					foreach (var row in answer.dataTable)
					{
						if (sql != "")
							sql += " or ";
						string rowCondition = "";
						foreach (var kf in keyFields)
						{
							string cond = kf + "='" + dataRowExtensionMethods.Field(((DataRow)row), kf).ToString().Replace("'", "''") + "' ";
							if (rowCondition != "")
								rowCondition += " and ";
							rowCondition += cond;
						}
						sql += "(" + rowCondition + ")";

					}
					// The caller's filter is preferred, then the target grid's current one, and
					// the key condition is ANDed with it. With neither, the key condition alone
					// becomes the filter. With no key condition, an existing filter is used
					// unchanged.
					cFilter? newfilter = filter;
					if (newfilter == null && showGrid.filter != null)
						newfilter = showGrid.filter;
					if (newfilter != null && sql != "")
						cFilter.addandcondition(ref newfilter, "(" + sql + ") and " + newfilter.getFilter(false), null);
					else if (newfilter == null)
						newfilter = new cFilter(sql);

					// The filter is set before databind, and ApplyFilterAsync runs after binding
					// with the source grid's current row.
					showGrid.setFilter(newfilter, false);
					await showGrid.databind(null, null);

					await ApplyFilterAsync(newfilter, filterText, multiSelect, fromGrid?.actRow, showGrid);
				}
			}

		}

		/// <summary>
		/// With clear the caption is dropped: the search box shows nothing and the caption host
		/// gets an empty string. isInitialized is reset, and the caret ends after the caption text.
		/// </summary>
		private void UpdateCaption(string caption, bool clear)
		{
			if (clear)
				caption = null;
			SearchBox.Text = caption;
			SearchBox.SelectAll();
			isInitialized = false;
			if (caption == null)
				caption = string.Empty;
			SearchBox.Focus();
			GetCaptionHost(MainContent).Caption = caption;
			GetCaptionHost(MainContent).CaretIndex = 0;
			GetCaptionHost(MainContent).CaretIndex = caption.Length;
		}

		private void RebuildBreadCrumb(object content)
		{
			// The caption host's content is replaced first. A breadcrumb tag with the current
			// back/forward index is appended only when CurrentCaption is not null, and tags are
			// never removed here.
			GetCaptionHost(MainContent).Content = content as UIElement;
			string caption = CurrentCaption;
			if (caption != null)
			{
				ObservableCollection<TagViewModel> items = BreadCrumb.TagList;
				TagViewModel tag = new TagViewModel();
				tag.Identifier = _backAndForwardIndex;
				tag.Caption = caption;
				items.Add(tag);
			}
		}

		private async Task<cFilter> ApplyFilterAsync(cFilter filter, string filterText, bool multiSelect, VelrinexObject? obj, VelrinexGrid myGrid)
		{
			// Returns the filter unchanged only when it yields no filter text and filterText is
			// null. An empty filterText still proceeds: with a null filter it creates cFilter("")
			// and adds sorting.
			if ((filter == null || filter.getFilter(false) == null) && filterText == null)
			{
				return filter;
			}

			var v = myGrid.getGridControl(false);

			if (filter == null)
				filter = new cFilter("");

			if (!string.IsNullOrEmpty(filterText))
				filter.setQuickSearchText(filterText, false);
			// In single-select mode the grid is ordered by its first sort column when one exists.
			// In multi-select mode sorting is only added when a sort
			// column exists.
			if (!multiSelect)
			{
				if (v != null && v.SortInfo.Count > 0)
					filter.addCondition(v.SortInfo.First().FieldName, "ASC", "orderby");
			}
			else
			{
				if (v != null && v.SortInfo.Count > 0)
					filter.addCondition(v.SortInfo.First().FieldName, "ASC", "orderby");
			}
			// The grid control re-reads its data source; when no grid control is available this
			// step is skipped.
			v?.DataSourceRefresh();
			return filter;
		}

		private VelrinexGrid FindGridByObjectName(string objectTableName, out UIElement? panel)
		{
			VelrinexGrid grid = null;
			panel = null;
			// Only direct children of GridDesktop are searched, and the first match by object name
			// wins. panel is null when the match's actRow is not a VelrinexObject.
			foreach (VelrinexGrid mgrid in GridDesktop.Children.OfType<VelrinexGrid>())
			{
				if (mgrid.objectname == objectTableName)
				{
					grid = mgrid;
					panel = (mgrid.actRow as VelrinexObject)?.Panel;
					break;
				}
			}

			// Returns null, with panel null, when no direct child grid has the object name.
			return grid;

		}

		public async Task SelectRowFromGridAsync(object selectRowTag, string objectName, cFilter filter, string filterText, bool multiSelect)
		{
			// The overload without setFocus passes true.
			await SelectRowFromGridAsync(selectRowTag, objectName, filter, filterText, multiSelect, true);
		}

		[Obsolete("Use SelectRowFromGridAsync instead.")]
		[UsedByPlugins]
		public void SelectRowFromGrid(object selectRowTag, string objectName, cFilter filter, string filterText, bool multiSelect)
		{
			// The call is started but not awaited, so the method returns before selection
			// completes and the caller never sees its exceptions.
			SelectRowFromGridAsync(selectRowTag, objectName, filter, filterText, multiSelect, true).ConfigureAwait(false);
		}

		private VelrinexEMail.EMailAdress CreateEMailAddress(IDataRow row)
		{
			VelrinexEMail.EMailAdress address = new VelrinexEMail.EMailAdress();
			address.Address = Convert.ToString(row[""]);
			address.Name = Convert.ToString(row[""]);
			// When the name column converts to an empty string, the address doubles as the display
			// name.
			if (address.Name == string.Empty)
				address.Name = address.Address;
			return address;
		}

		/// <summary>
		/// Open a VelrinexGrid containing objects given.
		/// </summary>
		/// <param name="object"></param>
		/// <param name="bOpen"></param>
		/// <returns></returns>
		[UsedByPlugins]
		public async Task ShowObjectGridFiltertext(VelrinexObject @object, bool bOpen, string filtertext)
		{
			// The filter text becomes the quick-search text of a new empty cFilter, and
			// setQuickSearchText's return value is passed on as the filter.
			await ShowObjectGridFilterAsync(@object, bOpen, new cFilter().setQuickSearchText(filtertext, false));
		}

		private bool CanCloseDesktop()
		{
			// A shown menu decides for itself. Content that is not a grid can always close, and a
			// grid defers to ActiveGrid.
			DesktopMenu menu = MainContent as DesktopMenu;
			if (menu != null)
				return menu.CanClose;
			if (!(MainContent is VelrinexGrid))
				return true;

			return ActiveGrid.CanClose;
		}

		/// <summary>
		/// Wired to the add button built in LoadBoxesAsync.
		/// </summary>
		private void HandleDesktopLoaded(object sender, EventArgs e)
		{
			AddBox();
		}
	}
}
