/*
 * Pairs DevExpress pivot grid summary display types with German display labels so they can be
 * offered as selectable entries. A static factory builds the list of choices by converting enum
 * values through the implicit operator at the end. That operator sets the wrapped Type, and
 * ToString reads it back to produce each label.
 */
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Wrappers;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.PivotGrid.Wrappers
{
    public class SummaryDisplayTypeWrapper : EnumerableWrapper<FieldSummaryDisplayType>
    {
        public static IEnumerable<SummaryDisplayTypeWrapper> GetAvailableSummaryDisplayFields()
        {
            // Each enum entry becomes a wrapper through the implicit operator, so every call
            // returns a new list of new instances. The order written here is the order callers
            // receive.
            var list = new List<SummaryDisplayTypeWrapper>()
            {
                FieldSummaryDisplayType.AbsoluteVariation,
                FieldSummaryDisplayType.Default,
                FieldSummaryDisplayType.Index,
                FieldSummaryDisplayType.PercentOfColumn,
                FieldSummaryDisplayType.PercentOfColumnGrandTotal,
                FieldSummaryDisplayType.PercentOfGrandTotal,
                FieldSummaryDisplayType.PercentOfRow,
                FieldSummaryDisplayType.PercentOfRowGrandTotal,
                FieldSummaryDisplayType.PercentVariation,
                FieldSummaryDisplayType.RankInColumnLargestToSmallest,
                FieldSummaryDisplayType.RankInColumnSmallestToLargest,
                FieldSummaryDisplayType.RankInRowLargestToSmallest,
                FieldSummaryDisplayType.RankInRowSmallestToLargest
            };

            return list;
        }

        /// <summary>
        /// The label comes from the wrapped Type alone. Each of the thirteen values in the list
        /// above has its own label, and any other value yields an empty string instead of throwing.
        /// </summary>
        public override string ToString() => Type switch
        {
            FieldSummaryDisplayType.AbsoluteVariation => "Abweichung",
            FieldSummaryDisplayType.Default => "Summe",
            FieldSummaryDisplayType.Index => "Index",
            FieldSummaryDisplayType.PercentOfColumn => "% der Spalen-Gesamtsumme",
            FieldSummaryDisplayType.PercentOfColumnGrandTotal => "% der Spalten-Summe",
            FieldSummaryDisplayType.PercentOfGrandTotal => "% der Gesamtsumme",
            FieldSummaryDisplayType.PercentOfRow => "% der Zeilen-Gesamtsumme",
            FieldSummaryDisplayType.PercentOfRowGrandTotal => "% der Zeilen-Summe",
            FieldSummaryDisplayType.PercentVariation => "% Abweichung",
            FieldSummaryDisplayType.RankInColumnLargestToSmallest => "Rang in Spalte (absteigend)",
            FieldSummaryDisplayType.RankInColumnSmallestToLargest => "Rang in Spalte (aufsteigend)",
            FieldSummaryDisplayType.RankInRowLargestToSmallest => "Rang in Zeile (absteigend)",
            FieldSummaryDisplayType.RankInRowSmallestToLargest => "Rang in Zeile (aufsteigend)",
            _ => string.Empty,
        };

        /// <summary>
        /// A new wrapper is created on every conversion, with only Type set, so converting the same
        /// value twice gives two separate objects.
        /// </summary>
        public static implicit operator SummaryDisplayTypeWrapper(FieldSummaryDisplayType type) => new()
        {
            Type = type
        };
    }
}
