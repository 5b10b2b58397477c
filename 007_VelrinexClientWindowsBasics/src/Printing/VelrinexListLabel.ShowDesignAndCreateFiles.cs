/*
 * Opens the report designer for the data source named by the prefix and returns the design file
 * name it used. The design data is filtered by unique field values and enriched with extra
 * variables that plugins supply. A waiting dialog is shown first and closed in a finally block on
 * every path. The second method only forwards its arguments to Design, with null as the sixth
 * argument.
 */
#nullable enable
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using evrilix.Reporting;
using Common.Logging;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Logging;

using Velrinex.Client.Common.ServerConnector;
using LoadingControl;

namespace Velrinex.Client.Windows.Basics.Printing;

/// <summary>
/// Die Klasse für das Standarddruck, kann auch über LoadDynamic genutzt werden.
/// </summary>
public partial class VelrinexListLabel : IDisposable
{
    #region Private Methods

    /// <summary>Ruft die anzeige des designs anhand des prefix auf und liefert den designnamen zurück.</summary>
    /// <param name="p"></param>
    /// <param name="bLabel"></param>
    /// <param name="listUniqueFieldValues"></param>
    /// <param name="dashBoardVariables"></param>
    async private Task<string> ShowListLabelDesign(string p, bool bLabel, List<UniqueFieldValues> listUniqueFieldValues, IEnumerable<Tuple<string, string>> dashBoardVariables = null)
    {
        // Returned still empty if an exception is thrown before the design file name has been
        // looked up.
        string pDesigname = string.Empty;
        try
        {
          try
          {
            // Kept in a field so the outer finally block can close it even after the inner catch
            // has handled an error.
            this.waitingDialog = new LoadingControl.WaitingDialog();
            this.waitingDialog.Show();
            pDesigname = GetDefaultDesignFileNameWithCheck(p, string.Empty, bLabel);
            cFilter cFilter = new cFilter();
            // Each entry adds only its first field and value, as an equality test on the value's
            // string form, joined with AND. For example, two entries give two AND-ed comparisons.
            // An empty list leaves the filter without comparisons.
            if (listUniqueFieldValues.Count > 0)
            {
              foreach (UniqueFieldValues uniqueFieldValues in listUniqueFieldValues)
                cFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, uniqueFieldValues[0].FieldName, eFieldComparison.Equal, uniqueFieldValues[0].Value.ToString()));
            }
            Velrinex.DataBinding.DataTableProvider dataTableProvider = new Velrinex.DataBinding.DataTableProvider(p, this.serverConnector, this.ListLabel2, cFilter, (VelrinexListLabelStoredDesign) null, forDesign: true, orderBy: (cOrderBy) null, selectedDashboardVariables: dashBoardVariables);
            // Design mode and the label or list choice are both set on the provider before Init is
            // awaited.
            dataTableProvider.ForDesign = true;
            dataTableProvider.ForLable = bLabel;
            await dataTableProvider.Init();
            Velrinex.Database.cFields additionalFields = new Velrinex.Database.cFields();
            EventListLabelGetAdditionalFields additionalFieldsEvent = new EventListLabelGetAdditionalFields(p, bLabel, true, additionalFields);
            // Plugins fill additionalFields while handling this event, and the loop below turns
            // each entry into a designer variable.
            await this.serverConnector.DoPluginEvent(this, additionalFieldsEvent, "GetAdditionalFields");
            foreach (KeyValuePair<string, Velrinex.Database.cField> field in additionalFields)
            {
              // Integer fields use ValueInt, Date and DateTime use ValueDateTime, Double uses
              // ValueDouble, and Text or any other type falls back to ValueString.
              switch (field.Value.Type)
              {
                case eFieldType.Integer:
                  this.ListLabel2.Variables.Add(field.Key, field.Value.ValueInt);
                  break;
                case eFieldType.Date:
                case eFieldType.DateTime:
                  this.ListLabel2.Variables.Add(field.Key, field.Value.ValueDateTime);
                  break;
                case eFieldType.Double:
                  this.ListLabel2.Variables.Add(field.Key, field.Value.ValueDouble);
                  break;
                case eFieldType.Text:
                default:
                  this.ListLabel2.Variables.Add(field.Key, field.Value.ValueString);
                  break;
              }
            }
            // The provider is bound under the prefix name after the plugin variables have been
            // registered.
            this.ListLabel2.SetDataBinding(dataTableProvider, p);
            // Clears any cursor override before the designer opens.
            System.Windows.Input.Mouse.OverrideCursor = null;
            // Opens the designer in label or list mode depending on bLabel, using the design file
            // name found above.
            this.ListLabel2.Design("Designer", bLabel ? LlProject.Label : LlProject.List, pDesigname, false);
          }
          catch (Exception ex)
          {
            this.LogError(ex, "Error loading Designer");
            // A user-aborted exception is only logged. Every other error is also shown to the user
            // with its message.
            if (!(ex is LL_User_Aborted_Exception))
            {
              string message = string.Concat(Environment.NewLine, ex.Message);
              ClientMethods.ShowException(this, ex, message, false, LogLevel.Error, "Error loading Designer");
            }
          }
        }
        finally
        {
          // Closes the waiting dialog on every path, including after a caught error.
          if (this.waitingDialog != null)
            this.waitingDialog.Close();
        }
        return pDesigname;
    }

    /// <summary>
    /// Awaits Design with the same arguments, passing null as its sixth argument, and returns its
    /// string result unchanged.
    /// </summary>
    async private Task<string> CreateFilesFromDesignWithData(string p, cFields cFields1, bool bLabel, cFields cFields2, ServerConnectorDataTable table, IEnumerable<Tuple<string, string>> dashBoardVariables)
    {
      string str;
      str = await this.Design(p, cFields1, bLabel, cFields2, table, null, dashBoardVariables);
      return str;
    }

    #endregion Private Methods
}
