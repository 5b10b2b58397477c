/*
 * Tests a stored e-mail account's IMAP and SMTP settings by connecting and logging in to each
 * server with the values in ConnectorDataTable, then tells the user how each check went. The IMAP
 * check always runs before the SMTP check, and each catches its own exceptions, so a failed IMAP
 * login does not stop the SMTP test. A second handler asks the server to run the EMailAccount
 * Dispose process for the active record. WaitCursor switches the application-wide wait cursor on
 * and off around each check.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;

using Velrinex.Types;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
   public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable,
      IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
   {
      private void ButtonButtonTestEMailAccount_Click(object sender, RoutedEventArgs e)
      {
         // With no active record, the handler returns before any connection attempt or message.
         if (this.ActiveGUID == string.Empty)
            return;

         #region checking IMAP

         // The using block disposes the IMAP client even when connecting or logging in throws, so
         // a failed attempt does not leave a connection open.
         using (Limilabs.Client.IMAP.Imap imap = new Limilabs.Client.IMAP.Imap())
         {
            try
            {
               WaitCursor.Show(true);

               // A port of 0 selects the overload without a port, so the library picks its
               // default. For example, UseSsl true and port 1993 calls ConnectSSL(server, 1993),
               // while UseSsl true and port 0 calls ConnectSSL(server).
               if (this.ConnectorDataTable.Fields[cTypedFields.ImapUseSsl].ValueBool)
               {
                  if (this.ConnectorDataTable.Fields[cTypedFields.ImapPort].ValueInt != 0)
                     imap.ConnectSSL(this.ConnectorDataTable.Fields[cTypedFields.ImapServer].ValueString, this.ConnectorDataTable.Fields[cTypedFields.ImapPort].ValueInt);
                  else
                     imap.ConnectSSL(this.ConnectorDataTable.Fields[cTypedFields.ImapServer].ValueString);
               }
               else if (this.ConnectorDataTable.Fields[cTypedFields.ImapPort].ValueInt != 0)
                  imap.Connect(this.ConnectorDataTable.Fields[cTypedFields.ImapServer].ValueString, this.ConnectorDataTable.Fields[cTypedFields.ImapPort].ValueInt);
               else
                  imap.Connect(this.ConnectorDataTable.Fields[cTypedFields.ImapServer].ValueString);

               // Login runs only after the connect call has returned without throwing, so the
               // success message below needs both steps to succeed.
               imap.UseBestLogin(this.ConnectorDataTable.Fields[cTypedFields.ImapUserName].ValueString, this.ConnectorDataTable.Fields[cTypedFields.ImapPassword].ValueString);

               WaitCursor.Show(false);
               VelrinexMessageBox.Show(Properties.Resources.TestImapSucceeded, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);

               imap.Close();
            }
            catch (Exception ex)
            {
               // Any connect or login failure ends up here. The exception is reported and the user
               // sees the failure text followed by the exception message, and then control moves
               // on to the SMTP check.
               Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, "txzMFYfTlaCEdKUJ0C0");
               WaitCursor.Show(false);
               VelrinexMessageBox.Show(Properties.Resources.TestImapFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
         }

         #endregion checking IMAP

         #region checking SMTP

         // This check runs whatever the IMAP check returned, and it uses its own SMTP server,
         // port, SSL and credential fields.
         using (Limilabs.Client.SMTP.Smtp smtp = new Limilabs.Client.SMTP.Smtp())
         {
            try
            {
               WaitCursor.Show(true);

               // The SSL and port choice works the same way as in the IMAP branch, with 0 meaning
               // no explicit port.
               if (this.ConnectorDataTable.Fields[cTypedFields.SmtpUseSsl].ValueBool)
               {
                  if (this.ConnectorDataTable.Fields[cTypedFields.SmtpPort].ValueInt != 0)
                     smtp.ConnectSSL(this.ConnectorDataTable.Fields[cTypedFields.SmtpServer].ValueString, this.ConnectorDataTable.Fields[cTypedFields.SmtpPort].ValueInt);
                  else
                     smtp.ConnectSSL(this.ConnectorDataTable.Fields[cTypedFields.SmtpServer].ValueString);
               }
               else if (this.ConnectorDataTable.Fields[cTypedFields.SmtpPort].ValueInt != 0)
                  smtp.Connect(this.ConnectorDataTable.Fields[cTypedFields.SmtpServer].ValueString, this.ConnectorDataTable.Fields[cTypedFields.SmtpPort].ValueInt);
               else
                  smtp.Connect(this.ConnectorDataTable.Fields[cTypedFields.SmtpServer].ValueString);

               smtp.UseBestLogin(this.ConnectorDataTable.Fields[cTypedFields.SmtpUsername].ValueString, this.ConnectorDataTable.Fields[cTypedFields.SmtpPassword].ValueString);

               WaitCursor.Show(false);
               VelrinexMessageBox.Show(Properties.Resources.TestSmtpSucceeded, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);

               smtp.Close();
            }
            catch (Exception ex)
            {
               // An SMTP failure is reported the same way as an IMAP failure, with the SMTP
               // failure text in front of the exception message.
               Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, "txzMFYfTlaCEdKUJ0C0");
               WaitCursor.Show(false);
               VelrinexMessageBox.Show(Properties.Resources.TestSmtpFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
         }

         #endregion checking SMTP
      }

      private void ButtonDispose_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            cProcessParameters processParameters = new cProcessParameters();
            // The active record's GUID is passed under the parameter name TestMails to the
            // server-side Dispose process.
            processParameters.Add(new cProcessParameter { Name = "TestMails", Value = this.ActiveGUID });
            this.Connector.ExecuteProcess("EMailAccount", "Dispose", processParameters);
         }
         catch (Exception ex)
         {
            // If the process call throws, the exception is shown and then an information box
            // reports that the dispose failed.
            Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, "txzMFYfTlaCEdKUJ0C0");
            VelrinexMessageBox.Show(string.Format(Properties.Resources.DisposeFailed), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
         }
      }

      /// <summary>
      /// Shows the wait cursor over the whole application while a mail account test runs, and
      /// takes it away again.
      /// </summary>
      private static class WaitCursor
      {
         public static void Show(bool show)
         {
            // Setting OverrideCursor to null removes the override, so each element shows its own
            // cursor again.
            System.Windows.Input.Mouse.OverrideCursor = show ? System.Windows.Input.Cursors.Wait : null;
         }
      }
   }
}
