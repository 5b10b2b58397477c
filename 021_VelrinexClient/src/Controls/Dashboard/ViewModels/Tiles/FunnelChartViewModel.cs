using System.Collections.Generic;
using System.Data;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

/// <summary>
/// Represents a view model for a funnel chart.
/// </summary>
public class FunnelChartViewModel : ChartViewModel
{
    /// <summary>
    /// The tile the factory builds for this model, hosted by the parent in the given layout.
    /// </summary>
    public FunnelChartViewModel(FunnelChartModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl)
    {
        Initialize(model, parent, layoutControl);
    }

    private IEnumerable<ChartRecordViewModel> points;
    public IEnumerable<ChartRecordViewModel> Points
    {
        // Records are built once on first read and cached; setting Points replaces the cache and
        // notifies bindings.
        get => points ?? (points = this.GetChartRecords(dt => this.ConvertDataTable(dt)));
        set
        {
            points = value;
            this.OnPropertyChanged(nameof(Points));
        }
    }

    public FunnelChartModel TileModel
    {
        get => base.TileModel as FunnelChartModel;
        set
        {
            base.TileModel = value;
            // The chart title depends on the model, so bindings are told to refresh it when the
            // model changes.
            this.OnPropertyChanged(nameof(TileCaption));
        }
    }

    /// <summary>
    /// Converts a data table to an enumerable list of chart records.
    /// </summary>
    /// <param name="dt">Datatable to convert.</param>
    /// <returns>Enumerable of chart records.</returns>
    private IEnumerable<ChartRecordViewModel> ConvertDataTable(object dt)
    {
        List<ChartRecordViewModel> res = new List<ChartRecordViewModel>();
        foreach (IDataRow dr in ((DataTable)dt).Rows)
        {
            double value;
            // Rows whose value does not parse as a number, or is zero or negative, are skipped;
            // for example "12.5" is kept and "-3", "0" or "n/a" are dropped.
            if (double.TryParse(dr[this.ValueDataMember].ToString(), out value) && value > 0)
                {
                    res.Add( new ChartRecordViewModel
                    {
                       ArgumentMember = dr[this.ArgumentDataMember].ToString(),
                        ValueMember = value
                    });
                }
        }

        return res;
    }
}
