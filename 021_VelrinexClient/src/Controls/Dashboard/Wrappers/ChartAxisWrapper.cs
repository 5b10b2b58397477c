/*
 * Wraps a ChartAxis value with a display name so axis choices can be listed and bound like the
 * other dashboard wrappers. GetAllChartAxis builds its list through the implicit conversion, and
 * ToString shows each entry through TypeToString.
 */
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.Wrappers;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class ChartAxisWrapper : EnumerableWrapper<ChartAxis>
    {
        public ChartAxisWrapper()
        {
            // A new wrapper starts at NON, so an unset axis shows as "None".
            Type = ChartAxis.NON;
        }

        public override string ToString()
        {
            return TypeToString(Type);
        }

        public static implicit operator ChartAxisWrapper(ChartAxis type) => new ChartAxisWrapper() { Type = type };

        public static string TypeToString(ChartAxis t)
        {
            switch (t)
            {
                case ChartAxis.ARGUMENT_DATA_MEMBER:
                    return "Argument";
                case ChartAxis.VALUE_DATA_MEMBER:
                    return "Value";
                case ChartAxis.NON:
                default:
                    return "None";
            }
        }

        /// <summary>Get available Chart axis options, including none</summary>
        public static IEnumerable<ChartAxisWrapper> GetAllChartAxis()
        {
            // NON is included last, unlike the aggregation list, so an axis choice can be cleared.
            return new List<ChartAxisWrapper>
            {
                ChartAxis.ARGUMENT_DATA_MEMBER,
                ChartAxis.VALUE_DATA_MEMBER,
                ChartAxis.NON
            };
        }
    }
}
