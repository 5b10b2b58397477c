/*
 * Sends the current document by e-mail, either as a standard e-mail print or as a TIFF attachment.
 * Both methods first commit pending editor changes and stop if that commit fails. The plain e-mail
 * path also lets plugins cancel through a before-send event. Both then set the manager's shared
 * e-mail properties and call PrintDocumentStdAsync with the matching print type. They pass the
 * selected desktop menu item's command parameter, or the control's print options when no item is
 * selected.
 */
using DevExpress.Data.Linq;
using DevExpress.XtraReports.UI;
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager
{
    public async Task PrintDocumentAsEMailAsync(bool overrideDefaultEMailTexts, string? eMailSubject, string? eMailText, string? toEMail, bool fromMouse)
    {
        // These values are stored before the confirmation checks, so they remain set even when
        // sending is cancelled.
        OverrideDefaultEMailTexts = overrideDefaultEMailTexts;
        EMailSubject = eMailSubject;
        EMailText = eMailText;

        bool isConfirmed = true;
        if (Control.DocumentEditor != null)
        {
            if (!await Control.DocumentEditor.CommitChangesAsync(false))
                isConfirmed = false;
        }

        var beforeSend = new EventBeforeSendDocumentAsEMail(Control);
        // A plugin cancels by setting Cancel on the event object.
        await PluginManager.RaiseEventAsync(this, beforeSend, "");
        if (beforeSend.Cancel)
            isConfirmed = false;

        if (!isConfirmed)
            return;

        ToEMail = toEMail;

        var dPMI = Control.CommandContext as DesktopMenu;
        if (dPMI?.SelectedItem != null)
        {
            await DesktopPrintManager.PrintDocumentStdAsync(this, PrintType.EMail, fromMouse, dPMI.CommandParameter);
        }
        else
        {
            await DesktopPrintManager.PrintDocumentStdAsync(this, PrintType.EMail, fromMouse, Control.PrintOptions);
        }
    }

    public async Task PrintDocumentAsTIFFandMailAsync(string? toEMail, bool fromMouse)
    {
        bool isConfirmed = true;
        if (Control.DocumentEditor != null)
        {
            if (!await Control.DocumentEditor.CommitChangesAsync(false))
                isConfirmed = false;
        }

        if (!isConfirmed)
            return;

        ToEMail = toEMail;
        // Clearing the flag means the defaults apply, while any earlier subject and text stay
        // stored.
        OverrideDefaultEMailTexts = false;

        var dPMI = Control.CommandContext as DesktopMenu;
        if (dPMI?.SelectedItem != null)
        {
            await DesktopPrintManager.PrintDocumentStdAsync(this, PrintType.EMailTIFF, fromMouse, ((DesktopMenu)Control.CommandContext).CommandParameter);
        }
        else
        {
            await DesktopPrintManager.PrintDocumentStdAsync(this, PrintType.EMailTIFF, fromMouse, Control.PrintOptions);
        }
    }
}
