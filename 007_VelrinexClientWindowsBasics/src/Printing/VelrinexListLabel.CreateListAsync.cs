/*
 * Opens the report designer for a data source and returns the design file name it resolved. It
 * builds an AND filter of equality comparisons from the unique field values and creates a
 * design-mode data provider. It then registers variables from the caller, from a plugin event and
 * from the dashboard, binds the provider and opens the designer. A loading indicator stays shown
 * in the tab until the finally block collapses it. Errors are logged and shown to the user, except
 * a user abort. The method returns an empty string if resolving the file name threw.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using evrilix.Reporting;

using Common.Logging;

using Velrinex.Client.Common.Utils.Types;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        /// <summary>
        /// The result is set before the provider is built, so the file name is returned even if a
        /// later step throws.
        /// </summary>
        public async Task<string> CreateListAsync(ISpinningWheelContainer desktop, string p, bool bLabel,
            List<UniqueFieldValues> listUniqueFieldValues, IEnumerable<Tuple<string, string>> dashBoardVariables,
            IEnumerable<string> selectedFields, IEnumerable<string> selectedChildObjects,
            IEnumerable<string> additionalVariables)
        {
            string result = string.Empty;
            try
            {
                DataTableProvider nl = null;
                try
                {
                    desktop?.ShowLoadingInTab();
                    result = GetDefaultDesignFileNameWithCheck(p, string.Empty, bLabel);
                    var f = new cFilter();

                    // Each entry adds only its first element as a comparison, so `[{Id, 5}]`
                    // becomes `Id = 5`. An empty list leaves the filter without comparisons, and
                    // the list must not be null because Count is read.
                    if (listUniqueFieldValues.Count > 0)
                        foreach (var o in listUniqueFieldValues)
                            f.Comparisons.Add(
                            new cFilterComparison(eFieldConjunction.AND, o[0].FieldName,
                                eFieldComparison.Equal, o[0].Value));

                    nl = DataTableProvider.CreateDataTableProvider(p, serverConnector, ListLabel2, f, null,
                        true, null, dashBoardVariables, selectedFields,
                        selectedChildObjects);
                    nl.ForDesign = true;
                    nl.ForLable = bLabel;
                    // Each additional variable gets the resource prefix and a null value.
                    if (additionalVariables != null)
                        foreach (string s in additionalVariables)
                            ListLabel2.Variables.Add(ResourceLookup.string11572 + s, null);

                    cFields nm = new cFields();
                    var on = new EventListLabelGetAdditionalFields(p, bLabel, true, nm);
                    // Plugins handling the event fill nm, which the loop below reads only after
                    // the await completes.
                    await serverConnector.DoPluginEvent(this, on, ResourceLookup.string11618);
                    foreach (KeyValuePair<string, cField> pair in nm)
                        switch (pair.Value.Type)
                        {
                            // Boolean, integer and double fields pass typed values. Date and every
                            // other type fall through to the untyped Value.
                            case eFieldType.Boolean:
                                ListLabel2.Variables.Add(pair.Key, pair.Value.ValueBool);
                                break;
                            case eFieldType.Integer:
                                ListLabel2.Variables.Add(pair.Key, pair.Value.ValueInt);
                                break;
                            case eFieldType.Double:
                                ListLabel2.Variables.Add(pair.Key, pair.Value.ValueDouble);
                                break;

                            case eFieldType.Date:
                            default:
                                ListLabel2.Variables.Add(pair.Key, pair.Value.Value);
                                break;
                        }

                    // Dashboard variables are also passed to the provider above, and here they are
                    // registered as plain string variables.
                    if (dashBoardVariables != null)
                        foreach (Tuple<string, string> variable in dashBoardVariables)
                            ListLabel2.Variables.Add(variable.Item1, variable.Item2);

                    ListLabel2.SetDataBinding(nl, p);
                    // Clears any overridden mouse cursor before the designer opens.
                    Mouse.OverrideCursor = null;
                    ListLabel2.Design(ResourceLookup.string8868, bLabel ? LlProject.Label : LlProject.List, result, false);
                }
                catch (System.Exception ex)
                {
                    this.LogError(ex, ResourceLookup.string11694);
                    // A user abort is logged but not reported to the user.
                    if (!(ex is LL_User_Aborted_Exception))
                    {
                        string message = Program.Localized("The report could not be made: {0}", ex.Message);
                        ClientMethods.ShowException(this, ex, message, false, LogLevel.Error, ResourceLookup.string11694);
                    }
                }
            }
            finally
            {
                // Runs on success and failure, so the indicator shown at the start is always
                // collapsed.
                desktop?.CollapseLoadingInTab(null);
            }
            return result;
        }
    }
}
