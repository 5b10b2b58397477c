/*
 * Finds the grid's active record, reads values from it, and moves focus back to the first row. A
 * GUID stored in ActiveRecordGuid comes before the grid's focus and is by default cleared when
 * read, so the next call falls back to the data. Otherwise a one-row ConnectorDataTable answers
 * directly, and with more rows gridDataControl1's focused row decides. Failures are logged with a
 * translated message and return an empty string or null, or end the move, instead of being
 * rethrown.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Windows = System.Windows;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
	{
		/// <summary>
		/// Pass resetActiveRow as false to read a stored GUID without clearing it, so a later call
		/// still returns it.
		/// </summary>
		public string GetGuidFromActiveRecord(bool resetActiveRow = true)
		{
			string result;
			try
			{
				string activeRecordGuid = this.ActiveRecordGuid;
				if (!string.IsNullOrEmpty(activeRecordGuid))
				{
					if (resetActiveRow)
					{
						this.ActiveRecordGuid = null;
					}
					result = activeRecordGuid;
					return result;
				}
				if (this.ConnectorDataTable == null)
				{
					result = string.Empty;
					return result;
				}
				// With exactly one row the value comes from the connector's Fields rather than the
				// grid, so focus plays no part; a one-row table without a GUID field gives an
				// empty string.
				if (this.ConnectorDataTable.RowCount == 1)
				{
					if (this.ConnectorDataTable.Fields.ContainsKey("GUID"))
					{
						result = this.ConnectorDataTable.Fields["GUID"].ValueString;
					}
					else
					{
						result = string.Empty;
					}
					return result;
				}
				if (this.ConnectorDataTable.Table == null || this.ConnectorDataTable.Table.Rows.Count <= 0)
				{
					result = string.Empty;
					return result;
				}
				// Here the row count is not one and Table has rows, so the grid's focused row
				// decides; a null cell gives an empty string.
				object obj = this.gridDataControl1.GetFocusedRowCellValue("GUID");
				string guid = obj != null ? obj.ToString() : null;
				if (guid != null)
				{
					result = guid;
				}
				else
				{
					result = string.Empty;
				}
			}
			catch (Exception exceptionMessage)
			{
				this.LogException(exceptionMessage, StaticResources.getTranslationForTerm(55433), true);
				result = string.Empty;
			}
			return result;
		}
		public object GetFocusedRow()
		{
			return this.gridDataControl1.GetFocusedRow();
		}
		public object GetFieldValueFromActiveRecord(string fieldName)
		{
			object result;
			try
			{
				// An empty table, or a field name the connector doesn't list, returns null before
				// the grid is consulted.
				if (this.ConnectorDataTable.Table.Rows.Count <= 0 || !this.ConnectorDataTable.Fields.ContainsKey(fieldName))
				{
					result = null;
					return result;
				}
				// CurrentItem is used rather than ActiveRecordGuid, so a stored GUID has no effect
				// here; a current item that isn't a DataRowView also gives null.
				DataRowView dataRowView = this.gridDataControl1.CurrentItem as DataRowView;
				if (dataRowView == null)
				{
					result = null;
					return result;
				}
				result = dataRowView.Row.Field<object>(fieldName);
			}
			catch (Exception exceptionMessage)
			{
				this.LogException(exceptionMessage, StaticResources.getTranslationForTerm(55573), true);
				result = null;
			}
			return result;
		}
		public void MoveFirstRow()
		{
			try
			{
				// A failure to enable selection is logged but does not stop the focus change
				// below.
				try
				{
					this.GridAllowSelection();
				}
				catch (Exception exceptionMessage)
				{
					this.LogException(exceptionMessage, StaticResources.getTranslationForTerm(55622), true);
				}
				this.gridDataControl1.View.BeginInit();
				// Focusing the handle at RowCount first, inside BeginInit/EndInit, makes the later
				// assignment of 0 a real change even when row 0 was already focused, as long as
				// the table has rows.
				this.gridDataControl1.View.FocusedRowHandle = this.ConnectorDataTable.RowCount;
				this.gridDataControl1.View.EndInit();
				this.gridDataControl1.View.FocusedRowHandle = 0;
			}
			catch (Exception exceptionMessage)
			{
				this.LogException(exceptionMessage, StaticResources.getTranslationForTerm(55622), true);
			}
		}
	}
}
