/*
 * Builds the panel of attachment buttons for the current record. AttachEvents clears wpAttachments
 * and, unless forceHide is set, gathers linked records from two sources: the rows
 * Connector.GetAttachments returns for this record, then the entries in the attachmentObjects
 * field. For each linked record it runs a filtered query on that record's table.
 * GetAttachmentTexts builds the button caption from the first row found, and an Attachment control
 * is added. The panel margin is set last from the final button count.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region LuaExtensionMethods

        public async Task AttachEvents(System.Data.DataRow dr, bool forceHide)
        {
            // Clearing first makes every call a full rebuild, so repeated calls never stack
            // duplicate buttons; with forceHide the panel simply ends up empty.
            wpAttachments.Children.Clear();
            if (!forceHide)
            {
                // The current record's key is read from a field whose name comes from NameLookup.
                // A null result only skips the server-side attachments; attachmentObjects are
                // still processed below.
                IServerConnectorDataTable attachmentTable = await Connector.GetAttachments(ConnectorDataTable.Fields[NameLookup.GetString(17076, NameLookup.ResourceSet)].ValueString, ConnectorDataTable.ObjectName);
                if (attachmentTable != null)
                {
                    foreach (IDataRow row in attachmentTable.Table.Rows)
                    {
                        string tableName = Connector.GetDatabaseObjectNameFromGUID(row[NameLookup.GetString(109020, NameLookup.ResourceSet)].ToString());
                        cFilter filter = new cFilter();
                        // Each attachment row costs one awaited server query, run one after
                        // another, so buttons appear in the order the attachment rows arrive.
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.GetString(17076, NameLookup.ResourceSet), eFieldComparison.Equal, row[NameLookup.GetString(221708, NameLookup.ResourceSet)].ToString()));
                        // The object GUID in the attachment row is mapped to its table, so each
                        // row may query a different table with that table's own fields.
                        ServerConnectorDataTable linkedDataTable = new ServerConnectorDataTable(Connector, tableName);
                        await linkedDataTable.Open(filter, null);
                        // A linked record that no longer matches anything gets no button; if
                        // several rows match, only the first is used.
                        if (linkedDataTable.Table.Rows.Count > 0)
                        {
                            // These start empty and are passed by ref; if GetAttachmentTexts finds
                            // no display fields, the button keeps an empty caption.
                            string buttonText = string.Empty;
                            string openScriptCode = string.Empty;
                            string lockedScriptCode = string.Empty;
                            string lockedScriptCodeParameters = string.Empty;
                            GetAttachmentTexts(linkedDataTable, linkedDataTable.Table.Rows[0], ref buttonText, ref openScriptCode, ref lockedScriptCode, ref lockedScriptCodeParameters);
                            Attachment attachment = new Attachment(this, Connector.GetDatabaseObjectCaptionSingular(tableName), tableName, row[NameLookup.GetString(221708, NameLookup.ResourceSet)].ToString(), buttonText, openScriptCode, lockedScriptCode, lockedScriptCodeParameters, true);
                            wpAttachments.Children.Add(attachment);
                        }
                    }
                }
                // Locally held attachment objects are handled after the server rows, so their
                // buttons always follow those rows in the panel.
                if (attachmentObjects.Count > 0)
                {
                    foreach (var attachmentObject in attachmentObjects)
                    {
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.GetString(17076, NameLookup.ResourceSet), eFieldComparison.Equal, attachmentObject.RecordGUID));
                        ServerConnectorDataTable linkedDataTable = new ServerConnectorDataTable(Connector, attachmentObject.DatabaseObjectName);
                        await linkedDataTable.Open(filter, null);
                        if (linkedDataTable.Table.Rows.Count > 0)
                        {
                            string buttonText = string.Empty;
                            string openScriptCode = string.Empty;
                            string lockedScriptCode = string.Empty;
                            string lockedScriptCodeParameters = string.Empty;
                            GetAttachmentTexts(linkedDataTable, linkedDataTable.Table.Rows[0], ref buttonText, ref openScriptCode, ref lockedScriptCode, ref lockedScriptCodeParameters);
                            Attachment attachment = new Attachment(this, Connector.GetDatabaseObjectCaptionSingular(attachmentObject.DatabaseObjectName), attachmentObject.DatabaseObjectName, attachmentObject.RecordGUID, buttonText, openScriptCode, lockedScriptCode, lockedScriptCodeParameters, true);
                            wpAttachments.Children.Add(attachment);
                        }
                    }
                }
            }
            // A margin of 3 is used only when at least one button was added; an empty panel takes
            // no extra space.
            wpAttachments.Margin = wpAttachments.Children.Count > 0 ? new Thickness(3) : new Thickness(0);
        }

        /// <summary>
        /// The texts of an attachment's button, read from the linked record: its display fields
        /// (ClientMethods.GetFieldsForShowDetailView) joined by blanks. The linked objects carry no
        /// scripts of their own, so the script texts stay as given.
        /// </summary>
        private void GetAttachmentTexts(ServerConnectorDataTable linkedDataTable, IDataRow row, ref string buttonText, ref string openScriptCode,
            ref string lockedScriptCode, ref string lockedScriptCodeParameters)
        {
            // A null result returns at once, leaving buttonText exactly as the caller passed it.
            cFieldNames displayFields = Velrinex.Client.Windows.Basics.ClientMethods.GetFieldsForShowDetailView(Connector, linkedDataTable.ObjectName);
            if (displayFields == null)
                return;

            // Values that convert to null or empty are dropped before joining, so gaps never
            // produce doubled blanks; for field values "North", empty and "42" the caption becomes
            // "North 42".
            buttonText = string.Join(" ", displayFields.Select(fieldName => Convert.ToString(row[fieldName])).Where(text => !string.IsNullOrEmpty(text)));
        }

        #endregion
    }

}
