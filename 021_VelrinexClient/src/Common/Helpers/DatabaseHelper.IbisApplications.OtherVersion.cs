/*
 * Loads project and franchise pairs from a license table and turns dashboard variable values into
 * filter comparisons. GetIbisApplications opens a server-backed table with a two-part filter and
 * projects each row to a string pair. AddPropertyToFilterAsync records which dashboard variables
 * feed which column, then appends one comparison to the caller's filter, or none for an unset
 * checkbox.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers
{
	public abstract partial class DatabaseHelper
	{
		public async Task<IEnumerable<Tuple<string, string>>> GetIbisApplications()
		{
			var dt = new ServerConnectorDataTable(SystemLicenseTableName, WG_Const.cProjektFieldname, new Database.cFieldNames()
			                                                                                          {WG_Const.cProjektFieldname, "FRANCHISE"});

			// Keeps only rows whose IBIS field is not "T" and whose franchise field is not "9";
			// the second comparison is joined to the first with AND.
			var filter = new Database.cFilter();
			filter.Comparisons.Add(new Database.cFilterComparison(WG_Const.cIBISFieldname, Velrinex.Types.eFieldComparison.Unequal, "T"));
			filter.Comparisons.Add(new Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, WG_Const.cFRANCHISEFieldname, Velrinex.Types.eFieldComparison.Unequal, "9"));
			await dt.Open(filter);

			// The Select is deferred, so rows are only read when the caller enumerates the result,
			// after Open has completed.
			return ((IEnumerable<IDataRow>)dt.Table.Rows).Select(row => new Tuple<string, string>(row[WG_Const.cProjektFieldname].ToString(), row["FRANCHISE"].ToString()));
		}

		/// <summary>
		/// Mutates both usedVariableNames and filterTmp; the used-variable entries are added before
		/// any early return, so they are recorded even when no comparison is appended.
		/// </summary>
		private async Task AddPropertyToFilterAsync(IServerConnector connector, ICollection<UsedVariableModel> usedVariableNames, cFilter filterTmp, cFilterComparison comparison, DashboardVariableWithValueModel dashboardValue, DashboardVariableWithValueModel dashboardValue2)
		{
			//
			// Merke genutzte Variablen für die zu filternde Spalte
			//
			if (comparison is CFilterComparisonWithDisplayField displayComparison)
			    usedVariableNames.Add(new UsedVariableModel { FieldName = dashboardValue.Name, PropertyName = comparison.FieldName, UseValue = displayComparison.UseValue, DisplayPropertyName = displayComparison.DisplayFieldName });
			else
			    usedVariableNames.Add(new UsedVariableModel { FieldName = dashboardValue.Name, PropertyName = comparison.FieldName });

			// A second value is recorded against the same column as the first, keeping the
			// display-field details when the comparison carries them.
			if (dashboardValue2 != null)
			    if (comparison is CFilterComparisonWithDisplayField displayComparison2)
			        usedVariableNames.Add(new UsedVariableModel { FieldName = dashboardValue2.Name, PropertyName = comparison.FieldName, UseValue = displayComparison2.UseValue, DisplayPropertyName = displayComparison2.DisplayFieldName });
			    else
			        usedVariableNames.Add(new UsedVariableModel { FieldName = dashboardValue2.Name, PropertyName = comparison.FieldName });

			// Checkbox values take their own path and always return here, so they never reach the
			// resolve step; when the converter yields null, no comparison is added at all.
			if (dashboardValue is CheckboxDashboardVariableWithValueModel checkboxDashboardVariableWithValueModel)
			{
			    var converter = new DashboardVariableToBooleanValueConverter();
			    if (converter.Convert(checkboxDashboardVariableWithValueModel, typeof(bool), null, null) != null)
			        filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, converter.Convert(checkboxDashboardVariableWithValueModel, typeof(bool), null, null)));
			    return;
			}

			// A variable with this literal name and a non-null Value is used as is, skipping
			// ResolveComparisonValueAsync.
			if (string.Equals(dashboardValue.Name, "VARIABLE_NAME") && dashboardValue.Value != null)
			{
			    VariableCFilterComparison f = new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, dashboardValue.Value);
			    f.ComparisonValue2 = dashboardValue2?.RawValue;
			    filterTmp.Comparisons.Add(f);
			    return;
			}

			// Both values are resolved before the comparison is built, because the comparison
			// below reads dashboardValue.Value after these awaits.
			await ResolveComparisonValueAsync(connector, comparison, dashboardValue);
			if (dashboardValue2 != null)
			    await ResolveComparisonValueAsync(connector, comparison, dashboardValue2);

			// The first operand comes from Value while the second comes from RawValue, and it
			// stays null when no second variable is given.
			VariableCFilterComparison g = new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, dashboardValue.Value);
			g.ComparisonValue2 = dashboardValue2?.RawValue;
			filterTmp.Comparisons.Add(g);
		}
    }
}
