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
         // Without an active record there are no saved settings to test, so nothing is connected
         // and no message is shown.
         if (this.ActiveGUID == string.Empty)
            return;

         #region checking IMAP

         // The SMTP test runs after this block whatever the IMAP outcome, because the catch below
         // swallows the failure; a bad IMAP setting never hides the SMTP result.
         using (Limilabs.Client.IMAP.Imap imap = new Limilabs.Client.IMAP.Imap())
         {
            try
            {
               WaitCursor.Show(true);

               if (this.EditingObject.Fields[cTypedFields.ImapUseSsl].ValueAsBool)
               {
                  // A port of zero means none was entered, so the library's default port for SSL
                  // or plain IMAP is used instead.
                  if (this.EditingObject.Fields[cTypedFields.ImapPort].ValueAsInt != 0)
                     imap.ConnectSSL(this.EditingObject.Fields[cTypedFields.ImapServer].ValueAsString, this.EditingObject.Fields[cTypedFields.ImapPort].ValueAsInt);
                  else
                     imap.ConnectSSL(this.EditingObject.Fields[cTypedFields.ImapServer].ValueAsString);
               }
               else if (this.EditingObject.Fields[cTypedFields.ImapPort].ValueAsInt != 0)
                  imap.Connect(this.EditingObject.Fields[cTypedFields.ImapServer].ValueAsString, this.EditingObject.Fields[cTypedFields.ImapPort].ValueAsInt);
               else
                  imap.Connect(this.EditingObject.Fields[cTypedFields.ImapServer].ValueAsString);

               // UseBestLogin lets the library pick the strongest login method the server offers,
               // so the test works against servers with different auth support.
               imap.UseBestLogin(this.EditingObject.Fields[cTypedFields.ImapUserName].ValueAsString, this.EditingObject.Fields[cTypedFields.ImapPassword].ValueAsString);

               // The wait cursor is cleared before the modal dialog, otherwise it would stay busy
               // while the user reads the result.
               WaitCursor.Show(false);
               MessageDialog.Show(Properties.Resources.TestImapSucceeded, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);

               // Close is only reached on success; on failure the using block still disposes the
               // client.
               imap.Close();
            }
            catch (Exception ex)
            {
               this.HandleException(ex, "txzMFYfTlaCEdKUJ0C0");
               WaitCursor.Show(false);
               // The library's own message is appended so the user sees why the connection or
               // login failed.
               MessageDialog.Show(Properties.Resources.TestImapFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
         }

         #endregion checking IMAP

         #region checking SMTP

         using (Limilabs.Client.SMTP.Smtp smtp = new Limilabs.Client.SMTP.Smtp())
         {
            try
            {
               WaitCursor.Show(true);

               if (this.EditingObject.Fields[cTypedFields.SmtpUseSsl].ValueAsBool)
               {
                  // Same rule as for IMAP: zero falls back to the default SMTP port for the chosen
                  // mode.
                  if (this.EditingObject.Fields[cTypedFields.SmtpPort].ValueAsInt != 0)
                     smtp.ConnectSSL(this.EditingObject.Fields[cTypedFields.SmtpServer].ValueAsString, this.EditingObject.Fields[cTypedFields.SmtpPort].ValueAsInt);
                  else
                     smtp.ConnectSSL(this.EditingObject.Fields[cTypedFields.SmtpServer].ValueAsString);
               }
               else if (this.EditingObject.Fields[cTypedFields.SmtpPort].ValueAsInt != 0)
                  smtp.Connect(this.EditingObject.Fields[cTypedFields.SmtpServer].ValueAsString, this.EditingObject.Fields[cTypedFields.SmtpPort].ValueAsInt);
               else
                  smtp.Connect(this.EditingObject.Fields[cTypedFields.SmtpServer].ValueAsString);

               smtp.UseBestLogin(this.EditingObject.Fields[cTypedFields.SmtpUsername].ValueAsString, this.EditingObject.Fields[cTypedFields.SmtpPassword].ValueAsString);

               WaitCursor.Show(false);
               MessageDialog.Show(Properties.Resources.TestSmtpSucceeded, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);

               smtp.Close();
            }
            catch (Exception ex)
            {
               this.HandleException(ex, "txzMFYfTlaCEdKUJ0C0");
               WaitCursor.Show(false);
               MessageDialog.Show(Properties.Resources.TestSmtpFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
         }

         #endregion checking SMTP
      }

      private void ButtonDispose_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            cProcessParameters processParameters = new cProcessParameters();
            // The record to dispose is passed by its guid under the name the server process reads.
            processParameters.Add(new cProcessParameter { Name = "TestMails", Value = this.ActiveGUID });
            this.ServerConnector.ExecuteProcess("EMailAccount", "Dispose", processParameters);
         }
         catch (Exception ex)
         {
            this.HandleException(ex, "txzMFYfTlaCEdKUJ0C0");
            // Only failures are reported here; a successful dispose shows no message.
            MessageDialog.Show(string.Format(Properties.Resources.DisposeFailed), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
         }
      }
   }
}
