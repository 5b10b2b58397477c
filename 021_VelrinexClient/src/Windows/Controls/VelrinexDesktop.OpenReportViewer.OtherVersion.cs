/*
 * Opens or reuses a report viewer, builds a Lua container control, and starts a non-modal e-mail.
 * OpenLLV asks GetOpenLLViewerAsync for an open viewer and only constructs and opens a new window
 * when none comes back. It then updates and shows whichever viewer it holds. On any exception it
 * shows the error and returns null.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IParent, ISpinningWheelContainer
    {
        public async Task<VelrinexLLViewer> OpenLLV(string objectName, List<string> selectedGuids, List<UniqueFieldValues> listUniqueFieldValues, string fileName = null)
        {
            bool isNewViewer = true;
            VelrinexLLViewer llv;
            try
            {
                llv = await GetOpenLLViewerAsync();
                if (llv != null)
                {
                    isNewViewer = false;
                }

                if (llv == null)
                {
                    llv = new VelrinexLLViewer(this, WPFProxyFactory.GetServerProxy(this), objectName, selectedGuids, listUniqueFieldValues);
                }

                // Runs for reused viewers too, so a reused viewer takes the new file name
                // (possibly null) and field values, while objectName and selectedGuids reach only
                // a newly constructed viewer.
                llv.FileName = fileName;
                llv.ListUniqueFieldValues = listUniqueFieldValues;

                // Only a newly built viewer goes through OpenWindowAsync; a reused one is just
                // shown again.
                if (isNewViewer)
                {
                    await WindowHelper.OpenWindowAsync(this, llv, "", null, true);
                }

                llv.Show();
                return llv;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowErrorMessage(this, ex, "");
                // Every error is shown to the user, but only ServerExceptionReinitialize is also
                // logged.
                if (ex is ServerExceptionReinitialize)
                {
                    this.Log(ex, null, false, global::Common.Logging.LogLevel.Error, "");
                }
                return null;
            }
        }

        public async Task<LuaContainer.LuaContainer> GetLuaContainerControl()
        {
            LuaContainer.LuaContainer llv = new LuaContainer.LuaContainer();
            // Initialize receives this desktop before the plugin object is loaded into the
            // container.
            llv.Initialize(this);
            await LoadPluginObjectAsync(llv, "");

            return llv;
        }

        private async Task MailSendNonModal(string fileName, string mailFrom, string mailTo, string mailCc, string mailBcc)
        {
            VelrinexEMail tempMail = await desktopPrinter.LoadSingleObjectAsync<VelrinexEMail>(new VelrinexEMail(false), DataDictionaryHelper.KEY_GUID_INVALID);
            // Not awaited, so HandleEmailAttachment runs without waiting for the e-mail window
            // task to complete.
            EMailFactory.CreateAndShowEMailAsync(tempMail, this, fileName, mailFrom, mailTo, mailCc, mailBcc);
            HandleEmailAttachment(tempMail);
        }
    }
}
