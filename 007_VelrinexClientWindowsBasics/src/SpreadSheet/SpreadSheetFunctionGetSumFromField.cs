/*
 * Supplies a spreadsheet formula function that asks the server for a value of one field of one
 * table, restricted to rows whose date field lies in a year range chosen by the fourth argument.
 * Evaluate builds a one-field list, a SUM aggregate entry and a two-comparison filter, then opens
 * a server-backed data table through the injected connector and waits for it to finish. The named
 * field's value from the loaded table is returned as a number. No rows gives 0, and any exception
 * is logged and turned into error text for the cell.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DevExpress.Spreadsheet.Functions;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.SpreadSheet
   {
   public class SpreadSheetFunctionGetSumFromField : ICustomFunction
      {
      readonly ParameterInfo[] parameters;
      readonly IServerConnector connector;

      public SpreadSheetFunctionGetSumFromField(IServerConnector connector)
         {
         this.connector = connector;

         // All four arguments are required, so Evaluate can index positions 0 to 3 in the order
         // noted here.
         parameters = new ParameterInfo[]
            {
            new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),  // Tablename
            new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),  // Fieldname
            new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),  // Filter
            new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),  // Jahr
            };
         }
      ParameterValue IFunction.Evaluate(IList<ParameterValue> parameters, EvaluationContext context)
         {
         try
            {
            var tableName = parameters[0];
            var fieldName = parameters[1];
            var filter = parameters[2];
            var TextJahr = parameters[3];

            cFieldNames lsFieldNames = new ()
               {
               fieldName.AsString(),
               };

            ServerConnectorDataTable dataTable = new (this.connector, tableName.AsString(), lsFieldNames);

            // The single aggregate entry is keyed "SpreadSheet" rather than the requested field
            // name, while the result is later read from the field named by the second argument.
            cAggregateFields lAggregateFields = new ()
               {
                  { "SpreadSheet", eFieldAggregate.SUM },
               };

            cFilter Filter = new ();

            // Both bounds start at the current moment and only the two recognized texts replace
            // them, so any other fourth argument gives a range between two consecutive clock
            // reads.
            DateTime tDateFrom = DateTime.Now;
            DateTime tDateTo = DateTime.Now;
            var Jahr = TextJahr.AsString();

            // For a current year Y, "Letztes Jahr" gives January 1 to December 31 of Y-1, and
            // "Dieses Jahr" gives the same span in Y.
            if (Jahr.Equals("Letztes Jahr") == true)
               {
               tDateFrom = new DateTime(DateTime.Now.Year - 1, 1, 1);
               tDateTo = new DateTime(DateTime.Now.Year - 1, 12, 31);
               }
            else if (Jahr.Equals("Dieses Jahr") == true)
               {
               tDateFrom = new DateTime(DateTime.Now.Year, 1, 1);
               tDateTo = new DateTime(DateTime.Now.Year, 12, 31);
               }

            // The third argument names the date field, and both bounds apply to it inclusively.
            Filter.Comparisons
            .Add
               (
               new cFilterComparison(filter.AsString(), eFieldComparison.GreaterEqual, tDateFrom)
               );


            Filter.Comparisons
            .Add
               (
               new cFilterComparison(filter.AsString(), eFieldComparison.LessEqual, tDateTo)
               );

            dataTable.Open(Filter, lAggregateFields, null, null).Wait();

            // With no rows the try block falls through to the final return of 0.
            if (dataTable.RowCount > 0)
               {
               var resultValue = dataTable.Fields[fieldName.AsString()];

               return resultValue.ValueDouble;
               }
            }
         catch (Exception ex)
            {
            Log.Error(this, ex, "SpreadSheet");
            // Errors become cell text instead of propagating, so the sheet shows the message.
            return "Fehler:" + ex.Message;
            }

         return 0;

         }
      string IFunction.GetName(CultureInfo culture)
         {
         return "SpreadSheet";
         }

      #region ICustomFunction Members

      public string Name
         {
         get
            {
            return "SpreadSheet";
            }
         }

      ParameterInfo[] IFunction.Parameters
         {
         get
            {
            return parameters;
            }
         }

      ParameterType IFunction.ReturnType
         {
         get { return ParameterType.Value; }
         }

      /// <summary>
      /// Being volatile, the cell is recomputed on every recalculation, and each recalculation
      /// sends a new server query.
      /// </summary>
      bool IFunction.Volatile
         {
         get { return true; }
         }

      #endregion

      }

   }
