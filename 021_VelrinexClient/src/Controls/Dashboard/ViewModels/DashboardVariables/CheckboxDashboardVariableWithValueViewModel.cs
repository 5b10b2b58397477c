/*
 * View model for a checkbox dashboard variable. It offers three choice wrappers, ALL, NO and YES,
 * each pointing back at this instance. It reads and writes the selected field name on the
 * underlying checkbox model, raising change notifications on writes.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables
{
    /// <summary>
    /// With OptIn, only members marked for JSON are serialized, and none in this class are marked.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckboxDashboardVariableWithValueViewModel : DashboardVariableWithValueViewModel
    {
        public IEnumerable<CheckboxVariableWrapper> AvailableCheckboxVariables
        {
            get
            {
                // Each read builds a new list with new wrapper objects, always in the order ALL,
                // NO, YES.
                var availableCheckboxVariables = new List<CheckboxVariableWrapper>();

                availableCheckboxVariables.Add(new CheckboxVariableWrapper()
                {
                    Type = CheckboxVariableType.ALL,
                    Value = this,
                });

                availableCheckboxVariables.Add(new CheckboxVariableWrapper()
                {
                    Type = CheckboxVariableType.NO,
                    Value = this,
                });

                availableCheckboxVariables.Add(new CheckboxVariableWrapper()
                {
                    Type = CheckboxVariableType.YES,
                    Value = this,
                });

                return availableCheckboxVariables;
            }
        }

        public string SelectedFieldName
        {
            get => this.VariableModel.SelectedFieldName;
            set
            {
                // The value is stored before the notification is raised, so listeners read the new
                // value.
                this.VariableModel.SelectedFieldName = value;
                this.OnPropertyChanged(nameof(SelectedFieldName));
            }
        }

        public CheckboxDashboardVariableWithValueModel VariableModel
        {
            // The cast gives null when the base model is not a checkbox model, and
            // SelectedFieldName then throws.
            get => (base.VariableModel as CheckboxDashboardVariableWithValueModel);
            set
            {
                base.VariableModel = value;
                this.OnPropertyChanged(nameof(VariableModel));
            }
        }

        public CheckboxDashboardVariableWithValueViewModel()
        {
        }

        public CheckboxDashboardVariableWithValueViewModel(VariableViewModelParametersWrapper variableParameters) : base(variableParameters)
        {
        }
    }
}
