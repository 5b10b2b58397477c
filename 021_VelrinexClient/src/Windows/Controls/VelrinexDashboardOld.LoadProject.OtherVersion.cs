/*
 * Looks up a dashboard project record matching this control's Name, the styling app id and the
 * given project name. If no record matches, it creates the project. If one does, it asks the user
 * first, then runs an action on that record with the current user key. The method returns true
 * when either branch completes. Any exception is logged and shown to the user, and the method
 * returns false.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDashboardOld.xaml
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl
    {
        /// <summary>
        /// Returns false when the user answers No or when any step throws.
        /// </summary>
        private async Task<bool> LoadProject(string name)
        {
            bool result = false;

            try
            {
                // Load File

                ServerConnectorDataTable dt = new ServerConnectorDataTable(Dal, STRINGS.KNZ_DAD_DASHBOARD);

                cFilter filter = new cFilter();
                // The global name is compared against this control's Name property; the name
                // parameter is used only for the project comparison below.
                filter.Comparisons.Add(new cFilterComparison(STRINGS.KNZ_DAD_GLOBAL_NAME, eFieldComparison.Equal, Name));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, STRINGS.KNZ_DAD_LOCAL_NAME, eFieldComparison.Equal, STRINGS.CL_STYLING_APP_ID));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, STRINGS.KNZ_DAD_PROJECT, eFieldComparison.Equal, name));

                await dt.FillAsync(filter, null);

                // An empty result means no record exists yet, so the project is created for
                // CurrentDashboard under the given name.
                if (dt.Rows.Count == 0)
                {
                    await Dal.CreateProjectAsync(CurrentDashboard, true, name, STRINGS.CL_STYLING_APP_ID, UserKey);

                    result = true;
                }
                else if (VelrinexMessageBox.Show(string.Format(Properties.Resources.DashboardProjectQuestion, name), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
                {
                    // This field set carries only the current user key into the action.
                    cFields fields = new cFields();
                    fields.Add(STRINGS.KNZ_DAD_USER).Value = UserKey;

                    // The matched row's ID selects the record that the action applies to.
                    await Dal.ExecActionAsync(STRINGS.KNZ_DAD_DASHBOARD, dt.CurrentRow[STRINGS.KNZ_DAD_ID].ToString(), fields);

                    result = true;
                }
            }
            catch (Exception exc)
            {
                // The error is logged before the message box is shown, and result stays false.
                this.LogError(exc, STRINGS.KNZ_DAD_ERR_LOAD_PROJECT);

                VelrinexMessageBox.Show(string.Format(Properties.Resources.DashboardProjectError, exc.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }

            return result;
        }
    }
}
