using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    /// <summary>
    /// Dashboard variable that contains a value in addition to its name and type.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public partial class DashboardVariableWithValueModel : DashboardVariableModel
    {
        private object value;

        /// <summary>
        /// Only members marked JsonProperty are serialized because of OptIn; the value is stored
        /// under the short key "V", so renaming it breaks existing saved dashboards.
        /// </summary>
        [JsonProperty(PropertyName = "V")]
        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Parameterless constructor used when Newtonsoft.Json rebuilds the variable from saved
        /// data.
        /// </summary>
        public DashboardVariableWithValueModel()
        {
        }

        /// <summary>
        /// Copies the variable definition the parameters carry and takes their value.
        /// </summary>
        public DashboardVariableWithValueModel(VariableWithValueParametersWrapper variableParameters)
            : base(variableParameters.DashboardVariableModel)
        {
            this.Value = variableParameters.Value;
        }
    }
}
