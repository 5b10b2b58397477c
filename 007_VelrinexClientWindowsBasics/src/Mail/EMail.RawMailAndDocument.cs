/*
 * Sends a mail through the shared SendMail path with an extra trailing true flag, and adds a
 * helper that stores a MailMessage as a new server record. The helper saves the mail to a
 * temporary file and adds a row to the table named by the street field. That row gets the subject,
 * a false flag, the file path, and the country value under the caller's link field. After Update
 * the temporary file is deleted. Errors are logged and shown to the user rather than thrown.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;


namespace Velrinex.Client.Windows.Basics.Mail;

public partial class EMail
{
    public async Task<bool> SendRawMailAndCreateDocument(
            IServerConnector connector,
            string objectName,
            string guid,
            string subject,
            string body,
            string plainBody,
            bool isHtml,
            List<MailAttachment> attachments,
            bool showError )
    {
        // Forwards every argument unchanged and appends true as the final SendMail argument.
        return await SendMail( connector, objectName, guid, subject, body, plainBody, isHtml, attachments, showError, true );
    }

    /// <summary>
    /// Returns early, writing nothing, when createDocument is false, mail is null or street is
    /// empty.
    /// </summary>
    private async Task CreateDocument( IServerConnector connector,
                                       MailMessage mail,
                                       string subject,
                                       string linkFieldName,
                                       bool createDocument )
    {
        if( !createDocument )
        {
            return;
        }

        if( mail == null )
        {
            return;
        }

        // A null street is not equal to string.Empty, so it passes this check.
        if( street == string.Empty )
        {
            return;
        }

        try
        {
            // store as document:
            Guid fileGuid = Guid.NewGuid();
            // A new GUID per call keeps temp file names from colliding.
            string documentFile = ClientMethods.GetVelrinexTempFileName( fileGuid.ToString() + ResourceLookup.GetString( 10712, ResourceLookup.Key2 ) );
            mail.Save( documentFile );

            var documentTable = new ServerConnectorDataTable( connector, street );
            // AddNew must come before the SetFieldValue calls, and Update commits them.
            await documentTable.AddNew();
            await documentTable.SetFieldValue( ResourceLookup.GetString( 1430, ResourceLookup.Key2 ), subject );
            await documentTable.SetFieldValue( ResourceLookup.GetString( 10760, ResourceLookup.Key2 ), false );
            await documentTable.SetFieldValue( ResourceLookup.GetString( 10780, ResourceLookup.Key2 ), documentFile );
            await documentTable.SetFieldValue( linkFieldName, country );
            await documentTable.Update();

            // A failed delete is only logged, so a stored record is not reported to the user as a
            // failure.
            try
            {
                File.Delete( documentFile );
            }
            catch( Exception e )
            {
                this.LogError( e, ResourceLookup.GetString( 10724, ResourceLookup.Key2 ) );
            }
        }
        catch( Exception e )
        {
            this.LogError( e, ResourceLookup.GetString( 10724, ResourceLookup.Key2 ) );
            ClientMethods.ShowMessageBox( string.Concat( Program.Localized("The mail could not be stored as a document: "), e.Message ),
                                   DialogButtons.Ok, null, MessageBoxImage.None,
                                   null, null, null, null, null, false );
        }
    }
}
