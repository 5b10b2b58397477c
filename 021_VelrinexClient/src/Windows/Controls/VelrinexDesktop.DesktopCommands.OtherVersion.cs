/*
 * Desktop command handlers of the VelrinexDesktop control, which mostly delegate to static helpers
 * such as DataManagerFactory, DocumentManagementFactory and DocumentManagementBasics. They pass
 * the control itself, or its CurrentContext object name and Guid, as the target record.
 * Extension-model loading and saving build a fresh ExtensionFramework on every call, so no
 * framework state survives between calls. The web-search commands first run a SQL query against
 * the current record's database to build a search term, then hand that term to the shell or
 * browser. ReloadAsync is the most involved path: it matches the "BD" design element to an
 * analyzed query and opens a detail tab.
 */
#pragma warning disable CA1416, CA2219

namespace Velrinex.Client.Windows.Controls;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Basics;
using DataLayer;
using Desktop;

using Common.Utils;


using DevExpress.Xpf.Grid;


using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;


public partial
    class VelrinexDesktop
    : UserControl
    , IWpfParent
    , IParent
    , IDisposable
    , ISpinningWheelContainer
{
    /// <summary>
    /// Passes the prototype list from Program.DatabaseDesign, plus the optional objectName and
    /// force flag, unchanged to LoadModuleModels; with the defaults, null and false reach that
    /// call.
    /// </summary>
    public async Task LoadExtensionModels(string? objectName = null, bool force = false)
    {
        var ek = new ExtensionFramework(this);
        var prototypes = Program.DatabaseDesign.GetExtensionPrototypes();

        await ek.LoadModuleModels(this.CurrentContext, prototypes, objectName, force);
    }

    public async Task SaveDesign(bool saveButtons)
    {
        var ek = new ExtensionFramework(this);

        await ek.SaveModuleModels();
    }

    public async Task SaveDesign()
    {
        var ek = new ExtensionFramework(this);

        await ek.SaveModuleModels();
    }

    /// <summary>
    /// The default empty contactGuid is forwarded as is; CopyRecord below never supplies one, so it
    /// always copies the current context record without a contact.
    /// </summary>
    private async Task CopyRecordInternal(string objectName, string copyGuid, string contactGuid = "")
    {
        await DataManagerFactory.CopyRecord(this, objectName, copyGuid, contactGuid);
    }

    public async Task CopyRecord()
    {
        await CopyRecordInternal(this.CurrentContext.ObjectName, this.CurrentContext.Guid);
    }

    public async Task RelateTo()
    {
        await DataManagerFactory.RelateToRecord(this);
    }

    /// <summary>
    /// Returns the objectName it was given, not anything produced by the opened window, so the
    /// empty default yields an empty string.
    /// </summary>
    public async Task<string> OpenDocument(string objectName = "",
                                           string guid = "")
    {
        await DocumentManagementBasics.OpenWindow(this, objectName, guid);

        return objectName;
    }

    public async Task<string> OpenDocument(
        bool openReadonly,
        string objectName = "",
        string guid = "")
    {
        await DocumentManagementBasics.OpenWindow(this, objectName, guid);

        return objectName;
    }

    public async Task SaveAsDocument()
    {
        await DocumentManagementFactory.SaveFile(this.CurrentContext.ObjectName, this.CurrentContext.Guid);
    }

    /// <summary>
    /// Unlike the other overloads, this one returns the value produced by
    /// DocumentManagementFactory.OpenDocument, which is stored as fileUrl.
    /// </summary>
    public async Task<string> OpenDocument(DocumentManagement.OpenDocumentDownloadType downloadType, bool forceExternalProcess = false, string objName = "", string guid = "")
    {
        var fileUrl = await DocumentManagementFactory.OpenDocument(this, downloadType, forceExternalProcess, objName, guid);

        return fileUrl;
    }

    public async Task OpenWebsite()
    {
        // The WEBSITE column is read from the current data source and passed straight to the
        // dialog, whose ShowDialog call is awaited.
        var website = this.DataSource.Database.GetString("WEBSITE");

        await OpenWebsiteDialog.InheritWithoutInitializeComponent(this, website).ShowDialog();
    }

    public async Task GoogleSearch()
    {
        // Joins salutation, first name, last name and first organisation name with spaces into one
        // column, which is read back below through the alias saluted.
        var q = @"select CONCAT([Salutation], ' ', [FirstName], ' ', [LastName], ' ', [OrganisationName1]) as saluted from vgAddressContact where guid={trim(#Guid)}";

        var d = await new QueryDefinition(q).ExecuteScriptAsDataSource(this.DataSource.Database);
        
        var suchbegriff = d.Database.GetString("saluted");

        // The term is wrapped in double quotes after a leading space, so the search treats the
        // whole name as one phrase.
        Shellhelper.Search($" \"{suchbegriff}\"");
    }

    public async Task GoogleNews()
    {
        var q = @"select CONCAT([Salutation], ' ', [FirstName], ' ', [LastName], ' ', [OrganisationName1]) as saluted from vgAddressContact where guid={trim(#Guid)}";

        var d = await new QueryDefinition(q).ExecuteScriptAsDataSource(this.DataSource.Database);
        
        var suchbegriff = d.Database.GetString("saluted");

        // %22 is the URL-encoded double quote, so the news search also uses the whole name as a
        // phrase.
        Browser.OpenUrl($"https://www.bing.com/news/search?q=%22{suchbegriff}%22&FORM=HDRSC6");
    }

    public async Task GoogleMaps()
    {
        // Here the term is a leading space, the street, a carriage return from NChar(13) and the
        // city, and it is appended to the maps search path.
        var q = @"select CONCAT( ' ', [Street], NChar(13), [City]) as saluted from vgAddressContact where guid={trim(#Guid)}";

        var d = await new QueryDefinition(q).ExecuteScriptAsDataSource(this.DataSource.Database);
        
        var suchbegriff = d.Database.GetString("saluted");

        Shellhelper.Search($"https://www.google.com/maps/search/{suchbegriff}");
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "<Ausstehend>")]
    private async Task<string> OpenDocumentInternal(string objectName, string guid)
    {
        await this.OpenDocument(objectName, guid);

        return objectName;
    }

    public async Task ShowSubTables()
    {
        await DataManagerFactory.ShowSubTables(this);
    }

    public async Task SwitchClient(string clientGuid, Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector)
    {
        // Only the client code is changed before the query is refreshed; the awaited refresh then
        // reloads data under the new client code.
        this.DataSource.Client.ClientCode = clientGuid;

        await this.RefreshAndRecalculateQueryAsync();
    }

    private async void Subtables_DoMethod(object sender, Velrinex.Forms.PopupMenuDoMethodEventArgs e)
    {
        // The popup row must carry targetObjectName and targetGuid columns; they identify the
        // record that is then opened through the same OpenDocument path used elsewhere.
        var targetObjName = e.SqlResultsRow["targetObjectName"].ToString();
        var targetGuid = e.SqlResultsRow["targetGuid"].ToString();

        await this.OpenDocument(targetObjName, targetGuid);
    }

    public async Task ShowActions()
    {
        await DataManagerFactory.ShowActions(this);
    }

    private async Task ReloadAsync()
    {
        // Looks up the design element keyed "BD"; its DataObject1 and DataParameter1 select which
        // analyzed query the detail page uses.
        var baseDesc = this.CurrentDesignAnalyzer.GetElementType<IBaseObject>("BD");

        // Only the first row of the query result matters, and its first value becomes the caption
        // text; an empty result leaves descriptions null, which the null-conditional calls below
        // turn into a null caption.
        var descriptions = (await this.Query.ExecuteScriptAsDataSource(this.DataSource.Database))
                          .ToDataDictionary()
                          .FirstOrDefault();

        var db = this.CurrentContext.Root.DataSource.Database;

        // A query matches when its data object equals DataObject1 and either its parameter equals
        // DataParameter1 or DataParameter1 is empty, so an empty parameter accepts the first query
        // for that object.
        var cResult = await this.CurrentContext.AnalyzeQuery()
                                .FirstOrDefaultAsync(
                                                     a =>
                                                             a.DataObjectName == baseDesc.DataObject1
                                                             && (a.DataParameter == baseDesc.DataParameter1 || baseDesc.DataParameter1.IsNullOrEmpty())
                                                    );

        // Without a matching query, no page is built and nothing is shown.
        if (cResult == null)
        {
            return;
        }

        var r = new DetailPageStruct(this.CurrentContext, cResult, descriptions?.Values?.FirstOrDefault()?.ToSafeString(), this.DataSource.Database, this.Query);

        r.SetCaption(db.Description, descriptions?.Values?.FirstOrDefault()?.ToSafeString());
        r.Description = cResult.Description;

        // The icon source falls back in order: the ICON column of the root database, then the data
        // object's icon, then the Image value of the ContextSwitch operation configuration for
        // this object.
        var image = db.GetString("ICON");

        if (image == null)
        {
            image = r.DataObject.Icon;
        }

        if (image == null)
        {
            var opConf = OperationConfigurationLoader.Instance.Include(ObjectOperation.ContextSwitch, this.CurrentContext.ObjectName);

            image = opConf.OperationParameters?.GetOperationValue(ObjectOperation.ContextSwitch, OpConfKey.Image);
        }

        // Icon stays null if all three sources are null; otherwise the string is loaded at size
        // 30.
        r.Icon = image?.LoadIconFromString(30);

        await this.Root.ShowInTabControl(r);
    }

    public void ClearReportData()
    {
        // Clears both the status text and the data together, so no stale status remains beside
        // null data.
        this.ReportStatus = string.Empty;
        this.ReportData   = null;
    }

    /// <summary>
    ///     Fill dashboard controller, aber auch aktualisieren
    /// </summary>
    internal async Task LoadDashboardVariables(List<string> predefinedDashboardVariableList,
                                               List<Tuple<string, string>>? dashboardVariablesWithValues,
                                               List<Tuple<string, string>>? selectedDashboardVariablesWithValues)
    {
        // Both value lists may be null and are passed through to LoadDashboardItems unchanged.
        await this.LoadDashboardItems(predefinedDashboardVariableList, dashboardVariablesWithValues, selectedDashboardVariablesWithValues);
    }

    public void ExportExcel()
    {
        // The grid methods below do nothing when the active control is not a VelrinexGrid.
        var grid = this.GetActiveControl<VelrinexGrid>();

        if (grid is null)
        {
            return;
        }

        grid.ExportAllToExcelDialog();
    }

    public void CopyToClipboard()
    {
        var grid = this.GetActiveControl<VelrinexGrid>();

        if (grid is null)
        {
            return;
        }
        
        grid.CopyToClipboard();
    }

    public void SelectAll()
    {
        var grid = this.GetActiveControl<VelrinexGrid>();

        if (grid is null)
        {
            return;
        }
        
        grid.SelectAll();
    }

    public async Task CreateObjectLink(string toDatabaseObjectName)
    {
        // With ConfigureAwait(false), code added after this await would not necessarily resume on
        // the UI thread, so it should not touch controls.
        await DataManagerFactory.CreateObjectLink(this, toDatabaseObjectName).ConfigureAwait(false);
    }
}
