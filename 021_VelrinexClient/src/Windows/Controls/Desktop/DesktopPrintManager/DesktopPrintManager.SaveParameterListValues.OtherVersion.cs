/*
 * For a named object whose parameter list type equals "PARAMETER_LIST_MODE", makes one awaited
 * call per entry, passing a filter flag, the current time and the session user. After the loop,
 * the window manager is refreshed once if any call succeeded. Each entry's failure is logged and
 * the loop goes on.
 */
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        private async Task SaveParameterListValuesAsync(String objectName, List<UniqueFieldValues> listUniqueFieldValues)
        {
            // Any single success sets this, so one success among many failures still triggers the
            // refresh.
            bool valuesSaved = false;

            // Any other list type skips the loop, leaving valuesSaved false so no refresh runs.
            if (String.Equals(parameterManager.GetParameterListType(objectName), "PARAMETER_LIST_MODE"))
            {
                foreach (UniqueFieldValues uniqueFieldValues in listUniqueFieldValues)
                {
                    try
                    {
                        cFields parameters = new cFields();
                        parameters.Add(cF_title.filter_key).value(true);
                        parameters.Add("PARAMETER_DATE_FIELD").value(DateTime.Now);
                        parameters.Add("PARAMETER_USER_FIELD").value(parameterManager.Session.UserId);

                        var options = new Dictionary<string, object>();
                        // A new options dictionary is built for each entry, so each call asks for
                        // its own transaction close.
                        options[cF_title.close_transaction] = true;

                        // Only the first field value of each entry is passed, converted to a
                        // string.
                        await parameterManager.GetParameterListFieldValuesAsync(objectName, Convert.ToString(uniqueFieldValues[0].Value), parameters, options);

                        valuesSaved = true;
                    }
                    catch (Exception e)
                    {
                        LogException(e, "WindowFilterManager.SelectPrintFilter");
                    }
                }
            }

            // A null window manager skips the refresh, and refresh errors are logged rather than
            // rethrown.
            if (valuesSaved && this.windowManager != null)
            {
                try
                {
                    await this.windowManager.RefreshAsync(true);
                }
                catch (Exception e)
                {
                    LogException(e, "WindowFilterManager.SelectPrintFilter");
                }
            }
        }
    }
}
