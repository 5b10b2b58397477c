/*
 * Wraps a date interval unit, day or week, so it can be picked from a list with a plural label.
 * Instances come from the constructors, the implicit conversion or the list of possible units, and
 * ToString supplies the label.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    /// <summary>
    /// With opt-in serialization, Json.NET writes only members marked for it, and this class marks
    /// none itself.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class DateIntervalMeasurementWrapper : EnumerableWrapper<DateIntervalMeasurement>
    {
        public DateIntervalMeasurementWrapper ()
        {
            this.Type = DateIntervalMeasurement.Day;
        }

        public DateIntervalMeasurementWrapper(DateIntervalMeasurement type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Day comes first, then Week. Each item is set through an object initializer, which
        /// overwrites the Day default from the parameterless constructor.
        /// </summary>
        public static IEnumerable<DateIntervalMeasurementWrapper> GetPossibleDateIntervalMeasurements() {
            return new List<DateIntervalMeasurementWrapper> () {
                new DateIntervalMeasurementWrapper {
                    Type = DateIntervalMeasurement.Day
                },
                new DateIntervalMeasurementWrapper {
                    Type = DateIntervalMeasurement.Week
                }
            };
        }

        public override string ToString() {
            DateIntervalMeasurement type = this.Type;

            if (type == DateIntervalMeasurement.Week)
            {
                return "Weeks";
            }
            else if (type == DateIntervalMeasurement.Day)
            {
                return "Days";
            }

            // Any other unit yields an empty label rather than an error.
            return string.Empty;
        }

        public static implicit operator DateIntervalMeasurementWrapper (DateIntervalMeasurement type) 
        { 
            return new DateIntervalMeasurementWrapper () {
                Type = type
            };
        }
    }
}
