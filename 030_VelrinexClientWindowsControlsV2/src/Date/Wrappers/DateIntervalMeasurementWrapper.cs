/*
 * Wraps a day-or-week interval unit with a display label, defaulting to days, and builds a fresh
 * list of both units for selection.
 */
using Velrinex.Client.Windows.ControlsV2.Date.Enumerables;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace Velrinex.Client.Windows.ControlsV2.Date.Wrappers
{
    /// <summary>
    /// Only members marked for JSON, here or in the base wrapper, are serialized.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DateIntervalMeasurementWrapper : Common.EnumerableWrapper<DateIntervalMeasurement>
    {
        public DateIntervalMeasurementWrapper()
        {
            Type = DateIntervalMeasurement.Day;
        }

        public override string ToString()
        {
            var type = Type;
            // Any value other than Day or Week displays as an empty string.
            return type switch
            {
                DateIntervalMeasurement.Day => "Tag(e)",
                DateIntervalMeasurement.Week => "Woche(n)",
                _ => string.Empty
            };
        }

        public static IEnumerable<DateIntervalMeasurementWrapper> GetPossibleDateIntervalMeasurements() =>
            new List<DateIntervalMeasurementWrapper>
            {
                new() { Type = DateIntervalMeasurement.Day },
                new() { Type = DateIntervalMeasurement.Week }
            };
    }
}
