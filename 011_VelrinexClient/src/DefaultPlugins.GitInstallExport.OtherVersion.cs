/*
 * Hands two Git-related jobs to the server and reports the result to the user. Each method reads
 * the desktop's export path and packs it into process parameters under "RepoPath"; the second
 * method also adds a supplier GUID. Each then calls the connector's DoObjectProcess with
 * "DefaultPlugins" and a method name equal to its own. An empty result means success, and any
 * other text is appended to the failure message. Afterwards the main content is refreshed when it
 * is a VelrinexGrid, and exceptions are logged and shown rather than rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using Velrinex.Client.Windows.Basics;

using Velrinex.Client.Common;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.IO;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ServerInterface;

using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;

using Velrinex.Database;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client
{
  public partial class DefaultPlugins : PluginObject
  {
        /// <summary>
        /// The export path is the only input this server process receives.
        /// </summary>
        public async System.Threading.Tasks.Task DoDefaultInstallOfGit(Velrinex.Client.Windows.Controls.VelrinexDesktop desktop)
        {
            try
            {
                Velrinex.Database.cProcessParameters parameters = new cProcessParameters();

                string strVerzeichnis;
                strVerzeichnis = desktop.GetExportPath;

                parameters.Add(new Velrinex.Database.cProcessParameter { Name = "RepoPath", Value = strVerzeichnis });

                // The result string tells success from failure, and its text becomes the error
                // detail shown to the user.
                string strResult = await this.Connector.DoObjectProcess("DefaultPlugins", "DoDefaultInstallOfGit", parameters);

                // A null result is not equal to string.Empty, so it takes the failure branch, and
                // the concatenation then shows only the resource text.
                if (strResult == string.Empty)
                {
                    VelrinexMessageBox.Show(Properties.Resources.ServerFunctionSucceeded, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
                else
                {
                    VelrinexMessageBox.Show(Properties.Resources.ServerFunctionFailed + strResult, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }

                Velrinex.Client.Windows.Controls.VelrinexGrid _mgCurrentGrid;
                // The as cast yields null when the main content is another kind of view, and the
                // refresh is then skipped.
                _mgCurrentGrid = desktop.MainContent as Velrinex.Client.Windows.Controls.VelrinexGrid;

                if (_mgCurrentGrid == null)
                {
                    return;
                }

                // The refresh runs after both success and failure.
                await _mgCurrentGrid.RefreshAsync(true);
            }
            catch(Exception ex)
            {
                // The method name is logged with the exception so the entry shows which command
                // failed.
                this.LogException(ex, "DoDefaultInstallOfGit");
                VelrinexMessageBox.Show(Properties.Resources.ServerFunctionFailed + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

        public async System.Threading.Tasks.Task DoDefValueExportGit(Velrinex.Client.Windows.Controls.VelrinexDesktop desktop, string supplierGuid)
        {
            try
            {
                string strVerzeichnis, strGUID;
                strVerzeichnis = desktop.GetExportPath;
                strGUID = supplierGuid;

                Velrinex.Database.cProcessParameters parameters = new cProcessParameters();
                parameters.Add(new Velrinex.Database.cProcessParameter { Name = "RepoPath", Value = strVerzeichnis });
                // supplierGuid is passed on as given under the name "Mandant", with no check here
                // for null or empty.
                parameters.Add(new Velrinex.Database.cProcessParameter { Name = "Mandant", Value = strGUID });

                string strResult = await this.Connector.DoObjectProcess("DefaultPlugins", "DoDefValueExportGit", parameters);

                if (strResult == string.Empty)
                {
                    VelrinexMessageBox.Show(Properties.Resources.ServerFunctionSucceeded, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
                else
                {
                    VelrinexMessageBox.Show(Properties.Resources.ServerFunctionFailed + strResult, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }

                Velrinex.Client.Windows.Controls.VelrinexGrid _mgCurrentGrid;
                _mgCurrentGrid = desktop.MainContent as Velrinex.Client.Windows.Controls.VelrinexGrid;

                if (_mgCurrentGrid == null)
                {
                    return;
                }

                // As in the install method, the grid is refreshed regardless of the server
                // outcome.
                await _mgCurrentGrid.RefreshAsync(true);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DoDefValueExportGit");
                VelrinexMessageBox.Show(Properties.Resources.ServerFunctionFailed + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

    }
}
