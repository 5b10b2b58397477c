/*
 * Prints, previews, exports and mails what a desktop shows. It reads the active object, the
 * selected records and the server connector from its parent desktop. The public print methods all
 * lead to PrintDirect, which fills in the object name and records when they are not given, then
 * hands off to Print. The design menu offers a general entry and, when opened by mouse, the stored
 * designs for the active object. Choosing an entry prints with that guid. The mail methods create
 * one shared EMail on first use, and the content methods repeat or archive the last print job.
 */
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Basics.Mail;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager
{
    /// <summary>
    /// The owning desktop supplies every active-object, selection and connector lookup, so it is
    /// fixed at construction.
    /// </summary>
    private readonly VelrinexDesktop _parent;

    /// <summary>
    /// The print manager of a desktop: prints, previews and mails what the desktop shows.
    /// </summary>
    public DesktopPrintManager(VelrinexDesktop parent)
    {
        _parent = parent;
    }

    /// <summary>
    /// The setter only stores the value, and the mail methods create an EMail only while this is
    /// null, so a value set beforehand is the one they send with.
    /// </summary>
    public Windows.Basics.Mail.EMail EMail 
    {
        get => currentMail;
        set
        {
            currentMail = value;
        }
    }

    private VelrinexEMail emailView;
    public VelrinexBI ActiveBI => _parent.ActiveBI;

    public VelrinexGrid ActiveGrid => _parent.ActiveGrid;
    /// <summary>
    /// Both viewer properties use `as`, so each is null whenever the desktop's main content is some
    /// other control.
    /// </summary>
    public VelrinexXPSViewer ActiveXPSViewer => _parent.MainContent as VelrinexXPSViewer;
    public VelrinexLLViewer ActiveLLViewer => _parent.MainContent as VelrinexLLViewer;
    private string lastGuid;

    /// <summary>
    /// Read from the parent on every access, so it follows whatever connector the desktop holds at
    /// that moment.
    /// </summary>
    private Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector => _parent.Connector;

    private bool isPrintPending;

    /// <summary>
    /// The document of the pending print job, mailed in place of the record's own export.
    /// </summary>
    private string pendingXpsPath;

    private string _menuDesignGuid;

    string lastObjectName;
    private Windows.Basics.Mail.EMail currentMail;

    public static async Task<ServerConnector.ObjectDesignSetting> GetPrintDesign(string guid, bool refresh, Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string fileName = "")
    {
        // GetPrintSetting takes refresh last, after connector and fileName, so the arguments are
        // reordered here.
        return await GetPrintSetting(guid, connector, fileName, refresh);
    }
    public static async Task<ServerConnector.ObjectDesignSetting> GetPrintDesignAsync(string guid, bool refresh, Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string fileName = "")
    {
        return await GetPrintSetting(guid, connector, fileName, refresh);
    }

    /// <summary>
    /// Prints, previews, exports or mails (by the print type) records with the stored design guid: the
    /// given records of objectName, else the records selected on the desktop in its active object; a
    /// given data table names the object.
    /// </summary>
    private Task PrintDirect(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable table, string guid, PrintType printType, bool bLabel, string objectName = null, List<Velrinex.Client.Common.Utils.Types.UniqueFieldValues> listUniqueFieldValues = null, bool showPrintDialog = true)
    {
        // A given objectName wins over the table's, and the table's wins over the desktop's. For
        // example, with table null and objectName null, the desktop's active object name is used.
        objectName ??= table?.ObjectName ?? _parent.GetActiveObjectName();
        // `??=` replaces only null, so an empty list from the caller is passed on unchanged rather
        // than replaced by the desktop selection.
        listUniqueFieldValues ??= _parent.GetSelectedUniqueFieldValues();
        // Print goes on by itself (async void) and reports its own failures.
        Print(objectName, guid, listUniqueFieldValues, showPrintDialog, false, bLabel, printType);
        return Task.CompletedTask;
    }

    public async Task Print()
    {
        // The pending flag is passed in the label position. With no table, object or records
        // given, PrintDirect takes all three from the desktop.
        await PrintDirect( null, "", PrintType.Print, isPrintPending );
    }
    public async Task Preview()
    {
        await PrintDirect(null, "", PrintType.Preview, isPrintPending);
    }

    internal string GetPrintStatusMessage()
    {
        // A grid that is being dragged takes precedence and supplies its own object name instead
        // of the desktop's active object name.
        if( ActiveGrid is not null && ActiveGrid.isDragging )
        {
            return "Velrinex_Entity: '" + ActiveGrid.ObjectName;
        }
        else if( ActiveBI is not null )
        {
            // An active BI without a grid is treated as an invalid state and throws, so callers
            // must be ready to catch.
            if( ActiveGrid is null )
            {
                throw new Exception("Environment failure!");
            }
            return "Velrinex_Entity: '" + _parent.GetActiveObjectName();
        }

        return "Velrinex_Entity: ''";
    }


    internal string GetSavedDesignStatusMessage()
    {
        // The same rule as the print status applies: no BI gives the bare prefix, and a BI without
        // a grid throws.
        if( ActiveBI is null )
        {
            return "Reporthistory_";
        }
        if( ActiveGrid is null )
        {
            throw new Exception("Environment failure!");
        }
        return "Reporthistory_" + _parent.GetActiveObjectName();
        
    }

    public async Task ShowPrintDesignMenuAsync(PrintType printType, bool fromMouse, System.Windows.UIElement placementTarget )
    {
        // A fresh menu is built on every call, and each item's command captures this call's
        // printType.
        DevExpress.Xpf.Bars.PopupMenu o_menuDesign = new();

        o_menuDesign.ItemLinks.Add(new DevExpress.Xpf.Bars.BarButtonItem
        {
            Content = Program.Localized("GENERAL"),
            Glyph = (System.Windows.Media.ImageSource)null,
            Tag = (string)null,
            RotateContentOnVerticalPlacement = true,
            RotateContentOnRightPlacement = true,
            Command = new DevExpress.Mvvm.DelegateCommand(() => {
                // The general entry records "GENERAL" as both the last object name and the menu
                // design guid, and prints with it as the design guid.
                lastObjectName = _menuDesignGuid = "GENERAL";
                PrintDirect(null, "GENERAL", printType, isPrintPending);
            })
        }
        );

        // Stored designs are fetched only when the menu was opened by mouse; otherwise the menu
        // holds just the general entry.
        if (fromMouse)
        {
            // Designs are looked up under the database base name of the active object, not under
            // the object name itself.
            foreach (Velrinex.Client.Common.DataLayer.IDataRow odr in await Globals.Enumerations.GetHistoryObjectDesigns(Connector, Connector.GetDatabaseObjectBaseName(_parent.GetActiveObjectName())))
            {

                DevExpress.Xpf.Bars.BarButtonItem design = new()
                {
                    Content = odr["name"].ToString(),
                    Glyph = (System.Windows.Media.ImageSource)null,
                    Tag = (string)null,
                    RotateContentOnVerticalPlacement = true,
                    RotateContentOnRightPlacement = true,
                    Command = new DevExpress.Mvvm.DelegateCommand(() => {
                        // Each lambda captures its own row, so every item prints with its own
                        // design's guid. The shared _menuDesignGuid changes only when an item is
                        // clicked.
                        _menuDesignGuid = odr["guid"].ToString();
                        PrintDirect(null, _menuDesignGuid, printType, isPrintPending);
                    }),
                    Hint = (Globals.Conversion.IsNotNull(odr["description"]) ? odr["description"] : "")
                };
                
                o_menuDesign.ItemLinks.Add(design);

            }
        }

        // The menu opens 24 units below the top-left corner of the placement target.
        o_menuDesign.ShowContextMenu(placementTarget, new System.Windows.Point(0.0, 24.0));

    }

    private void DeleteSavedDesign(string guid)
    {
        bool save = true;

        // Any answer other than Yes, including No, Cancel or closing the box, leaves the design
        // untouched.
        if (Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(Program.Localized("DELETE_REPORT_QUESTION"), System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, null, true) != System.Windows.MessageBoxResult.Yes)
        {
            return;
        }

        try
        {
            Connector.DeleteDatabaseObjectDesign(guid);
        }
        catch (Exception ex)
        {
            this.LogError(ex, "Deleting the saved design failed");
            // The exception message is used as the localization key for the text shown.
            Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(Program.Localized(ex.Message), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, null, true);
            // Clearing the flag on failure means the user sees the error text followed by the
            // message that follows.
            save = false;
        }

        if (!save)
        {
            Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(Program.Localized("CANT_DELETE_DESIGN"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, null, true);
        }
    }


    public async Task ExportSavedDesignPDF(string guid)
    {
        // Exports the stored design as a PDF of the desktop's selected records, with the label
        // flag off.
        await PrintDirect(null, guid, PrintType.PDF, false);
    }

    public async Task PrintSavedDesignAsync(string guid, PrintType printType, bool bLabel, bool encryptFile, Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable table)
    {
        // The table's ObjectName names the object, while the records still come from the desktop
        // selection.
        await PrintDirect(table, guid, printType, bLabel);
    }

    public async Task PrintSavedDesignAsync(string guid, PrintType printType, bool bLabel)
    {
        await PrintDirect(null, guid, printType, bLabel);
    }

    public async Task PrintSavedDesignAsync(string guid, PrintType printType, bool bLabel, bool encryptFile )
    {
        await PrintDirect(null, guid, printType, bLabel);
    }

    public async Task PrintSavedDesignAsync(string guid, PrintType printType, bool bLabel, string objectName, List<Velrinex.Client.Common.Utils.Types.UniqueFieldValues> listUniqueFieldValues, bool showPrintDialog)
    {
        // The given object and records are used in place of the desktop's active object and
        // selection.
        await PrintDirect(null, guid, printType, bLabel, objectName, listUniqueFieldValues );
    }

    public async Task PrintSavedDesignAsync(string guid, PrintType printType, bool bLabel, bool encryptFile, string objectName, List<Velrinex.Client.Common.Utils.Types.UniqueFieldValues> listUniqueFieldValues, bool showPrintDialog)
    {
        await PrintDirect(null, guid, printType, bLabel, objectName,  listUniqueFieldValues, showPrintDialog );
    }

    public async Task SendMail(string objectName, List<string> guids, string subject, string body, string plainBody, List<Windows.Basics.Mail.MailAttachment> attachments)
    {
        // One mail per record: the mail is stored with the record it was sent for.
        foreach (string guid in guids)
        {
            // One EMail is created on first use and reused for every guid. Sends run one after
            // another, so an exception stops the remaining mails.
            await (EMail ??= new Windows.Basics.Mail.EMail()).SendMail(Connector, objectName, guid, subject, body, plainBody, true, attachments, true);
        }
    }

    public async Task<bool> SendMail(string objectName, List<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc, string subject, string body, string plainBody, List<Windows.Basics.Mail.MailAttachment> attachments)
    {
        if(emailView is null )
        {
            // The view is built only once, and building it also makes sure EMail exists before the
            // send below.
            emailView = new( EMail ??= new Windows.Basics.Mail.EMail() );
        }

        // Sent as a new mail: no source mail guid is given and the forwarded flag is false.
        return await EMail.SendMail(Connector, null, false, receipentsTo, receipentsCc, receipentsBcc, subject, body, plainBody, true, attachments, true, true);
    }

    public async Task<bool> SendMail(string objectName, object fromEMailGuid, bool isForwarded, List<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc, string subject, string body, string plainBody, List<Windows.Basics.Mail.MailAttachment> attachments)
    {
        if(emailView is null )
        {
            emailView = new( EMail ??= new Windows.Basics.Mail.EMail() );
        }

        // The source mail guid and forwarded flag are passed through unchanged with the recipient
        // lists.
        return await EMail.SendMail(Connector, fromEMailGuid, isForwarded, receipentsTo, receipentsCc, receipentsBcc, subject, body, plainBody, true, attachments, true, true);

    }

    /// <summary>
    /// The content a viewer shows from fileName (the output of the last print job) in printType:
    /// the last job is printed again that way. Without an earlier job nothing happens.
    /// </summary>
    public Task PrintContentAsync(string fileName, PrintType printType, bool showPrintDialog, bool encryptFile)
    {
        if (this.LastPrintJob == null)
            return Task.CompletedTask;

        // The stored job's object, design and records are reused with the caller's dialog and
        // encryption choices; the label flag is off.
        this.Print(this.LastPrintJob.ObjectName, this.LastPrintJob.Guid, this.LastPrintJob.UniqueFieldValues, showPrintDialog, encryptFile, false, printType);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Saves the content a viewer shows from fileName (the last print job) as a PDF beside it and
    /// files it as a record of the archive table archiveTableName for the object of dataTable.
    /// Without an earlier job, or when the export fails, nothing is filed.
    /// </summary>
    public async Task SaveContentAsPdfAsync(string fileName, string archiveTableName, Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable dataTable, bool encryptFile)
    {
        if (this.LastPrintJob == null)
            return;

        // Only the extension changes, so "out/report.xps" becomes "out/report.pdf" in the same
        // folder.
        string pdfFile = System.IO.Path.ChangeExtension(fileName, ".pdf");
        // The using block disposes the label before the exported file is read below.
        using (var label = new Velrinex.Client.Windows.Basics.Printing.VelrinexListLabel(this.Connector))
        {
            // When the export reports failure the method returns before anything is filed.
            if (!await label.ExportPDF(this.LastPrintJob.ObjectName, this.LastPrintJob.Guid, this.LastPrintJob.UniqueFieldValues, this.LastPrintJob.OrderBy, encryptFile, false, pdfFile, false))
                return;
        }

        var fields = new Velrinex.Database.cFields();
        // The record keeps the object name of dataTable, which need not be the last job's object.
        fields.Add("ObjectName").Value = dataTable.ObjectName;
        fields.Add("FileName").Value = System.IO.Path.GetFileName(pdfFile);
        // The whole file is read into memory and stored as Base64, which grows it by a third: 300
        // bytes become 400 characters.
        fields.Add("Content").Value = Convert.ToBase64String(System.IO.File.ReadAllBytes(pdfFile));
        // The insert is awaited, so a failure from the server reaches the caller.
        await this.Connector.InsertRecord(archiveTableName, fields);
    }
}
