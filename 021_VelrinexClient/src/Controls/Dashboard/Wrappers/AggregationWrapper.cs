/*
 * Wraps an Aggregation value so it can be listed and shown by a display name, and converts it to
 * eFieldAggregate. Plain enum values become wrappers through the implicit operator, which is how
 * the list of available aggregations is built. ToString delegates to TypeToString, and
 * ToEFieldAggregate maps SUM, AVG and COUNT to their eFieldAggregate counterparts.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Common.Wrappers;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class AggregationWrapper : EnumerableWrapper<Enumerables.Aggregation>
    {
        public AggregationWrapper()
        {
            Type = Enumerables.Aggregation.NON;
        }

        /// <summary>
        /// Offers AVG, COUNT and SUM but not NON; each enum entry becomes a new wrapper through the
        /// implicit conversion.
        /// </summary>
        public static IEnumerable<AggregationWrapper> GetAvailableAggregations()
        {
            return new List<AggregationWrapper>
            {
                Enumerables.Aggregation.AVG,
                Enumerables.Aggregation.COUNT,
                Enumerables.Aggregation.SUM
            };
        }

        public override string ToString()
        {
            return TypeToString(Type);
        }

        public static implicit operator AggregationWrapper(Enumerables.Aggregation type) => new AggregationWrapper() { Type = type };

        public static string TypeToString(Velrinex.Client.Controls.Dashboard.Enumerables.Aggregation t)
        {
            switch (t)
            {
                case Enumerables.Aggregation.SUM:
                    return "Sum";
                case Enumerables.Aggregation.AVG:
                    return "Average";
                case Enumerables.Aggregation.COUNT:
                    return "Count";
                case Enumerables.Aggregation.NON:
                // Values that are not listed fall through to "None" along with NON, so the display
                // name is never null.
                default:
                    return "None";
            }
        }

        public Velrinex.Types.eFieldAggregate ToEFieldAggregate()
        {
            switch (Type)
            {
                case Aggregation.SUM:
                    return Velrinex.Types.eFieldAggregate.SUM;
                case Aggregation.AVG:
                    return Velrinex.Types.eFieldAggregate.AVG;
                case Aggregation.COUNT:
                    return Velrinex.Types.eFieldAggregate.COUNT;
            }
            // NON, or any value not matched above, reaches this throw, so callers must only
            // convert wrappers whose Type is SUM, AVG or COUNT.
            throw new ArgumentNullException();
        }
    }
}
