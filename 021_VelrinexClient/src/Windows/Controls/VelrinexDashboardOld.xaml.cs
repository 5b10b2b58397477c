/*
 * Loads dashboard fact data and binds it to two pivot grids. The product grid gets only rows whose
 * assortment has nonzero lots; the customer grid gets all rows. Both loaders return early unless
 * the current user holds the "Dashboards_General" tool permission, and both call HasCheckedFilter
 * in a finally block, discarding its result. ShowDataV2 defines the product grid's fields and
 * loads a dashboard data layer, while RefreshDataAsync first prepares grids and basic tables, then
 * builds the data layer from server streams.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Logic;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaction logic for VelrinexDashboardOld.xaml
	/// </summary>
	public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
	public async Task ShowDataV2() {
		try {
			if (!UserHelper.HasCurrentRegularUserToolPermission("Dashboards_General")) return;

			var sw = new Stopwatch();
			sw.Start();

			// Rows are grouped by product file, and the count and quantity columns are summed;
			// Lots is counted by distinct values.
			pfProduct.Fields.Add(new PivotGridField("FK_Product_ProductFile", FieldArea.RowArea) { Caption = "Artikel" });
			pfProduct.Fields.Add(new PivotGridField("CountItems", FieldArea.DataArea) { Caption = "Aufstellungen" });
			pfProduct.Fields.Add(new PivotGridField("TotalEquipmentItemsLots", FieldArea.DataArea) { Caption = "Warenbewegungen" });
			pfProduct.Fields.Add(new PivotGridField("Lots", FieldArea.DataArea) { Caption = "Lose", SummaryType = FieldSummaryType.DistinctCount, UnboundType = FieldUnboundColumnType.Decimal });
			pfProduct.Fields.Add(new PivotGridField("TotalEquipmentItemsQuantity", FieldArea.DataArea) { Caption = "Menge" });
			// SortByField looks up CountItems by name, so that field must already be added above.
			pfProduct.Fields.Add(new PivotGridField("CountEquipments", FieldArea.DataArea) { Caption = "Equipments", SortOrder = FieldSortOrder.Descending, SortByField = pfProduct.Fields["CountItems"], SortBySummaryType = FieldSummaryType.Custom });

			var dataLayerHandler = new DataLayerHandler(null);
			var result = await dataLayerHandler.LoadDataLayerForDashboardAsync();
			// Serializing to JSON and deserializing yields a separate DataLayer object, and the
			// period edits below are made on that object.
			var jsonResult = result.ToJson();
			var testResult = jsonResult.ToDeserializedObject<DataLayer>();
			// The ! applies before ??, so an indeterminate checkbox yields null, then false, and
			// skips the edit; only an unchecked box enters it.
			if (!cbMonthlyEquipments.IsChecked ?? false) {
				testResult.FactEquipments.ForEach(p => {
					// Every row gets today's short date as its beginning period, merging all rows
					// into a single period.
					p.FK_Beginning_TimePeriod = DateTime.Now.ToShortDateString();
				});
			}

			var dataLayer = testResult;
			// Rows without an assortment or with zero lots are left out of the product grid.
			pfProduct.DataSource = dataLayer.FactEquipments.Where(pf => pf.FK_Cart_Assortment != null && pf.FK_Cart_Assortment.Lots != 0);

			await Task.Delay(20);
			Console.WriteLine("SW - DB.0 - LocalData - Elapsed = {0}", sw.Elapsed);

			await Task.Delay(20);
			pfCustomer.DataSource = dataLayer.FactEquipments;
			await Task.Delay(20);

			Console.WriteLine("SW - DB.1 - Time + Customer - Elapsed = {0}", sw.Elapsed);
		}
		finally {
			HasCheckedFilter();
		}
	}

	/// <summary>
	/// Returns true if any of the four toggles is checked; a null IsChecked counts as unchecked.
	/// </summary>
	private bool HasCheckedFilter() {
		if (tbProducts.IsChecked == true || tbProductGroups.IsChecked == true || tbCustomers.IsChecked == true)
			return true;

		return tbCustomerGroups.IsChecked == true;
	}

	internal async Task RefreshDataAsync() {
		try {
			if (!UserHelper.HasCurrentRegularUserToolPermission("Dashboards_General")) return;

			// A grid is set up only if it is not yet initialized and its toggle is checked.
			if (!pfProduct.IsInitialized && tbProducts.IsChecked == true)
				ShowPivotProduct();

			if (!pfCustomer.IsInitialized && tbCustomers.IsChecked == true)
				ShowPivotCustomer();

			await Task.Delay(20);
			Console.WriteLine("Ready with showing PFs");

			// With no toggle checked, no tables or streams are loaded and the grids keep their
			// data.
			if (!(tbProducts.IsChecked ?? false) && !(tbProductGroups.IsChecked ?? false) && !(tbCustomers.IsChecked ?? false) && !(tbCustomerGroups.IsChecked ?? false))
				return;

			// The basic tables are loaded one after another before the data layer is built.
			await DBHandlerBasicData.LoadTableDataAsync<ProductFile>();
			await DBHandlerBasicData.LoadTableDataAsync<Customer>();
			await DBHandlerBasicData.LoadTableDataAsync<EquipmentAssortment>();
			await DBHandlerBasicData.LoadTableDataAsync<Assortment>();
			await DBHandlerBasicData.LoadTableDataAsync<Equipment>();
			await DBHandlerBasicData.LoadTableDataAsync<EquipmentItem>();
			await DBHandlerBasicData.LoadTableDataAsync<EquipmentType>();
			await DBHandlerBasicData.LoadTableDataAsync<Source>();
			await DBHandlerBasicData.LoadTableDataAsync<Target>();

			var dataLayerHandler = new DataLayerHandler(null);

			var dopasStream = await ConnectorProvider.GetClientConnector().Dashboard.GetDashboardOperations();
			var trends2Stream = await ConnectorProvider.GetClientConnector().Dashboard.GetDashboardCarts();
			// If either response has no stream, the method returns without changing either grid's
			// data source.
			if (!dopasStream.Streams.Any() || !trends2Stream.Streams.Any())
				return;

			var dataLayer = await dataLayerHandler.LoadDataLayerForNormalDashboard(dopasStream.Streams[0], trends2Stream.Streams[0]);
			pfProduct.DataSource = dataLayer.FactEquipments.Where(pf => pf.FK_Cart_Assortment != null && pf.FK_Cart_Assortment.Lots != 0);
			pfCustomer.DataSource = dataLayer.FactEquipments;
			// This second load's result is not used.
			await dataLayerHandler.LoadDataLayerForNormalDashboard(null, trends2Stream.Streams[0]);
		}
		finally {
			HasCheckedFilter();
		}
	}

	/// <summary>
	/// Builds a Lots field placed in the filter area with an unbound string type, movable to any
	/// area.
	/// </summary>
	private PivotGridField BuildPivotField() {
		return new PivotGridField("Lots", FieldArea.FilterArea) {
			Caption = "Lose",
			UnboundFieldName = "",
			Visible = true,
			UnboundType = FieldUnboundColumnType.String,
			UnboundExpression = "",
			AllowFilter = true,
			AllowedAreas = FieldAllowedAreas.All,
		};
	}
    }
}
