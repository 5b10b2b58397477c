/*
 * Supplies a pie chart tile with its slices. Two lazily cached properties find which selected
 * database field gives the slice labels and which gives the slice values. Points then turns each
 * row of the tile's data table into one point from those two columns.
 */
using DevExpress.Xpf.Charts;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Controls.Dashboard.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public class PieChartViewModel : ChartViewModel
    {
        /// <summary>
        /// The tile the factory builds for this model, hosted by the parent in the given layout.
        /// </summary>
        public PieChartViewModel(Velrinex.Client.Controls.Dashboard.Models.Tiles.ChartModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl) : this()
        {
            Initialize(model, parent, layoutControl);
        }

        private string _argumentDataMember;
        public string ArgumentDataMember
        {
            get
            {
                // The field name is cached once found. While no selected field carries the
                // argument chart option, the name stays null and the search runs again on every
                // read.
                if (_argumentDataMember is null)
                {
                    var stf = this.TileModel.SelectedDatabaseFields.Where(stf => stf.ChartOption != null && stf.ChartOption.Type == ChartAxis.ARGUMENT_DATA_MEMBER).FirstOr(null);
                    if (stf is not null)
                        _argumentDataMember = stf.FieldName;
                }
                return _argumentDataMember;
            }
        }
        private string _valueDataMember;
        public string ValueDataMember
        {
            get
            {
                // This is the same lazy, cached lookup as ArgumentDataMember, but it matches the
                // value axis type instead.
                if (_valueDataMember is null)
                {
                    var stf = this.TileModel.SelectedDatabaseFields.Where(stf => stf.ChartOption != null && stf.ChartOption.Type == ChartAxis.VALUE_DATA_MEMBER).FirstOr(null);
                    if (stf is not null)
                        _valueDataMember = stf.FieldName;
                }
                return _valueDataMember;
            }
        }
        public PieChartViewModel()
        {
        }
        /// <summary>
        /// The sequence is rebuilt on each read, with one point per row in table order. Each label
        /// is the argument column's string form, and each value is the value column cast to double.
        /// </summary>
        public IEnumerable<SeriesPoint> Points => ((IDataTable)this.DataSource).Rows.Cast<IDataRow>().Select(a => new SeriesPoint(a[this.ArgumentDataMember].ToString(), (double)a[this.ValueDataMember]));
    }
}
