/*
 * Supplies a spreadsheet formula function, OpenSQL, that runs the SQL text given as its only
 * argument through the injected connector and places the first column of the first result row into
 * the cell. A value that parses as a double is returned as a number, otherwise as text. An empty
 * result gives 0, and an exception is logged and returned as error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using DevExpress.Spreadsheet.Functions;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.SpreadSheet
   {
   public class SpreadSheetFunctionOpenSQL : ICustomFunction
      {
      readonly ParameterInfo[] parameters;
      readonly IServerConnector connector;

      public SpreadSheetFunctionOpenSQL(IServerConnector connector)
         {
         this.connector = connector;

         parameters = new ParameterInfo[]
            {
            new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),  // SQL-Statement
            };
         }
      ParameterValue IFunction.Evaluate(IList<ParameterValue> parameters, EvaluationContext context)
         {
         try
            {
            var sqlStatement = parameters[0];

            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(this.connector);

            // Waiting here means the rows are loaded before any field is read.
            dataTable.OpenSQL(sqlStatement.AsString()).Wait();

            if (dataTable.RowCount > 0)
               {
               // Only the first column is used, and any further columns or rows are ignored.
               string fieldName = dataTable.FieldNames[0].ToString();

               Double tValue;

               // The parsed tValue is not used, and the parse only decides whether the field's
               // ValueDouble or its ValueString is returned.
               if (Double.TryParse(dataTable.Fields[fieldName].ValueString, out tValue) == true)
                  {
                  return dataTable.Fields[fieldName].ValueDouble;
                  }

               return dataTable.Fields[fieldName].ValueString;
               }
            }
         catch (Exception ex)
            {
            Log.Error(this, ex, "SpreadSheet");
            return "Fehler:" + ex.Message;
            }

         // Reached only when the query returns no rows.
         return 0;
         }
      string IFunction.GetName(CultureInfo culture)
         {
         return "OpenSQL";
         }

      #region ICustomFunction Members

      public string Name
         {
         get
            {
            return "OpenSQL";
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
      /// Marked volatile, so the SQL runs again on every recalculation.
      /// </summary>
      bool IFunction.Volatile
         {
         get { return true; }
         }

      #endregion

      }

   }
