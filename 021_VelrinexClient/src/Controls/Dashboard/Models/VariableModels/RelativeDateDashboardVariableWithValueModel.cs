/*
 * Builds a dashboard variable whose value is a date offset from its default date, parsed from text
 * such as "3w" or "-2d": the leading number becomes SpinValue and the trailing letter picks
 * Measurement. The constructor first lets the base copy the definition and raw value, then parses,
 * then replaces Value with the computed DateTime when a unit was recognised. Measurement and
 * SpinValue are serialized under the short keys MSM and SV alongside the inherited fields.
 */
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    /// <summary>
    /// Dashboard variable that contains a relative date value.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class RelativeDateDashboardVariableWithValueModel : DashboardVariableWithValueModel
    {
        private DateIntervalMeasurementWrapper measurement;
        private decimal spinValue;

        [JsonProperty(PropertyName = "MSM")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<DateIntervalMeasurementWrapper, DateIntervalMeasurement>))]
        public DateIntervalMeasurementWrapper Measurement
        {
            get
            {
                return this.measurement;
            }
            set
            {
                this.measurement = value;
            }
        }

        [JsonProperty(PropertyName = "SV")]
        public decimal SpinValue
        {
            get
            {
                return this.spinValue;
            }
            set
            {
                this.spinValue = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeDateDashboardVariableWithValueModel" /> class.
        /// </summary>
        public RelativeDateDashboardVariableWithValueModel()
        {
        }

        public RelativeDateDashboardVariableWithValueModel(VariableWithValueParametersWrapper variableParameters)
            : base(variableParameters)
        {
            if (variableParameters.Value == null)
            {
                // Gives the parsing below a string to work on; only the caller's parameter object
                // changes, and this.Value keeps the null the base constructor already copied.
                variableParameters.Value = "<unreadable>";
            }

            // The unit letter is matched case-insensitively; anything other than d or w leaves
            // Measurement null, and an empty or all-whitespace value makes Last throw.
            char variableType = variableParameters.Value.ToString().Trim().ToLower().Last();

            switch (variableType)
            {
                case 'd':
                    this.Measurement = new DateIntervalMeasurementWrapper(DateIntervalMeasurement.Day);
                    break;
                case 'w':
                    this.Measurement = new DateIntervalMeasurementWrapper(DateIntervalMeasurement.Week);
                    break;
            }

            var serializedData = variableParameters.Value.ToString().Trim();
            int parsedSpinValue;

            // For "-2d" the text before the letter is "-2", so SpinValue becomes -2; if that text
            // is not an integer, SpinValue stays 0.
            if (int.TryParse(serializedData.Substring(0, serializedData.Length - 1), out parsedSpinValue))
            {
                this.SpinValue = parsedSpinValue;
            }

            var defaultDate = (DateTime)new DashboardVariableToDefaultValueConverter(null).Convert(this.DefaultValue, null, null, null);

            // Without a recognised unit, Value remains the raw copied value, although the default
            // date has already been converted above.
            if (this.Measurement == null)
            {
                return;
            }

            switch (this.Measurement.Type)
            {
                case DateIntervalMeasurement.Day:
                    this.Value = defaultDate.AddDays((double)this.SpinValue);
                    return;
                case DateIntervalMeasurement.Week:
                    // With SpinValue 3, the result is the default date plus 21 days.
                    this.Value = defaultDate.AddDays((double)this.SpinValue * 7d);
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
