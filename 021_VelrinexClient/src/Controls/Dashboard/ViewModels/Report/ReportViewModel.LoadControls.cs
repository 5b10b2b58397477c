using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
    {
        /// <summary>
        /// Entry point for building the report from the chosen variable values; it only awaits
        /// ShowReport, so callers see its failures directly.
        /// </summary>
        public async Task LoadControls(List<VariableModel> variableModels)
        {
            await ShowReport(variableModels);
        }
    }
}
