/*
 * Part of a grid user control. It finds and selects a row by the value of its guid column, and it
 * builds the info message and window title from the grid type, paging state, row count and
 * selection. ShowObject stores the connector, object name and field names, initializes the
 * component on the UI thread and starts the data load on background tasks. Callers of ShowObject
 * are not made to wait for any of that work.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using System.Reflection;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using System.Dynamic;
using Velrinex.Client.Common.DataLayer;
using System.Windows.Media.Animation;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls;
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDesktopUserControlWithSettings, ITransversableElement, Classes.IReportUIGrid
	{
		public void SelectGUID(string guid)
		{
			int rowIndex = 0;
			// While a refresh after a save is running, the guid being saved replaces the requested
			// one, so the saved row is selected again.
			if (DvRefreshingAfterSave && CurrentlySavingGuid != string.Empty)
			{
				guid = CurrentlySavingGuid;
			}

			ClearSelection();
			try
			{
				// An empty guid leaves the grid with no selection.
				if (guid.Length > 0)
				{
					// Rows are scanned by increasing index until GetRow returns null. Items that
					// are not DataRowView are skipped but still advance the index, so rowIndex
					// stays the grid's row position; a match on the third row gives rowIndex 2.
					object v = Grid.GetRow(rowIndex);
					while (v != null)
					{
						if (v is DataRowView)
						{
							DataRowView row = v as DataRowView;
							// Convert.ToString turns DBNull into an empty string, which can never
							// equal the non-empty guid here.
							if (Convert.ToString(row.Row["vf_1020000_guid"]) == guid)
							{
								ClearSelection();
								// Invoke runs the selection and focus on the dispatcher thread and
								// blocks until it finishes; the return then ends the scan at the
								// first match.
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									Grid.SelectItem(rowIndex);
									Grid.View.FocusedRowHandle = rowIndex;
									Grid.View.FocusedColumn = Grid.Columns[0];
								}));
								return;
							}
						}

						rowIndex++;
						v = Grid.GetRow(rowIndex);
					}
				}
			}
			catch (Exception ex)
			{
				Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex);
			}
		}


		public void ShowTableInfo()
		{
			switch (this.GridType)
			{
				case GridType.Normal:
				case GridType.Selection:
				case GridType.MultiSelection:
					{
						// When more pages exist, the truncation message takes priority over the
						// no-records message.
						if (HasNextPage)
						{
							ShowInfo(string.Format(Properties.Resources.InfoTruncatedFormat, GetPageSize()), true);
						}
						else if (ConnectorDataTable.Table != null && ConnectorDataTable.Table.Rows.Count == 0)
						{
							ShowInfo(Properties.Resources.InfoNoRecords, true);
						}
						else
						{
							HideInfoRow();
						}
						break;
					}

				case GridType.Detail:
					{
						// Detail grids show only the truncation message, never the no-records
						// message.
						if (HasNextPage)
						{
							ShowInfo(string.Format(Properties.Resources.InfoTruncatedFormat, GetPageSize()), true);
						}
						else
						{
							HideInfoRow();
						}
						break;
					}

				default:
					{
						// A report whose parameters have not been applied asks for them before any
						// row count is considered.
						if (this.GridType == GridType.Report && ReportSettings != null && ReportSettings.HasParameters && !ReportSettings.ParametersApplied)
						{
							ShowInfo(Properties.Resources.InfoReportParametersRequired, true);
						}
						else if (ConnectorDataTable.Table != null && ConnectorDataTable.Table.Rows.Count == 0)
						{
							ShowInfo(Properties.Resources.InfoNoRecords, true);
						}
						else
						{
							HideInfoRow();
						}
						break;
					}
			}

			UpdateInfoPanel();
		}

		private void UpdateWindowTitle()
		{
			if (ConnectorDataTable?.Table == null)
			{
				return;
			}

			// Skipped while the first load is still running, since the row count would not be final
			// yet.
			if (isLoadingData && !isGridReady)
			{
				return;
			}

			if (GridType == GridType.DropDown)
			{
				UpdateDropDownTitle();
				return;
			}

			// Lines are joined with CRLF. For example, 10 rows with 2 selected in a Normal grid
			// gives four lines: records, selected, filter and design.
			string title = string.Format(Properties.Resources.TitleRecordsFormat, ConnectorDataTable.RowCount);
			if (GridType == GridType.Normal || GridType == GridType.Detail)
			{
				int selectedCount = GetSelectedCount();
				if (selectedCount > 0)
				{
					title = title + "\r\n" + string.Format(Properties.Resources.TitleSelectedFormat, selectedCount);
				}

				title = title + "\r\n" + string.Format(Properties.Resources.TitleFilterFormat, SelectedFilterName ?? Properties.Resources.TitleNoFilter);
				title = title + "\r\n" + string.Format(Properties.Resources.TitleDesignFormat, SelectedDesignName ?? Properties.Resources.TitleNoDesign);
			}

			WindowTitle = title;
		}

		public int GetSelectedCount()
		{
			int ret = 0;
			if (Grid?.SelectedItems == null)
			{
				return 0;
			}

			ret = Grid.SelectedItems.Count;
			// With no explicit selection but at least one row, the count is 1, so 0 selected out
			// of 10 rows reports 1.
			if (ret <= 0 && ConnectorDataTable.RowCount > 0)
			{
				ret = 1;
			}

			return ret;
		}

		public object SelectedItem
		{
			get
			{
				return Grid.CurrentItem;
			}
		}

		public async Task RefreshWithoutOpen()
		{
			// The refresh body runs on a thread-pool task. A drop-down grid refreshes only while
			// it has focus; other grid types refresh only while their page contains focus.
			Task action = new(() =>
			{
				if (GridType is GridType.DropDown)
				{
					if (hasFocus is false)
					{
						return;
					}
				}
				else if (pageContainsFocus is false)
				{
					return;
				}

				if (GridType is GridType.DropDown)
				{
					Grid.UpdateDataRow();
				}
				else
				{
					Grid.UpdateData();
				}
			});
			action.Start();
			await action;
		}

		public async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, GridType gridType, bool bOpen, bool isStartDesktopMenu)
		{
			void OpenData()
			{
				// The whole open sequence runs inside an unawaited Task.Run, so ShowObject
				// completes before the data load begins.
				Task.Run(() =>
				{
					if(this.GridType == GridType.DropDown)
					{
						// SetValue is given a null target, which sets the static form of this
						// property on the grid type.
						Grid.GetType()
							.GetProperty("ShowLoadingPanelInPopup",
							BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase)
							.SetValue(null, false, null);
					}

					Grid.SetCurrentValue(GridControl.ShowLoadingPanelProperty, false);

					this.connector = connector;
					this.objectName = objectName;
					this.fieldNames = fieldNames;
					this.GridType = gridType;
					this.bOpen = true;
					this.IsStartDesktopMenu = isStartDesktopMenu;

					if (this.GridType == GridType.Detail)
					{
						// Detail grids also store the connector, table name and field names under
						// these names through SetOwnValue.
						SetOwnValue(connector, "DbConnector");
						SetOwnValue(connector, "Db_Connector");
						SetOwnValue(objectName, "TableName");
						SetOwnValue(fieldNames, "BOP_FieldNames");
					}

					object temp = null;


					if (this.GridType == GridType.DropDown)
					{
						Task.Run(() =>
						{
							this.InvokeIfRequired(() =>
							{
								this.DataContext = this;
								this.InitializeComponent();
							});
						});
					}
					else if(this.GridType == GridType.Detail)
					{
						// Detail initialization blocks until it is done. It sets DataContext to
						// this only while InitializeComponent runs and then restores the previous
						// value. Drop-down initialization above is not waited for.
						Task.Run(() =>
						{
							Application.Current.InvokeIfRequired(() =>
							{
								temp = this.DataContext;
								this.DataContext = this;
								this.InitializeComponent();
								this.DataContext = temp;
							});
						}).GetAwaiter().GetResult();
					}

					// This load task runs separately and does not wait for the drop-down
					// initialization task.
					Task.Run(() =>
					{
						{
							this.DataContext = this;
							Grid.View.LoadingAnimationDuration = TimeSpan.Zero;
							Grid.CurrentColumns = this.columns;
						}

						LoadObjectData();
					});

					Task.Run(() =>
					{
						Application.Current.InvokeIfRequired(() =>
						{
							// The tab header shows the object name and grid type, and a
							// start-desktop-menu object hides the grid.
							if(ucGridTabHeader is not null)
							{
								ucGridTabHeader.lblName.Content = objectName;
								ucGridTabHeader.lblType.Content = gridType.ToString();
								if (isStartDesktopMenu)
								{
									Grid.Visibility = System.Windows.Visibility.Hidden;
								}
							}
						});
					});
				});
			}

			OpenData();
		}
	}
}
