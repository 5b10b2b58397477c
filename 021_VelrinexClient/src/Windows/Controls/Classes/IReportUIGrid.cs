/*
 * Grid bound to a ReportViewModel that refreshes its report data asynchronously through
 * UpdateReportData.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Classes
{
    public interface IReportUIGrid
    {
        ReportViewModel ReportViewModel { get; set; }
        Task UpdateReportData();
    }
}
