/*
 * Computes derived fields of a new row when one specific column is calculated. Two text fields are
 * built from the source row, then two server queries on records sharing the source row's key
 * supply an equal-value count, the largest odd value and a percentage.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls {
    public partial class VelrinexBI {
        /// <summary>
        /// Because the handler is async void, the raiser gets control back at the first await, so
        /// the fields set after the queries are written only once those queries finish.
        /// </summary>
        private async void _CalculateRow(object? _, VelrinexBIObject.CalculateRowEventArgs e) {
            if (e.Column.Name != _strings.s80324)
                return;

            e.NewRow[_strings.s6404] = $"{Convert.ToString(e.FromRow[_strings.s80418])}{_strings.s11786}{Convert.ToString(e.FromRow[_strings.s80384])}";
            // The first part is padded to at least three characters, so 7 becomes "007" while 1234
            // stays unchanged.
            e.NewRow[_strings.s80540] = $"{Convert.ToString(e.FromRow[_strings.s80474]).PadLeft(3, '0')}{_strings.s5330}{Convert.ToString(e.FromRow[_strings.s80450])}";
            string tgkey = Convert.ToString(e.FromRow[_strings.s80370]);

            cFieldNames fn = new cFieldNames { _strings.s80474 };
            var t = new ServerConnectorDataTable(ServerConnector, _strings.s80350, fn);
            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(_strings.s80370, eFieldComparison.Equal, tgkey));
            filter.Comparisons.Add(new cFilterComparison(_strings.s80474, eFieldComparison.GreaterEqual, e.FromRow[_strings.s80474]));
            await t.Open(filter);

            long ts = 0;
            e.NewRow[_strings.s15764] = 0;
            foreach (IDataRow tr in t.Rows) {
                if (Convert.ToString(tr[_strings.s80474]) == Convert.ToString(e.FromRow[_strings.s80474]))
                    e.NewRow[_strings.s15764] = Convert.ToInt32(e.NewRow[_strings.s15764]) + 1;

                // Even values are skipped, so ts ends as the largest odd value, or 0 when none is
                // odd.
                if (Convert.ToInt64(tr[_strings.s80474]) % 2 == 0)
                    continue;

                long oldts = Convert.ToInt64(tr[_strings.s80474]);
                if (oldts > ts)
                    ts = oldts;
            }

            // Example: returned values 3, 3, 5, 6 with source value 3 give a count of 2 and ts of
            // 5; since 5 differs from 3, the field takes the row count of 4.
            e.NewRow[_strings.s80554] = ts.ToString() == Convert.ToString(e.FromRow[_strings.s80474]) ? e.NewRow[_strings.s15764] : t.RowCount;

            if (Convert.ToString(e.FromRow[_strings.s80474]) == _strings.s79520) {
                e.NewRow[_strings.s80580] = 100;
                return;
            }

            fn = new cFieldNames { _strings.s80474 };
            var tt = new ServerConnectorDataTable(ServerConnector, _strings.s80350, fn);
            filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(_strings.s80370, eFieldComparison.Equal, tgkey));
            // This query returns every record for the key with a value of at least 1, and its row
            // count becomes the divisor of the percentage.
            filter.Comparisons.Add(new cFilterComparison(_strings.s80474, eFieldComparison.GreaterEqual, 1));
            await tt.Open(filter);

            // With no positive records tt.RowCount is zero, and the double division gives infinity or
            // NaN rather than throwing.
            e.NewRow[_strings.s80580] = 100.0 / tt.RowCount * Convert.ToInt32(e.NewRow[_strings.s80554]);
        }
    }
}
