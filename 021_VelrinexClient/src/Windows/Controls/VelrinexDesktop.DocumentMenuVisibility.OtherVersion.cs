/*
 * Sets the document menu's visibility flags for the currently selected object in stages: object
 * present, editable, read-only, versions, deletable data, and visualization. Each stage writes its
 * flag and then returns early when the condition fails, so the flags after that point are not
 * written in this call and keep their previous values. The object's own row is read by its oid,
 * and then the params row of its parent is read. Exceptions are logged, not rethrown.
 */
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.DocumentMenuVisibility;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        private async Task UpdateDocumentMenuVisibility()
        {
            string identifier = GetSelectedObjectIdentifier(null);
            // HasObject is written before the check, so an empty selection clears it.
            DocumentMenu.VisibilityHelper.HasObject = !string.IsNullOrEmpty(identifier);
            if (string.IsNullOrEmpty(identifier))
                return;

            bool canEdit = IsEditable;
            DocumentMenu.VisibilityHelper.CanEdit = canEdit;
            if (!canEdit)
                return;

            // Failures in either query or in a conversion land in the outer catch. This includes a
            // malformed id that fails the Guid parse.
            try
            {
                string tableName = ObjectTableName;
                cFieldNames fieldNames = GetFieldNames(tableName);
                ServerConnectorDataTable tab = new ServerConnectorDataTable(Connector, tableName, fieldNames);
                cFilter g = new cFilter();
                // Only the first row matching this oid is read below.
                g.Comparisons.Add(new cFilterComparison("oid", eFieldComparison.Equal, identifier));
                await tab.Open(g, null);

                if (tab.Rows.Count <= 0)
                    return;

                bool readOnly = false;
                // A string value in readonly is never converted, so readOnly stays false in that
                // case.
                if (!(tab.Rows[0]["readonly"].Value is string))
                    readOnly = tab.Rows[0]["readonly"].AsBoolean();
                DocumentMenu.VisibilityHelper.IsReadOnly = readOnly;
                if (readOnly)
                    return;

                // For example, a version of 2 sets the flag, while 1 or 0 clears it.
                DocumentMenu.VisibilityHelper.HasVersions = tab.Rows[0]["version"].AsInteger() > 1;

                // An empty docs value also counts as the data type, and the match ignores case.
                bool isData = string.Equals(tab.Rows[0]["docs"].ToString(), DataDocumentType, StringComparison.OrdinalIgnoreCase)
                    || string.IsNullOrEmpty(tab.Rows[0]["docs"].ToString());
                bool isOwner = string.Equals(tab.Rows[0]["nam"].ToString(), Connector.CurrentUser.Name, StringComparison.OrdinalIgnoreCase);
                // Deletion needs both conditions: a data document whose nam matches the current
                // user's name, ignoring case.
                DocumentMenu.VisibilityHelper.CanDeleteData = isData & isOwner;
                if (!(isData & isOwner))
                    return;

                cFieldNames s = new cFieldNames { "visu" };
                ServerConnectorDataTable paramsTab = new ServerConnectorDataTable(Connector, "VelrinexObject2Params", s);
                g = new cFilter();
                // The second query looks up the parent's oid, not the selected object's.
                g.Comparisons.Add(new cFilterComparison("oid", eFieldComparison.Equal, tab.Rows[0]["parent"].ToString()));
                await paramsTab.Open(g, null);

                if (paramsTab.Rows.Count > 0)
                {
                    try
                    {
                        string visu = paramsTab.Rows[0]["visu"].ToString();
                        // Parsing as a Guid and writing it back out drops braces and surrounding
                        // whitespace, so a braced id still matches a plain visu value.
                        Guid idv = new Guid(tab.Rows[0]["id"].ToString().Trim());
                        DocumentMenu.VisibilityHelper.IsVisualization = string.Equals(visu, idv.ToString().ToLower(), StringComparison.OrdinalIgnoreCase);
                    }
                    catch (System.IO.IOException ex)
                    {
                        this.LogError("Fehler beim Löschen des Datenverzeichnisses für Persistenten Speicher", ex, nameof(UpdateDocumentMenuVisibility));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported with their target site and the method name.
                ReportingHelpers.LogException(ex, ex.TargetSite, true, null, LogLevel.Error, nameof(UpdateDocumentMenuVisibility));
            }
        }
    }
}
