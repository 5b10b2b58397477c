using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Puts a stored summary extension (a calculated or summary display field of the report) into
    /// a pivot grid.
    /// </summary>
    public static class SummaryExtensionFieldBuilder
    {
        /// <summary>
        /// Adds the report's summary extension with the name as a data field; a data field of the
        /// same name is replaced. Nothing happens when no such extension is stored.
        /// </summary>
        public static async Task AddToPivotGridAsync(PivotGrid pivotGrid, string name)
        {
            SummaryExtensionModel model = await SummaryExtensionModel.GetExpressionFieldByName(pivotGrid.Connector, name, pivotGrid.ReportGuid);
            if (model == null)
                return;

            var field = new PivotGridField(model.FieldName, FieldArea.DataArea)
            {
                Caption = model.Caption
            };

            // The Default display type is a calculated field: it gets the expression; any other
            // type shows the summary in that display type.
            if (model.DisplayType == FieldSummaryDisplayType.Default)
            {
                field.UnboundExpression = model.Expression;
                field.UnboundType = FieldUnboundColumnType.Object;
            }
            else
            {
                field.SummaryDisplayType = model.DisplayType;
            }

            foreach (PivotGridField existing in pivotGrid.Fields.Where(f => f.FieldName == field.FieldName && f.Area == field.Area).ToList())
            {
                pivotGrid.Fields.Remove(existing);
            }

            pivotGrid.Fields.Add(field);
        }
    }
}
