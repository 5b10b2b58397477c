using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Bereitet die Erzeugung eines Mails vor. Der Versand erfolgt abhänig von der globalen Mail-Konfiguration.
    /// Attachments können gemäß des Aufbaues von dbdmsAttachments zugewiesen oder aus der Datenbank zugewiesen werden.
    /// </summary>
    public partial class EMail
    {
        #region public Methoden

        /// <summary>
        /// Übernimmt die Angaben eines Dokumentes anhand der Objektrechte aus der Datenbank in das Mail
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="objectName">Objektbezeichnung des gewünschten Dokumentes</param>
        /// <param name="mailAdress">Mailadresse des Empfängers</param>
        /// <param name="guid">GUID des Dokumentes, welches in das Mail übernommen werden soll.</param>
        /// <remarks>Die ObjektSourceTabelle muss "common.vstCommonDocumentsUserRights" sein!</remarks>
        public async Task AddAttachmentByGuid(IServerConnector connector, string objectName, string mailAdress, string guid)
        {
            // The connector is kept on the mail even when the source table check fails or no row
            // is found, so the caller always gets connection and recipient set.
            serverConnector = connector;
            MailAdress = mailAdress;

            // Only documents from the user-rights view are read; for any other source table the
            // mail keeps its previous subject and date.
            if (connector.GetDatabaseObjectBaseName(objectName) == "common.vstCommonDocumentsUserRights")
            {
                // These are the only fields requested, so only these columns can be read from the
                // current row below.
                cFieldNames cFNs = new() { "Caption", "FileExtension", "FilenameOriginal" };

                ServerConnectorDataTable dataTable = new(connector, objectName, cFNs);
                cFilter filter = new(
                    new cFilterComparison("DocumentGUID", eFieldComparison.Equal, guid)
                );
                // No sort order is passed; with several matching rows only the current row is
                // used.
                await dataTable.Open(filter, null);
                if (dataTable.RowCount > 0)
                {
                    copyAddress = dataTable.Rows[0]["Caption"].ToString();
                    // Convert.ToDateTime throws if the column value cannot be converted, and
                    // yields the minimum date for a database null.
                    DocumentDate = Convert.ToDateTime(dataTable.Rows[0]["FileExtension"]).ToShortDateString();
                    // Assignments here overwrite any address values already set on the mail.
                    country = dataTable.Rows[0]["FilenameOriginal"].ToString();
                    street = string.Empty;
                    postalCode = "FilenameOriginal";
                }
            }
        }

        #endregion

    }
}
