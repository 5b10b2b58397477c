/*
 * Shows report data in a new VelrinexGrid on this desktop. A second table, the formatter source,
 * starts with the same fields as the report data. After the grid is initialized, the formatter
 * fields may be narrowed to those the connector returns for the table and object name. The layout
 * is then loaded, the view refreshed and the grid added as a new element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		/// <summary>
		/// Forwards to SendObjectsMail with its final argument always false.
		/// </summary>
		private async Task SendObjectsMailHandler(string objectName, UIElement placementTarget, bool fromMouse = false, bool fromInsert = false)
		{
			await SendObjectsMail(objectName, placementTarget, fromMouse, fromInsert, false);
		}

		/// <summary>Zeigt einen Report mit dem gegebenen Report-Viewmodell in einem neuen VelrinexGrid an.</summary>
		/// <param name="reportViewModel">Das Report-Viewmodell, das dargestellt werden soll.</param>
		/// <param name="dataTable">Die Datentabelle mit den Daten des Reports.</param>
		/// <param name="caption">Die Überschrift des Reports für die Anzeige.</param>
		/// <returns>Das angelegte Grid.</returns>
		public async Task<VelrinexGrid> ShowReport(ReportViewModel reportViewModel, ServerConnectorDataTable dataTable, string caption)
		{
			// The report Guid string serves as both the select object and the object name, and
			// later as the key for the field-name lookup.
			string objectName = reportViewModel.Report.Guid.ToString();
			cFields fields = new cFields();
			cFieldNames fieldNames = new cFieldNames();
			foreach (KeyValuePair<string, cField> field in dataTable.Fields)
			{
				fieldNames.Add(field.Key);
				fields.Add(field.Key, field.Value);
			}

			// Create Grid and forward some Internal report parameters.
			VelrinexGrid ctrl = new(this)
			{
				GridType = GridType.Report,
				Width = 2000
			};
			ctrl.ObjectDataSource = dataTable;

			// The formatter table takes the report's field names and entries under the report data
			// table name.
			ServerConnectorDataTable formatterDataTable = new ServerConnectorDataTable(dataTable.TableName, CDataLayerServer.ReportDataTableName, fieldNames);
			formatterDataTable.Fill(fields);
			ctrl.ObjectDataSourceForFormatter = formatterDataTable;

			ctrl.ObjectForSelect = objectName;
			ctrl.isDragging = true;
			ctrl.ObjectName = objectName;
			ctrl.ReportViewModel = reportViewModel;

			// An empty table name is replaced before initialization and before the field-name
			// lookup below uses it.
			if (dataTable.DataTableName == string.Empty)
			{
				dataTable.DataTableName = CDataLayerServer.ReportDataTableName;
			}

			await ctrl.InitializeAsync();

			if (ctrl.ObjectName != string.Empty)
			{
				CGridColumnDefinitions columnDefinitions = new CGridColumnDefinitions();
				cFieldNames selectedFieldNames = Connector.GetFieldNames(dataTable.DataTableName, ctrl.ObjectName, ref columnDefinitions);
				ctrl.ObjectDataSourceForFormatter.FieldNames = new cFieldNames();
				ctrl.ObjectDataSourceForFormatter.Fields.Clear();
				// Keeps the source order and drops unselected fields: source A, B, C with
				// selection C, A gives formatter fields A, C.
				foreach (KeyValuePair<string, cField> field in ctrl.ObjectDataSource.Fields.Where(item => selectedFieldNames.Contains(item.Key)))
				{
					ctrl.ObjectDataSourceForFormatter.FieldNames.Add(field.Key);
					ctrl.ObjectDataSourceForFormatter.Fields.Add(field.Key, field.Value);
				}
			}

			// The layout is loaded only after the formatter fields are final.
			await ctrl.LoadLayoutAsync(dataTable.LayoutName, true);
			ctrl.RefreshView();
			await CreateNewElement(ctrl, caption, null, true);

			return ctrl;
		}
	}
}
