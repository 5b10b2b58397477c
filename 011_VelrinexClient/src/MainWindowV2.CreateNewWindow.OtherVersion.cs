/*
 * Partial MainWindowV2 code that opens new workspace tabs and keeps tab captions, the status bar
 * clock and the client name in step with the desktop. CreateNewTabAndDesktop looks at the window's
 * DataContext and the parent desktop's detail view to choose between a subtable, a workspace for
 * the owner's current row and an empty workspace. Each of these is opened through
 * VelrinexDesktop.StartApplication, and the new desktop is then read from the selected tab's Tag.
 * A TabHeaderViewModel captioned from the dashboard or from GetDetailFieldText is then attached.
 * OnDesktopChanged and AddTabHeader rewrite captions later, and DataContext writes on tab panels
 * are taken under SyncLock.
 */
namespace Velrinex.Client;

using Microsoft.Win32;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

/// <summary>
/// Interaction logic for MainWindowV2.xaml
/// </summary>
public partial class MainWindowV2: Window, IMainWindowV2, INotifyPropertyChanged
{
    /// <summary>
    /// Builds a tab caption of the form "&lt;localized view name&gt; - &lt;field value&gt;" from
    /// the first known field the detail view has, or returns an empty string when no view or
    /// matching field is found.
    /// </summary>
    private string GetDetailFieldText(VelrinexDetailViewEx? currentMdv = null)
    {
        string
            Result;
        VelrinexDetailViewEx? MDV;
        
        Result = string.Empty;
        // The parent desktop's MDV takes precedence, and currentMdv is only used when there is no
        // parent desktop or it has no MDV.
        if (WindowHelper.GetParentDesktopWindow(this) is VelrinexDesktop Desktop)
            MDV = Desktop.MDV;
        else
            MDV = null;

        if (MDV is null)
            MDV = currentMdv;
        
        // Without a parent desktop MDV or a currentMdv there are no fields, so the caption stays
        // empty.
        if (MDV is null)
            return Result;
        // Fields are checked in a fixed order and only the first one present is used. For example,
        // a view with both the customer-name and notes fields yields the customer name.
        if      (MDV!.ViewControl.Fields.ContainsKey(Constants.sessionColumn)) Result = MDV.ViewControl.Fields[Constants.sessionColumn].Value;
        else if (MDV.ViewControl.Fields.ContainsKey(Constants.cCustomerName )) Result = MDV.ViewControl.Fields[Constants.cCustomerName ].Value;
        else if (MDV.ViewControl.Fields.ContainsKey(Constants.cContractName )) Result = MDV.ViewControl.Fields[Constants.cContractName ].Value;
        else if (MDV.ViewControl.Fields.ContainsKey(Constants.cSupplierName )) Result = MDV.ViewControl.Fields[Constants.cSupplierName ].Value;
        else if (MDV.ViewControl.Fields.ContainsKey(Constants.cEmployeeName )) Result = MDV.ViewControl.Fields[Constants.cEmployeeName ].Value;
        else if (MDV.ViewControl.Fields.ContainsKey(Constants.cNotes        )) Result = MDV.ViewControl.Fields[Constants.cNotes        ].Value;
                                                                                                                                                             
        // A matched field whose value is empty still counts as no caption, so the view name is
        // added only when there is text to follow it.
        if (Result != string.Empty)
            Result = Localizer.GetText(MDV.ViewControl.Name) + " - " + Result;
        
        return Result;
    }

    /// <summary>
    /// Sets the selected tab's caption to match what the changed desktop now shows.
    /// </summary>
    private void OnDesktopChanged(object sender, EventArgs e)
    {
        VelrinexDesktop?
            Desktop;
        DocumentPanel
            ActivePanel;

        Desktop = sender as VelrinexDesktop;
        if (Desktop is not null)
        {
            // ActivePanel and dockControl.SelectedTab refer to the same panel here, so the
            // branches below write to one caption either way.
            ActivePanel = dockControl.SelectedTab;

            // Dashboard and menu captions are always applied. The detail and active view captions
            // below are only applied when the tab header model has no text yet, so a caption
            // already held by a TabHeaderViewModel is kept.
            if (Desktop.Content is VelrinexDashboard || Desktop.IsDashboard)
                dockControl.SelectedTab.Caption = Captions.Dashboard;
            else if (Desktop.Content is DesktopMenu)
                ActivePanel.Caption = Captions.Menu;
            else if (Desktop.DetailView is not null
                     && (dockControl.SelectedTab.DataContext is null
                         || (dockControl.SelectedTab.DataContext as TabHeaderViewModel)!.Text is null))
                ActivePanel.Caption = GetTabCaption(Desktop.DetailView);
            else if (Desktop.ActiveView is not null
                     && (dockControl.SelectedTab.DataContext is null
                         || (dockControl.SelectedTab.DataContext as TabHeaderViewModel)!.Text is null))
                dockControl.SelectedTab.Caption = Desktop.ActiveView.Caption ?? Localizer.GetCaption(Desktop.ActiveView.ViewControl.Name);
        }

        // Layout is refreshed whether or not the sender was a VelrinexDesktop.
        UpdateLayout();
    }

