/*
 * Builds the report's query text, substituting dashboard variable values into the where clause
 * depending on a licence check, then runs it and either stores the returned table or shows a
 * message. LoadVariables produces the SQL that LoadReport executes, and exceptions from either
 * step are logged rather than rethrown.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

public partial class ReportViewModel : ModelBase
{
    private async Task LoadVariables()
    {
        try
        {
            string _var;
            if (!Licence.CheckLicence(Server, Features.DashboardVariables))
            {
                Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector _server = Server;
                IEnumerable<DashboardVariableViewModel> _vars = await GetAllVariables();
                _var = ReportUtil.ReplaceVariable(_server, _vars, Variables, Dashboard, Query.WhereClause);
            }
            else
            {
                _var = Query.WhereClause;
            }
            string _sqlText = _var;
            await LoadReport(_sqlText);
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so callers awaiting LoadVariables never see a
            // failure.
            this.Log(ex, ex.Message, true, LogLevel.Error, "Für VarA");
        }
    }
    private async Task LoadReport(string sqlText)
    {
        object _res = await ExecuteValueAsync(sqlText);
        // Only a data table result replaces ResultTable; any other result goes to
        // ShowResultMessage, and the previous table and row count remain.
        if (_res is ServerConnectorDataTable _dataTable)
        {
            ResultTable = _dataTable;
            ResultRowCount = ResultTable.Count;
        }
        else
        {
            ShowResultMessage(_res);
        }
        // Set on both branches, but an exception thrown earlier skips it.
        IsLoaded = true;
    }
}
