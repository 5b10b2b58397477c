/*
 * Builds the filter area of a BI report view from the filter fields of the report in the first row
 * of the tree list. Each distinct Order value gets its own WrapPanel row, and each field's control
 * is placed in the row matching its Order. The button row is added after all field rows, so it
 * always sits below them. Visible standard filter controls are linked to each other as a chain of
 * neighbours.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexBI : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl, IDisposable
	{
		/// <summary>
		/// Hides both grids so only the filter panel shows, then rebuilds that panel from scratch.
		/// Calling it again clears the previous controls first.
		/// </summary>
		private async Task GenerateBIQueryControlsAsync()
		{
			if (dataGrid != null)
			{
				dataGrid.Visibility = Visibility.Collapsed;
			}
			if (pivotGrid != null)
			{
				pivotGrid.Visibility = Visibility.Collapsed;
			}
			StackPanelFilterFields.Visibility = Visibility.Visible;
			StackPanelFilterFields.Children.Clear();
			// Row 0 of the tree list supplies the report, and its Executor holds the filter
			// definitions.
			ReportObject rp = (ReportObject)treeListView1.DataControl.GetRow(0);
			VelrinexBIObject biObject = rp.Executor;
			var lst = biObject.FilterFields;
			// Concatenating a single 0 keeps Max from throwing on an empty list. For example,
			// Orders {0, 2} give 2, and no fields give 0.
			int nMax = lst.Select(testItem => testItem.Order).Concat(new int[1]).Max();
			// Creates nMax + 1 rows so Children[field.Order] can index them directly. Orders {0,
			// 2} produce three rows, and the middle row stays empty.
			for (int nno = 0; nno <= nMax; nno++)
			{
				WrapPanel hRowWrap = new WrapPanel();
				StackPanelFilterFields.Children.Add(hRowWrap);
			}
			VelrinexControlField hCurField = null;
			foreach (var field in lst)
			{
				// Dynamic SQL fields get a record grid and skip the Hidden check below.
				if (field.UseDynSQL)
				{
					VelrinexBIObject.RecordFieldsGrid hThisControl = new VelrinexBIObject.RecordFieldsGrid(Controller, field.FieldName, field.Caption, field.Description, field.SqlField, field.DetailViewGuid);
					WrapPanel hWrap = StackPanelFilterFields.Children[field.Order] as WrapPanel;
					if (hWrap != null)
					{
						hWrap.Children.Add(hThisControl);
					}
					hThisControl.FilterField = field;
					hThisControl.Margin = new Thickness(3);
					continue;
				}
				if (field.Hidden)
				{
					continue;
				}
				VelrinexControlField hSControl = new VelrinexControlField(UpdateButton, Session);
				// Each control points to the one created before it, and that one points back.
				// Hidden and dynamic SQL fields are left out of this chain.
				hSControl.BelowControl = hCurField;
				if (hCurField != null)
				{
					hCurField.AboveControl = hSControl;
				}
				hCurField = hSControl;
				hSControl.DetailViewGuid = field.DetailViewGuid;
				// A missing width falls back to 400.
				hSControl.Width = field.Width != null ? field.Width.Value : 400;
				hSControl.IsFilterControl = true;
				hSControl.ShowLabel = true;
				// InitFieldAsync is awaited before ControlType and the labels are applied.
				await hSControl.InitFieldAsync(new cField(field.SqlField, field.FieldType, field.ControlType, false, false, false));
				hSControl.ControlType = field.ControlType;
				hSControl.SetLabels(field.FieldName, field.Caption, field.Description);
				WrapPanel hFieldWrap = StackPanelFilterFields.Children[field.Order] as WrapPanel;
				if (hFieldWrap != null)
				{
					hFieldWrap.Children.Add(hSControl);
				}
				hSControl.Margin = new Thickness(3);
				hSControl.FilterField = field;
				// The default value is assigned only after the control is initialised and placed
				// in its row.
				hSControl.Value = field.DefaultValue;
			}
			WrapPanel wpb = new WrapPanel();
			wpb.Margin = new Thickness(5);
			StackPanelFilterFields.Children.Add(wpb);
			Button hBT = new Button();
			hBT.Content = "Update";
			hBT.Width = 200;
			hBT.Height = 30;
			hBT.Margin = new Thickness(3);
			wpb.Children.Add(hBT);
			hBT.Click += ButtonDoQuery_Click;
			ReportObject rpReport = treeListView1.DataControl.GetRow(0) as ReportObject;
			// Only an ExternalReport equal to the empty string adds Preview, Print and PDF. A null
			// value leaves just the Update button.
			if (rpReport != null && rpReport.ExternalReport == string.Empty)
			{
				Button btnPreview = new Button();
				btnPreview.Content = "Preview";
				btnPreview.Width = 200;
				btnPreview.Height = 30;
				btnPreview.Margin = new Thickness(3);
				wpb.Children.Add(btnPreview);
				btnPreview.Click += ButtonPreview_Click;
				Button btnPrint = new Button();
				btnPrint.Content = "Print";
				btnPrint.Width = 200;
				btnPrint.Height = 30;
				btnPrint.Margin = new Thickness(3);
				wpb.Children.Add(btnPrint);
				btnPrint.Click += ButtonPrint_Click;
				Button btnPDF = new Button();
				btnPDF.Content = "PDF";
				btnPDF.Width = 200;
				btnPDF.Height = 30;
				btnPDF.Margin = new Thickness(3);
				wpb.Children.Add(btnPDF);
				btnPDF.Click += ButtonPDF_Click;
			}
			StackPanelFilterFields.Visibility = Visibility.Visible;
		}
	}
}