    /// <summary>
    /// Brings the desktop window that hosts this window to the front, and does nothing when there
    /// is none.
    /// </summary>
    private void ActivateDesktop()
    {
        if (WindowHelper.GetParentDesktopWindow(this) is not null)
            WindowHelper.GetParentDesktopWindow(this).Activate();
    }

    /// <summary>
    /// Updates the status bar clock from a worker task by queuing the text change on the UI
    /// dispatcher.
    /// </summary>
    private async void dispatcherTimer_Tick(object sender, EventArgs e)
    {
        void Body(object? o)
        {
            // The status bar can only be touched on the UI thread, so the update is queued at
            // Background priority rather than run on the task's thread.
            Application.Current.Dispatcher.InvokeAsync(new Action(SetStatusMessage),
                                                       DispatcherPriority.Background);
        }

        void SetStatusMessage()
        {
            // FindName returns null when the status bar isn't in the name scope, and then the tick
            // changes nothing.
            if (this.FindName("ucMainWindowStatusBar") is UcMainWindowStatusBar ucMainWindowStatusBar)
                 ucMainWindowStatusBar.tblStatusMessage.Text = "Zeit: " + DateTime.Now.ToLongTimeString();
        }
        
        // The awaited task ends once the update is queued, not when the text has been set.
        await Task.Factory.StartNew(Body, null);
    }
    
    /// <summary>
    /// Returns the client name, fetching it from the server only when force is set or no one is
    /// logged on and no connection exists yet, and otherwise reading the cached
    /// LogonInfo.ClientData.
    /// </summary>
    public async Task<string> GetClientName(bool force = false)
    {
        IProgressWindow?
            pw = null;
        MemoryStream
            ms;
        ClientData
            data;
        string
            s;
        ServerConnector
            sc = new();

        try
        { 
            // The progress window is shown only on this path, so pw stays null when the cached
            // name is returned directly.
            if (force || !LogonInfo.IsLogged)
            {
                pw = WindowHelper.OpenProgressWindow(this, WindowData.cDotNetVersion, WindowData.cLogin); 
                
                if (LogonInfo.Connection is null)
                {
                    // LogonAsync is awaited, so SendData runs after the logon has completed.
                    await sc.LogonAsync(LogonInfo.UserName, 
                                      LogonInfo.Password, 
                                      LogonInfo.DemoDatabase, 
                                      LogonInfo.NoWhereToConnect, 
                                      LogonInfo.DBTimeout);
                  
                    // Asks the server for client info for the current user, and ReceiveData turns
                    // the returned stream into a ClientData.
                    ms = TransitionManager.SendData(Constants.cServerTransitionClientInfo,
                                                    LogonInfo.UserName,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    sc);
                    
                    data  = TransitionManager.ReceiveData<ClientData>(ms, sc);
                    s = data.ClientName;                   
                }
                else
                    s = LogonInfo.ClientData.ClientName;
            }
            else
                s = LogonInfo.ClientData.ClientName;
        }
        finally
        {
            // Logoff, Dispose and closing the progress window run on every path, including the
            // cached ones and any exception from the server calls.
            sc.Logoff();
            sc.Dispose();
            WindowHelper.CloseProgressWindow(pw);
        }
        return s;
    }
    
    /// <summary>
    /// Returns the calendar week under the current culture's calendar. Weeks start on Monday, and
    /// week 1 is the first week with at least four days in the new year, so days before it count
    /// toward the previous year's last week.
    /// </summary>
    public int GetKW(DateTime datum) => DateTimeFormatInfo.CurrentInfo.Calendar
                                                                   .GetWeekOfYear(datum, 
                                                                                  CalendarWeekRule.FirstFourDayWeek, 
                                                                                  DayOfWeek.Monday);
        
    #region Fenster-Erstellung

