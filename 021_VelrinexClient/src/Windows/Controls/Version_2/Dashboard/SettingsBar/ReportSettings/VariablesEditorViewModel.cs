/*
 * Builds, once at construction, the pairs of default values usable for date fields with their
 * localized captions, and exposes them through a property whose setter raises change notification.
 * The connector is only stored and returned.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.Version_2.Dashboard.SettingsBar.ReportSettings
{
    public class VariablesEditorViewModel : ModelBase
    {
        private IServerConnector _connector;
        public IServerConnector Connector
        {
            set => _connector = value;
            get => _connector;
        }

        /// <summary>
        /// Each pair holds a default value and the localized caption of the variable model that
        /// uses it.
        /// </summary>
        IEnumerable<Tuple<DefaultVariableValueWrapper, string>> _availableDateDefaultValues;

        public VariablesEditorViewModel()
        {
            var dateType = DefaultVariableValues.GetAvailableDefaultValuesForField(eFieldType.Date);
            var availableDefaultValues = DefaultVariableValues.AllDefaultValues;
            var availableDateDefaultValues = new List<Tuple<DefaultVariableValueWrapper, string>>();
            dateType.ForEach(defaultValue =>
                {
                    // For each date-applicable default value, every model in AllDefaultValues
                    // whose DefaultValue equals it adds one pair. A value matched by two models
                    // therefore appears twice, and the order follows the date values first, then
                    // AllDefaultValues.
                    IEnumerable<DashboardVariableModel> relatedDashboardVariables = availableDefaultValues.Where(variableModel => variableModel.DefaultValue == defaultValue);
                    relatedDashboardVariables.ForEach(variableModel => availableDateDefaultValues.Add(new Tuple<DefaultVariableValueWrapper, string>(variableModel.DefaultValue, variableModel.LocalizedCaption)));
                }
            );
            // This writes the field directly, so no PropertyChanged is raised during construction.
            _availableDateDefaultValues = availableDateDefaultValues;
        }

        public IEnumerable<Tuple<DefaultVariableValueWrapper, string>> AvailableDateDefaultValues
        {
            get => _availableDateDefaultValues;
            set
            {
                _availableDateDefaultValues = value;
                // Raising the notification lets bound controls pick up the replaced list.
                this.OnPropertyChanged(nameof(this.AvailableDateDefaultValues));
            }
        }
    }
}
