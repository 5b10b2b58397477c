/*
 * Opens the report designer for a layout after loading its variables and data binding. PrintAsync
 * shows a waiting dialog, resolves the layout file name and builds a data provider in design mode.
 * It then fills the variables of ListLabel2 from three sources: caller-supplied names under
 * "Additional.", fields returned by a plugin event, and client fields registered with and without
 * the path prefix. Errors are logged and shown unless the user aborted. The method returns
 * whatever file name was resolved by then.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using evrilix.Reporting;
using Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.DataBinding;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Converts any generic object into an ListLabel
    /// </summary>
    public partial class VelrinexListLabel : IDisposable
    {

        #region METHODS
        /// <summary>
        /// Opens the designer for a ListLabel
        /// </summary>
        /// <param name="p">The path of the ListLabel</param>
        /// <param name="bLabel">It's a Label (or normal ListLabel)</param>
        /// <param name="table">maybe null</param>
        /// <param name="dashBoardVariables">Variables to filled in the ListLabel</param>
        /// <param name="additionalVariables">Additional variables to filled in the ListLabel</param>
        /// <param name="cFields2">Client-Fields from Dataset</param>
        /// <returns>The file name of the layout</returns>
        public async Task<string> PrintAsync(string p, bool bLabel, ServerConnectorDataTable table, IEnumerable<Tuple<string, string>> dashBoardVariables, IEnumerable<string> additionalVariables, cFields cFields2)
        {
            // Stays empty and is returned as such if an exception occurs before the file name is
            // resolved.
            string sResult = string.Empty;
            try
            {
                var dset = this.ListLabel2;
                try
                {
                    // Kept in a field so the outer finally can close it on both success and
                    // failure.
                    this.waitingDialog = new LoadingControl.WaitingDialog();
                    this.waitingDialog.Show();

                    // Resolved before binding so the designer opens this file, and returned as the
                    // method's result.
                    sResult = GetDefaultDesignFileNameWithCheck(p, string.Empty, bLabel);

                    var dt = new DataTableProvider(p, this.serverConnector, dset, table, null, true, null, dashBoardVariables);
                    dt.ForLable = bLabel;

                    if (additionalVariables != null)
                    {
                        foreach (var additionalVariable in additionalVariables)
                        {
                            // Only the names matter here, so each gets a null value; for example
                            // "Total" becomes the variable "Additional.Total".
                            dset.Variables.Add("Additional." + additionalVariable, (object)null);
                        }
                    }

                    // Starts empty and is filled by the awaited plugin event, so every returned
                    // field is present before the loop reads it.
                    var fields = new cFields();
                    var ev = new EventListLabelGetAdditionalFields(p, bLabel, true, fields);
                    await this.serverConnector.DoPluginEvent(this, ev, "ListLabelGetAdditionalFields");
                    foreach (var ff in fields)
                    {
                        // The field type picks the typed value accessor. Date and DateTime both
                        // use ValueDateTime, and any type not listed falls back to the plain
                        // Value.
                        switch (ff.Value.Type)
                        {
                            case eFieldType.Boolean:
                                dset.Variables.Add(ff.Key, ff.Value.ValueBool);
                                break;
                            case eFieldType.Text:
                                dset.Variables.Add(ff.Key, ff.Value.Value);
                                break;
                            case eFieldType.Date:
                            case eFieldType.DateTime:
                                dset.Variables.Add(ff.Key, ff.Value.ValueDateTime);
                                break;
                            case eFieldType.Double:
                                dset.Variables.Add(ff.Key, ff.Value.ValueDouble);
                                break;
                            default:
                                dset.Variables.Add(ff.Key, ff.Value.Value);
                                break;
                        }
                    }

                    dt.ForDesign = true;

                    if (cFields2 != null && cFields2.Count > 0)
                    {
                        foreach (var ff in cFields2)
                        {
                            // A null value is registered as an empty string. Each field is added
                            // twice: with path "Orders" and key "Name", the variables are
                            // "Orders.Name" and "Name".
                            if (ff.Value.Value == null)
                            {
                                dset.Variables.Add(p + "." + ff.Key, string.Empty);
                                dset.Variables.Add(ff.Key, string.Empty);
                            }
                            else
                            {
                                dset.Variables.Add(p + "." + ff.Key, ff.Value.Value);
                                dset.Variables.Add(ff.Key, ff.Value.Value);
                            }
                        }
                    }

                    // Binding happens after all variables are added, with p as the data source
                    // name. Design then uses the Label or List project type according to bLabel.
                    dset.SetDataBinding(dt, p);
                    dset.Design("Designer", bLabel ? LlProject.Label : LlProject.List, sResult, false);
                }
                catch (Exception x)
                {
                    this.LogError(x, "PrintAsync");
                    // A user cancelling the designer is logged but not shown as an error.
                    if (!(x is LL_User_Aborted_Exception))
                    {
                        var error = $"A problem occurred while printing the report:{Environment.NewLine}{x}";
                        ClientMethods.ShowException(this, x, error, false, LogLevel.Error, "PrintAsync");
                    }
                }
            }
            finally
            {
                // The null check covers the case where no dialog object is held.
                this.waitingDialog?.Close();
            }
            return sResult;
        }
        #endregion
    }
}
