/*
 * Looks up one record by its guid through a read-only server-connector table, then picks how to
 * open it. It opens a file path directly, or opens a local file when the record's machine and user
 * fields match this machine and the connector's user and that file exists, or else downloads it
 * through DownloadDocumentAsync. For the download, the fields come from the linked objectversion
 * row when guidObjectMainVersion is set, and from the record itself otherwise. The busy state is
 * held for the whole lookup, and any error is logged and shown in a message box.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Logging;
using Velrinex.Database;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// Returns the result of DownloadDocumentAsync when a download happens; every other path,
        /// including errors, no match and both direct-open branches, ends with an empty string.
        /// </summary>
        public static async Task<string> LoadDocumentAsync(Velrinex.Client.Common.ServerConnector.ServerConnector connector, string objectName, string guid, Desktop desktop, eDocumentDownloadType downloadType, FileCollection fileCollection, bool forceExternalProcess)
        {
            // Paired with the finally block, so the busy state is cleared on every exit, including
            // the early returns and exceptions.
            SetBusy(true);
            try
            {
                var x = new ServerConnectorDataTable(connector, objectName);
                var c = new cFilter();
                c.Comparisons.Add(new cFilterComparison("guid", Velrinex.Types.eFieldComparison.Equal, guid));
                x.ReadOnly = true;
                await x.ApplyFilterAsync(c);

                // With no matching row nothing is opened and the method falls through to the empty
                // result.
                if (x.Count > 0)
                {
                    var value = x[0]["str_76828"].Value;
                    // A string value always goes to the later branches whatever its text; any
                    // other value goes through Convert.ToBoolean, so null counts as false.
                    if (!(value is string) && Convert.ToBoolean(value))
                    {
                        Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(x[0]["str_155636"].asString);
                    }
                    else if (x[0].ContainsKey("str_17640")
                        && x[0]["str_17640"].asString == Environment.MachineName
                        && x[0]["str_17524"].asString == connector.Settings.UserName
                        && File.Exists(x[0]["str_17552"].asString))
                    {
                        // ContainsKey guards only the first of the four field lookups; all four
                        // conditions must hold to reach this line.
                        Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(x[0]["str_17552"].asString);
                    }
                    else
                    {
                        var gv = x[0]["guidObjectMainVersion"];
                        // A null field, or one whose text is empty, falls to the else branch and
                        // downloads using the record's own fields.
                        if (gv != null && gv.asString != string.Empty)
                        {
                            // Get the number of the most recent version
                            var xv = new ServerConnectorDataTable(connector, "objectversion");
                            var cf = new cFilter();
                            cf.Comparisons.Add(new cFilterComparison("guid", Velrinex.Types.eFieldComparison.Equal, gv.Value));
                            xv.ReadOnly = true;
                            await xv.ApplyFilterAsync(cf);
                            // A missing version field yields an empty version string instead of
                            // failing; xv[0] assumes the version lookup returned a row.
                            var version = xv[0]["version"] != null ? Convert.ToString(xv[0]["version"].Value) : string.Empty;
                            // Reads the same field set as the else branch, but from the version
                            // row, so the download uses that version's values.
                            return await DownloadDocumentAsync(desktop,
                                Convert.ToString(xv[0]["str_155636"].Value),
                                Convert.ToString(xv[0]["str_168624"].Value),
                                Convert.ToString(xv[0]["str_168644"].Value),
                                Convert.ToString(xv[0]["str_168660"].Value),
                                version,
                                xv[0]["str_168680"].Value,
                                Convert.ToBoolean(xv[0]["str_168708"].Value),
                                downloadType, fileCollection, forceExternalProcess);
                        }
                        else
                        {
                            var version = x[0]["version"] != null ? Convert.ToString(x[0]["version"].Value) : string.Empty;
                            return await DownloadDocumentAsync(desktop,
                                Convert.ToString(x[0]["str_155636"].Value),
                                Convert.ToString(x[0]["str_168624"].Value),
                                Convert.ToString(x[0]["str_168644"].Value),
                                Convert.ToString(x[0]["str_168660"].Value),
                                version,
                                x[0]["str_168680"].Value,
                                Convert.ToBoolean(x[0]["str_168708"].Value),
                                downloadType, fileCollection, forceExternalProcess);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either lookup, the conversions or the download end here, and the
                // method then returns an empty string.
                ErrorLog.Write("str_168732", ex, "str_168776");
                VelrinexMessageBox.Show(Properties.Resources.DocumentError + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            finally
            {
                SetBusy(false);
            }
            return string.Empty;
        }
    }
}