    /// <summary>
    /// Erstellt ein neues Fenster.
    /// </summary>
    /// <param name="bShowMenu">Gibt an, ob das Menü angezeigt werden soll.</param>
    /// <returns>Das (leere) neue Fenster.</returns>
    public async Task<DocumentPanel> CreateNewWindow(bool bShowMenu, EditOptions? editOptions)
    {
        VelrinexDesktop 
            newDesktop;
        
        // Returns only the new desktop's DocumentPanel, which is the tab hosting it.
        newDesktop = await CreateNewTabAndDesktop(bShowMenu, editOptions);

        return newDesktop.DocumentPanel;
    }

    /// <summary>
    /// Erstellt ein neues Fenster.
    /// </summary>
    /// <param name="bShowMenu">Gibt an, ob das Menü angezeigt werden soll.</param>
    /// <returns>Das (leere) neue Fenster.</returns>
    public async Task<VelrinexDesktop> CreateNewTabAndDesktop(bool bShowMenu = false, EditOptions? editOptions = null)
    {
        VelrinexDesktop
            newDesktop;
        VelrinexDetailViewEx
            parentdetailView;
        DataRowView
            row;
        JDict
            jd;
        DataTable
            ownerTable;
        MemoryStream
            ms;
        string
            formDef;
        Dictionary<string, string>
            parameters;
        TabViewModel?
            tabMDI = null;
        
        // Captured before any tab is opened, and later its DesktopForm's MDV serves as the
        // fallback source for the new tab's caption.
        tabMDI = this.DataContext as TabViewModel;

        // This instance is replaced on every path below by the desktop that StartApplication put
        // on the selected tab.
        newDesktop = new VelrinexDesktop();

        // Exact type comparison, so a DataContext derived from TabViewModel takes the plain
        // workspace path.
        if (this.DataContext?.GetType() == typeof(TabViewModel))
        {
            if (WindowHelper.GetParentDesktopWindow(this) is VelrinexDesktop Desktop)
            {
                parentdetailView = Desktop.MDV;
                
                if (editOptions is not null)
                {
                    // The owner is found by going from the detail view's Tag, a Window, to its
                    // Owner desktop. A missing current row on that owner's view aborts with
                    // ArgumentNullException before anything is opened.
                    if (((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.ViewControl.CurrentRow is null)
                        throw new ArgumentNullException("Currentrow zu null");

                    row       = ((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.ViewControl.CurrentRow;
                    // The owner row's form column supplies the form definition used to build the
                    // subtable key.
                    formDef   = row[Constants.cForm].ToString()!;
                    parameters = new Dictionary<string, string>();
                    parameters.Add(Constants.cParamsPrimaryKeyName, Constants.cParamsPrimaryKeyValue);
                    // The node id in the returned dictionary is a 1-based column position. If it
                    // holds 3, row[2] supplies the owner key value placed into the key below.
                    jd = MDVToolkit.GetOwnerJDict(editOptions.OwnerTableName, out ownerTable!);    

                    ms = new MemoryStream();
                    // Serialises an empty string into ms, so the form argument carries an empty
                    // payload after the colon.
                    new BinaryWriter(ms, Encoding.UTF8).Write("");
                    // The key joins form definition, owner table, subtable, primary-key
                    // placeholder and owner key value as "form-owner#sub#pk#value", then
                    // Base64-encodes the whole string and stores it on editOptions, which goes to
                    // StartApplication.
                    editOptions.SubTableFormDefAndOwnerPK = $"{formDef}-{editOptions.OwnerTableName}#{editOptions.SubTableName}#{Constants.cParamsPrimaryKeyValue}#{row[(int)(long)jd[Constants.cNodeId] - 1 ].ToString()}".Base64Encode();

                    // Opens the subtable workspace captioned "Subtable" with the subtable's own
                    // form definition and table, passing the parent detail view and the
                    // primary-key parameter.
                    VelrinexDesktop.StartApplication("DesktopCommand.cmdShowWorkspace",
                        $"{Constants.cCtrlForm}={editOptions.SubTableUseFormDef}:{ms.ToArray().ToBase64String()};{Constants.cTableName}={editOptions.SubTableName}",
                        false,
                        true,
                        "Subtable",
                        true,
                        false,
                        parameters,
                        parentdetailView,
                        null,
                        true,
                        editOptions
                    );

                    // Relies on StartApplication having made the new tab the selected one by the
                    // time it returns, because its Tag is read as the new desktop.
                    newDesktop = (VelrinexDesktop)dockControl.SelectedTab.Tag!;
                }
                else
                {
                    // Without editOptions but with a detail view, the workspace reopens the
                    // owner's form and table for its current row.
                    if (Desktop.MDV != null)
                    {
                        parentdetailView = Desktop.MDV;

                        if (((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.ViewControl.CurrentRow is null)
                            throw new ArgumentNullException("Currentrow zu null");

                        row       = ((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.ViewControl.CurrentRow;
                        formDef   = Convert.ToString(row[Constants.cForm])!;
                        parameters = new Dictionary<string, string>();
                        parameters.Add(Constants.cParamsPrimaryKeyName, Constants.cParamsPrimaryKeyValue);
                        // Here the owner table name comes from the owner desktop's own DataTable,
                        // not from editOptions.
                        jd = MDVToolkit.GetOwnerJDict(((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.DataTable.TableName, out ownerTable!);    

                        ms = new MemoryStream();
                        new BinaryWriter(ms, Encoding.UTF8).Write("");
                        
                        VelrinexDesktop.StartApplication("DesktopCommand.cmdShowWorkspace",
                            $"{Constants.cCtrlForm}={formDef}:{ms.ToArray().ToBase64String()};{Constants.cTableName}={((VelrinexDesktop)((Window)parentdetailView.Tag!).Owner).MDV.DataTable.TableName}",
                            false,
                            true,
                            "Workspace",
                            true,
                            false,
                            parameters,
                            parentdetailView,
                            null,
                            true,
                            editOptions
                        );

                        newDesktop = (VelrinexDesktop)dockControl.SelectedTab.Tag!;
                    }
                    else
                    {
                        // A desktop without a detail view gets an empty workspace with the
                        // standard caption, and bShowMenu decides whether the menu is shown.
                        VelrinexDesktop.StartApplication("DesktopCommand.cmdShowWorkspace", string.Empty, false, bShowMenu, Constants.cWorkSpaceApplicationCaption, true, false, null, null, null, true, editOptions);

                        newDesktop = (VelrinexDesktop)dockControl.SelectedTab.Tag!;
                    }
                }
            }
            else
            {
                VelrinexDesktop.StartApplication("DesktopCommand.cmdShowWorkspace", string.Empty, false, bShowMenu, Constants.cWorkSpaceApplicationCaption, true, false, null, null, null, true, editOptions);
                
                newDesktop = (VelrinexDesktop)dockControl.SelectedTab.Tag!;
            }
        }
        else
        {
            VelrinexDesktop.StartApplication("DesktopCommand.cmdShowWorkspace", string.Empty, false, bShowMenu, Constants.cWorkSpaceApplicationCaption, true, false, null, null, null, true, editOptions);
            
            newDesktop = (VelrinexDesktop)dockControl.SelectedTab.Tag!;
        }

        lock (SyncLock)
        {
            // Dashboards keep their own caption, and other tabs get the text from
            // GetDetailFieldText, which may be empty when no known field is found.
            if (newDesktop.DocumentPanel.Content is VelrinexDashboard Content)
                newDesktop.DocumentPanel.DataContext = new TabHeaderViewModel(Content.Caption, newDesktop.DocumentPanel);
            else
                newDesktop.DocumentPanel.DataContext = new TabHeaderViewModel(GetDetailFieldText(tabMDI?.DesktopForm?.MDV), newDesktop.DocumentPanel);
        }
        
        return newDesktop;
    }

    /// <summary>
    /// Setzt den Tabkopf eines Fensters.
    /// </summary>
    private static void AddTabHeader(object sender, object caption)
    {
        TabHeaderViewModel?
            Header;

        lock (SyncLock)
        {
            // The new model keeps the previous header's TabPanel, so only the caption changes.
            // Caption must be a string or null, and sender must be a FrameworkElement.
            Header = ((FrameworkElement)sender).DataContext as TabHeaderViewModel;

            if (Header is null)
                ((FrameworkElement)sender).DataContext = new TabHeaderViewModel { TabCaption = (string)caption };
            else
                ((FrameworkElement)sender).DataContext = new TabHeaderViewModel { TabCaption = (string)caption, TabPanel = Header.TabPanel };
        }
    }

    private void InitializeStartButton()
    {
        Image?
            LogImage;
        VelrinexButtonBar?
            ButtonBar;
        
        // Template parts are looked up by name, and when the template isn't applied or lacks a
        // part, FindName returns null and that step is skipped.
        LogImage = this.Template.FindName("DisabledImage", this) as Image;
        if (LogImage is not null)
            LogImage.Visibility = Visibility.Hidden;

        ButtonBar = this.Template.FindName("DesktopButtonBar", this) as VelrinexButtonBar;
        if (ButtonBar is not null)
        {
            // Removes OnStartApp from the bar's StartApp event before refreshing, so StartApp
            // raised by this bar no longer reaches this window's handler.
            ButtonBar.StartApp -= OnStartApp;
            ButtonBar.Refresh();
        }
    }

    #endregion
}
