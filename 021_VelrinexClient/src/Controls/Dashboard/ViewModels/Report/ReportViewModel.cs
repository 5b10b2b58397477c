/*
 * Holds the state of one report tile on a dashboard and drives its generation: a tile click either
 * opens a fill dialog when variables lack values or fetches the report data through
 * GetReportViewModel and hands it to the extension manager for display. ReportModel must be set
 * before most members are used, since Name, OutputSettings and ApplyCustomHeaders read through it
 * without a null check. Values from FilledReportVariables and AdditionalVariables are merged into
 * one name-keyed dictionary that is sent with each data request. GetAllVariables pairs the
 * report's variables with the dashboard variables found on a dependant parent dashboard.
 * ShowReport records its outcome in ReportGenerated, while Refresh only reloads DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.ViewModels.Report;
using GenericReportOptions = Velrinex.Client.Common.Dashboard.BusinessLogicLayer.ViewModels.Report.GenericReportOptions;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

public partial class ReportViewModel : ModelBase
{

    private IEnumerable<VariableModel> filledReportVariables;

    public IEnumerable<VariableModel> FilledReportVariables
    {
        get => this.filledReportVariables;
        set => this.filledReportVariables = value;
    }

    private IEnumerable<DashboardVariableWithValueViewModel> dashboardVariables;

    public IEnumerable<DashboardVariableWithValueViewModel> DashboardVariables
    {
        get => this.dashboardVariables;
        set => this.dashboardVariables = value;
    }

    private IParent parent;

    public IParent Parent
    {
        get => this.parent;
        set
        {
            this.parent = value; 
        }
    }

    private IParent desktop;

    public IParent Desktop
    {
        get => this.desktop;
        set
        {
            this.desktop = value;
        }
    }

    /// <summary>
    /// Returns an empty list when no ReportModel is set, but null when the parent is not a
    /// dependant dashboard, so callers must handle both cases. Otherwise the result has one
    /// possibly-null entry per report variable.
    /// </summary>
    public async Task<IEnumerable<DashboardVariableViewModel>> GetAllVariables()
    {
        if (this.ReportModel == null) return new List<DashboardVariableViewModel>();
        var allDashboardVariables = await IdentifyAllDashboardVariablesInParent();

        if (allDashboardVariables == null) return null;

        return CreateWrappersForVariables(this.ReportModel.ReportVariables, allDashboardVariables);
    }

    private object dataSource;

    public object DataSource
    {
        get => this.dataSource;
        set
        {
            this.dataSource = value;
        }
    }

    private IServerConnector connector;

    public IServerConnector Connector
    {
        get => this.connector;
        set
        {
            this.connector = value;
        }
    }

    /// <summary>
    /// OutputSettings and Name forward to ReportModel and raise change notifications; the other
    /// properties only store their value without notifying.
    /// </summary>
    public IEnumerable<ReportOutputWrapper> OutputSettings
    {
        get => this.ReportModel.OutputSettings;
        set
        {
            this.ReportModel.OutputSettings = value;
            this.OnPropertyChanged("OutputSettings");
        }
    }

    private Dictionary<string, object> additionalVariables;

    public Dictionary<string, object> AdditionalVariables
    {
        get { return this.additionalVariables; }
        set { additionalVariables = value; }
    }

    public string Name
    {
        get => this.ReportModel.Name;
        set
        {
            this.ReportModel.Name = value;
            this.OnPropertyChanged("Name");
        }
    }

    private string caption;

    public string Caption
    {
        get => this.caption;
        set
        {
            this.caption = value;
        }
    }

    private ReportModel reportModel;

    public ReportModel ReportModel
    {
        get => this.reportModel;
        set
        {
            this.reportModel = value;
        }
    }

    private string selectedListDesign;

    public string SelectedListDesign
    {
        get => this.selectedListDesign;
        set
        {
            this.selectedListDesign = value;
        }
    }

    private ServerConnectorDataTable dataTable;

    public ServerConnectorDataTable DataTable
    {
        get => this.dataTable;
        set
        {
            this.dataTable = value;
        }
    }

    private cFields fields;

    public cFields Fields
    {
        get => this.fields;
        set
        {
            this.fields = value;
        }
    }

    /// <summary>
    /// Setting GenericReportOptions makes the report generic, which makes ShouldRefreshReport check
    /// modification state and variable values instead of always returning true.
    /// </summary>
    public bool IsGeneric => this.GenericReportOptions != null;

    private GenericReportOptions genericReportOptions;

    public GenericReportOptions GenericReportOptions
    {
        get => this.genericReportOptions;
        set
        {
            this.genericReportOptions = value;
        }
    }

    private bool reportGenerated;

    /// <summary>
    /// The private setter is used only by ShowReport: true after data arrived, false when the
    /// request returned no table.
    /// </summary>
    public bool ReportGenerated
    {
        get => this.reportGenerated;
        private set
        {
            this.reportGenerated = value;
        }
    }


    public bool CanClickTile()
    {
        return true;
    }

    /// <summary>
    /// When any variable lacks a value, a modal FillReportViewModel dialog is opened with this view
    /// model instead of running the report. Any exception is shown in an ExceptionBox over the
    /// parent rather than propagating to the caller.
    /// </summary>
    public async Task ClickTile()
    {
        try
        {
            if (!this.AreVariablesFilled())
            {
                var viewModel = new FillReportViewModel(this.Parent, this);
                await this.Parent.ShowChildDialogModalDC(viewModel);
            }
            else
                await this.ShowReport(this.FilledReportVariables?.ToList());
        }
        catch (Exception ex)
        {
            ExceptionBox.Show(this.Parent, ex);
        }
    }

    /// <summary>
    /// Needs DataTable to be loaded. Report fields whose name is not in the returned table are
    /// skipped, not treated as errors.
    /// </summary>
    public void ApplyCustomHeaders()
    {
        // Returning here before DataTable is touched means an unloaded table only matters once
        // fields have been selected.
        if (this.ReportModel.SelectedDatabaseFields == null) return;
        foreach (var fieldDetails in this.ReportModel.SelectedDatabaseFields)
        {
            var tmpField = this.DataTable.Fields.Item(fieldDetails.FieldName);
            if (tmpField != null)
                tmpField.Caption = fieldDetails.FieldCaption;
        }
    }

    public async Task ShowReport(List<VariableModel> variableModels)
    {
        await this.Parent.ShowWaitingIndicator(async () =>
        {
            // The request runs inside the waiting indicator, and its result is checked only after
            // the indicator closes. DataSource is passed only when it is a
            // ServerConnectorDataTable; any other object becomes null through the as cast.
            this.DataTable = await new GetReportViewModel().Execute(this.Parent, this.Connector, this.ReportModel,
                new ReportParameters
                {
                    GenericReportOptions = this.GenericReportOptions,
                    ReportVariables = variableModels,
                    AdditionalVariables = GetVariableDictionaryForReports(variableModels, this.AdditionalVariables),
                    DataSource = this.DataSource as ServerConnectorDataTable
                });
        });
        // Headers are relabeled before display, so the shown report uses each FieldCaption instead
        // of the raw field name.
        if (this.DataTable != null)
        {
            this.ApplyCustomHeaders();
            this.ShowReportUI(variableModels);
            this.ReportGenerated = true;
        }
        else
        {
            this.ReportGenerated = false;
        }
    }

    /// <summary>
    /// Copies each dictionary value into the filled variable with the same name; keys with no
    /// matching variable are ignored. FilledReportVariables must be set, and SingleOrDefault throws
    /// if two variables share a name.
    /// </summary>
    public void FillValuesOfVariables(Dictionary<string, object> variableValues)
    {
        foreach (var variableValue in variableValues)
        {
            var variable = this.FilledReportVariables.SingleOrDefault(x => x.Name == variableValue.Key);
            if (variable != null)
            {
                variable.Value = variableValue.Value;
            }
        }
    }

    /// <summary>
    /// Reloads DataTable using the variables already held in FilledReportVariables, whereas
    /// ShowReport takes them as an argument. It does not relabel headers, show the report UI or
    /// change ReportGenerated.
    /// </summary>
    public async Task Refresh(bool openingReport = false)
    {
        await this.Parent.ShowWaitingIndicator(async () =>
       {
           this.DataTable = await new GetReportViewModel().Execute(this.Parent, this.Connector, this.ReportModel,
               new ReportParameters
               {
                   GenericReportOptions = this.GenericReportOptions,
                   ReportVariables = this.FilledReportVariables,
                   AdditionalVariables = GetVariableDictionaryForReports(this.FilledReportVariables?.ToList(), this.AdditionalVariables),
                   DataSource = this.DataSource as ServerConnectorDataTable
               });
       });
    }

    /// <summary>
    /// The result has one entry per report variable, in the same order. An entry is null when no
    /// dashboard variable has the report variable's name.
    /// </summary>
    private IEnumerable<DashboardVariableViewModel> CreateWrappersForVariables(
        IEnumerable<VariableModel> reportVariables, IEnumerable<DashboardVariableViewModel> dashboardVariables)
    {
        // Example: report variables [A, B] and dashboard variables [B] give [null, B]. Because
        // FirstOrDefault is used, the first dashboard variable wins when several share a name.
        var returnValue = new List<DashboardVariableViewModel>();
        foreach (var reportVariableModel in reportVariables)
        {
            returnValue.Add(dashboardVariables
                .FirstOrDefault(v => v.Name == reportVariableModel.Name));
        }

        return returnValue;
    }

    private async Task<List<DashboardVariableViewModel>> IdentifyAllDashboardVariablesInParent()
    {
        // The cast succeeds only for a parent implementing IDependantDashboard; for any other
        // parent the method returns null, and GetAllVariables passes that null on.
        IIndependentDashboard tmpParent = this.Parent as IDependantDashboard;
        if (tmpParent != null)
        {
            var testDependantDashboard = await tmpParent.ChangeToDependantDashboard();
            return DashboardFunctions.CreateDashboardVariableViewModelsFromDependandDashboard(testDependantDashboard);
        }

        return null;
    }

    public bool CanExecuteReport()
    {
        // Passing false ignores modification state, so a non-generic report is always runnable and
        // a generic one becomes runnable once every variable is filled.
        return this.ShouldRefreshReport(false);
    }

    private bool ShouldRefreshReport(bool onlyIfModified)
    {
        // Example: for a generic report with onlyIfModified true and IsModified false, the result
        // is false even when all variables are filled.
        if (!this.IsGeneric) return true;
        if (onlyIfModified == true)
        {
            if (!this.GenericReportOptions.IsModified) return false;
        }
        return this.AreVariablesFilled();
    }

    /// <summary>
    /// Every filled report variable whose value is null or an empty string is listed by name. The
    /// list is empty when no variables are set.
    /// </summary>
    public List<string> GetUnfilledRequiredParameterNames()
    {
        var returnValue = new List<string>();

        if (this.FilledReportVariables != null)
        {
            returnValue.AddRange(this.FilledReportVariables.Where(x => !this.IsFilledValue(x.Value)).Select(x => x.Name));
        }

        return returnValue;
    }

    public bool AreVariablesFilled()
    {
        // A missing variable list counts as filled, so ClickTile then runs the report directly
        // without opening the fill dialog.
        if (this.FilledReportVariables == null) return true;
        return this.FilledReportVariables.All(x => this.IsFilledValue(x.Value));
    }

    private bool IsFilledValue(object value)
    {
        // Only null and the empty string count as missing; whitespace strings, zero and false all
        // count as filled values.
        if (value == null)
            return false;
        else if (value.GetType() == typeof(string) && string.IsNullOrEmpty(value as string))
            return false;
        return true;
    }
    
    private async Task ShowReportUI(List<VariableModel> variableModels = null)
    {
        // The report is displayed only when the extension manager offers the show-report function;
        // otherwise the data is still loaded, but nothing is shown.
        if (ControlService.Instance.ExtensionManager.ShowReportfunctionAvailable)
            await ControlService.Instance.ExtensionManager.ShowReport(this.Parent, this.ReportModel, variableModels);
    }

    /// <summary>
    /// The values the report's variables hold, by name, and the additional values; a variable's
    /// own value wins over an additional value of the same name.
    /// </summary>
    private static Dictionary<string, object> GetVariableDictionaryForReports(List<VariableModel> variableModels, Dictionary<string, object> additionalVariables)
    {
        // Example: additional {X:1, Y:2} with variables [Y=5, unnamed=9] gives {X:1, Y:5}, because
        // variables with empty names are skipped. A null argument on either side is treated as
        // empty.
        var values = new Dictionary<string, object>();
        if (additionalVariables != null)
        {
            foreach (var additional in additionalVariables)
                values[additional.Key] = additional.Value;
        }
        if (variableModels != null)
        {
            foreach (var variable in variableModels.Where(v => !string.IsNullOrEmpty(v.Name)))
                values[variable.Name] = variable.Value;
        }
        return values;
    }
}
