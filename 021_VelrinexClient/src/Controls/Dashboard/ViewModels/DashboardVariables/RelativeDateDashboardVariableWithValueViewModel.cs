using System;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables
{
    /// <summary>
    /// ViewModel <see cref="RelativeDateDashboardVariableWithValueModel"/>.
    /// </summary>
    public partial class RelativeDateDashboardVariableWithValueViewModel : DashboardVariableWithValueViewModel
    {
        /// <summary>
        /// Gets das Startdatum der Intervallsteuerelemente.
        /// </summary>
        public DateTime BaseDate => (DateTime)new DashboardVariableToDefaultValueConverter(this.Connector).Convert(this.VariableModel.DefaultValue, null, null, null);

        /// <summary>
        /// Gets or sets das berechnete Start- oder Enddatum.
        /// </summary>
        public DateTime CalculatedDate
        {
            // Kept in the view model rather than in the model, so it is not saved with the
            // variable.
            get => this.calculatedDate;
            set
            {
                this.calculatedDate = value;
                this.OnPropertyChanged(nameof(this.CalculatedDate));
            }
        }

        private DateTime calculatedDate;

        /// <summary>
        /// Gets or sets Relativer Zeitraum.
        /// </summary>
        public DateIntervalMeasurementWrapper Measurement
        {
            get => this.VariableModel.Measurement;
            set
            {
                // Equal assignments return early, so the date is not recalculated and no change
                // notice is raised.
                if (this.VariableModel.Measurement == value)
                {
                    return;
                }

                this.VariableModel.Measurement = value;
                // The date is recalculated before the change notice so listeners already see the
                // new CalculatedDate.
                this.InitializeValue();
                this.OnPropertyChanged(nameof(this.Measurement));
            }
        }

        /// <summary>
        /// Gets oder sets der Wert des SpinControls.
        /// </summary>
        public decimal SpinValue
        {
            get => this.VariableModel.SpinValue;
            set
            {
                // The decimal is compared before it is cast to double in InitializeValue, so equal
                // values skip the recalculation.
                if (this.VariableModel.SpinValue == value)
                {
                    return;
                }

                this.VariableModel.SpinValue = value;
                this.InitializeValue();
                this.OnPropertyChanged(nameof(this.SpinValue));
            }
        }

        /// <summary>
        /// Gets or sets die ViewModel model.
        /// </summary>
        public RelativeDateDashboardVariableWithValueModel VariableModel
        {
            // Returns null when the base model is of another type; Measurement and SpinValue then
            // throw.
            get => base.VariableModel as RelativeDateDashboardVariableWithValueModel;
            set
            {
                // Compared by reference through the object cast, so only the same instance counts
                // as unchanged.
                if ((object)base.VariableModel == value)
                {
                    return;
                }

                base.VariableModel = value;
                this.InitializeValue();
                this.OnPropertyChanged(nameof(this.VariableModel));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeDateDashboardVariableWithValueViewModel"/> class.
        /// </summary>
        public RelativeDateDashboardVariableWithValueViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeDateDashboardVariableWithValueViewModel"/> class.
        /// </summary>
        /// <param name="variableParameters">ViewModelDefinition.</param>
        public RelativeDateDashboardVariableWithValueViewModel(VariableViewModelParametersWrapper variableParameters)
            : base(variableParameters)
        {
            // If the passed model is not the relative-date type, null is assigned, and Measurement
            // then throws while InitializeValue runs.
            this.VariableModel = variableParameters.VariableWithValueModel as RelativeDateDashboardVariableWithValueModel;
        }

        private void InitializeValue()
        {
            DateTime baseDateTime;
            // Without a measurement CalculatedDate keeps its earlier value and is not reset to
            // today.
            if (this.Measurement == null)
            {
                return;
            }

            // Any measurement other than Day or Week leaves this as today's date.
            var calculatedDateTime = DateTime.Today;
            var usedInterval = this.Measurement.Type;
            if (usedInterval == DateIntervalMeasurement.Day)
            {
                baseDateTime = this.BaseDate;
                // BaseDate casts the converted default to DateTime, so a null or non-date default
                // throws here. A negative spin value moves the date backwards.
                calculatedDateTime = baseDateTime.AddDays((double)this.SpinValue);
            }
            else if (usedInterval == DateIntervalMeasurement.Week)
            {
                baseDateTime = this.BaseDate;
                // Example: a spin value of 2 gives 14 days after the base date, and -1 gives 7
                // days before it.
                calculatedDateTime = baseDateTime.AddDays((double)this.SpinValue * 7d);
            }

            // The time of day is dropped, so fractional spin values never add a time part.
            this.CalculatedDate = calculatedDateTime.Date;
        }

        /// <summary>
        /// Namen der Eigenschaften.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Relativer Zeitraum.
            /// </summary>
            public const string Measurement = "Measurement";

            /// <summary>
            /// Wert des SpinControls.
            /// </summary>
            public const string SpinValue = "SpinValue";

            /// <summary>
            /// ViewModel model.
            /// </summary>
            public const string VariableModel = "VariableModel";
        }
    }
}
