using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

/// <summary>
/// The dialog in which the user fills the variables a report still needs before it runs; the
/// parent shows it as a modal child dialog.
/// </summary>
public class FillReportViewModel : ModelBase
{
    public FillReportViewModel(IParent parent, ReportViewModel report)
    {
        this.Parent = parent;
        this.Report = report;
    }

    public IParent Parent { get; }

    /// <summary>
    /// The report whose variables (FilledReportVariables) the dialog fills.
    /// </summary>
    public ReportViewModel Report { get; }
}
