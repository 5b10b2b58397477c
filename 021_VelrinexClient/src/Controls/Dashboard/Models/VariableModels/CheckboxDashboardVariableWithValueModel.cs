/*
 * Builds a checkbox dashboard variable from the shared construction parameters. It turns whatever
 * value arrives into a CheckboxVariableWrapper and keeps the selected field name. With opt-in
 * serialization, only members marked for JSON are written, so SelectedFieldName is stored under
 * the short key SFN.
 */
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class CheckboxDashboardVariableWithValueModel : DashboardVariableWithValueModel
    {
        /// <summary>
        /// Backing field for SelectedFieldName despite its name.
        /// </summary>
        private string _varType;

        /// <summary>
        /// Sets no checkbox state of its own; Value and SelectedFieldName keep whatever the base
        /// constructor leaves.
        /// </summary>
        public CheckboxDashboardVariableWithValueModel()
            : base()
        {
        }
        public CheckboxDashboardVariableWithValueModel(VariableWithValueParametersWrapper variableParameters)
            : base(variableParameters)
        {
            SelectedFieldName = variableParameters.SelectedFieldName;
            // An existing wrapper is reused as is. A bool maps true to YES and false to NO. Any
            // other value, including null or a string, becomes ALL. For example, the string "True"
            // becomes a bool in the parameters wrapper and so ends up as YES here.
            if (variableParameters.Value is CheckboxVariableWrapper _)
            {
                Value = variableParameters.Value;
                return;
            }
            else if (variableParameters.Value is bool b)
            {
                if (b == true)
                {
                    Value = new CheckboxVariableWrapper()
                    {
                        Type = Enumerables.CheckboxVariableType.YES
                    };
                    return;
                }

                Value = new CheckboxVariableWrapper()
                {
                    Type = Enumerables.CheckboxVariableType.NO
                };
                return;
            }
            else
            {
                Value = new CheckboxVariableWrapper()
                {
                    Type = Enumerables.CheckboxVariableType.ALL
                };
                return;
            }
        }

        [Newtonsoft.Json.JsonProperty("SFN")]
        public string SelectedFieldName
        {
            get => _varType;
            set
            {
                _varType = value;
                return;
            }
        }
    }
}
