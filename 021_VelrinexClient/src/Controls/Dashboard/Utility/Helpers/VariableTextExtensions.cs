using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// Texts of the dashboard (captions, headers) that name variables as [[Name]].
    /// </summary>
    public static class VariableTextExtensions
    {
        /// <summary>
        /// The text with each [[Name]] replaced: by the tile variable's value (its default value
        /// when it holds none), else by the value the dashboard gives the variable, else by the
        /// variable's default value. An empty text is returned as it is.
        /// </summary>
        public static string ReplaceVariables(this IServerConnector connector, IEnumerable<DashboardVariableViewModel> allVariables,
            IEnumerable<DashboardVariableWithValueViewModel> dashboardVariables, IEnumerable<VariableModel> tileVariables, string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var converter = new DashboardVariableToDefaultValueConverter(connector);
            foreach (var variable in tileVariables ?? Enumerable.Empty<VariableModel>())
                text = text.Replace($"[[{variable.Name}]]", $"{variable.Value ?? converter.Convert(variable.DefaultValue, null, null, null)}");
            foreach (var variable in (dashboardVariables ?? Enumerable.Empty<DashboardVariableWithValueViewModel>()).Select(v => v.VariableModel).Where(v => v?.Value != null))
                text = text.Replace($"[[{variable.Name}]]", $"{variable.Value}");
            foreach (var variable in (allVariables ?? Enumerable.Empty<DashboardVariableViewModel>()).Select(v => v.VariableModel).Where(v => v != null))
                text = text.Replace($"[[{variable.Name}]]", $"{converter.Convert(variable.DefaultValue, null, null, null)}");
            return text;
        }
    }
}
