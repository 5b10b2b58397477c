/*
 * Pairs a variable name and a value under the JSON keys "N" and "V"; neither setter raises change
 * notifications, despite deriving from ModelBase.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    using Velrinex.Client.Common.Models;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]

    public class VariableNameWithValueModel : ModelBase
    {
        private object value;
        private string name;

        [JsonProperty("V")]
        public object Value { get => value; set => this.value = value; }
        [JsonProperty("N")]
        public string VariableName { get => name; set => name = value; }
    }
}
