/*
 * Records, besides the inherited definition and value, which database object and field were
 * selected for the variable, serialized under the keys DSDON and SFN.
 */
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    /// <summary>
    /// Dashboard variable that contains a set of values for selection.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SelectableDashboardVariableWithValueModel : DashboardVariableWithValueModel
    {
        private string selectedDatabaseObjectName;
        private string selectedFieldName;

        [JsonProperty(PropertyName = "DSDON")]
        public string SelectedDatabaseObjectName
        {
            get
            {
                return this.selectedDatabaseObjectName;
            }
            set
            {
                this.selectedDatabaseObjectName = value;
            }
        }

        [JsonProperty(PropertyName = "SFN")]
        public string SelectedFieldName
        {
            get
            {
                return this.selectedFieldName;
            }
            set
            {
                this.selectedFieldName = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableDashboardVariableWithValueModel" /> class.
        /// </summary>
        public SelectableDashboardVariableWithValueModel()
        {
        }

        /// <summary>
        /// The base constructor copies the definition and value first; the two names are then taken
        /// from the same parameters, and they stay null after the parameterless constructor until
        /// set.
        /// </summary>
        public SelectableDashboardVariableWithValueModel(VariableWithValueParametersWrapper variableParameters)
            : base(variableParameters)
        {
            this.SelectedDatabaseObjectName = variableParameters.SelectedDatabaseObjectName;
            this.SelectedFieldName = variableParameters.SelectedFieldName;
        }
    }
}
