using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// The services extensions of the client register for the controls.
    /// </summary>
    public sealed class ControlService
    {
        public static ControlService Instance { get; } = new ControlService();

        public ControlExtensionManager ExtensionManager { get; } = new ControlExtensionManager();
    }

    /// <summary>
    /// The functions extensions provide to the controls.
    /// </summary>
    public class ControlExtensionManager
    {
        /// <summary>
        /// Shows a report's result for the parent; set by the extension that provides the report
        /// view, none by the client itself.
        /// </summary>
        public Func<IParent, ReportModel, List<VariableModel>, Task> ShowReportFunction { get; set; }

        public bool ShowReportfunctionAvailable => ShowReportFunction != null;

        public Task ShowReport(IParent parent, ReportModel report, List<VariableModel> variables)
        {
            return ShowReportFunction?.Invoke(parent, report, variables) ?? Task.CompletedTask;
        }
    }
}
