namespace Velrinex.Client.Windows.Controls
{
    using System.Collections.Generic;
    using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

    /// <summary>
    /// The DesktopControlWithVariables interface.
    /// </summary>
    public interface IDesktopControlWithVariables
    {

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        List<DashboardVariableWithValueModel> Variables { get; set; }
    }
}
