/*
 * Loads setting rows through the server connector and restores the saved expand/collapse state for
 * each object shown in the detail view. The database-string methods query the connector and wrap
 * the first returned row's key and value in a SettingObjectModel, or return null when no table
 * comes back. AsyncExpandCollapseState reads the saved state for the current database code, object
 * name and GUID from local file storage and loads it into ExpandCollapseStateManager. It then
 * subscribes Current_OnChanged so later changes are written back, and starts initialization.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Text;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Lexer = ActiproSoftware.Text.Lexing.Lexer;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    /// <summary>
    /// Static, so every instance of the view shares these lexers and the parser.
    /// </summary>
    static Lexer csharpLexerEx = new CSharpLexer();
    static Lexer csharpLexerStatementEx = new CSharpLexer(LexicalStateType.Statement);
    static Lexer csharpLexerStatementContinuingEx = new CSharpLexer(LexicalStateType.StatementContinuing);
    private static Parser csharpParser = new CSharpParser();

    #region Database strings
    private async Task<SettingObjectModel?> GetSettingStringAsync(IServerConnector connector, string objectName, string guid)
    {
        SettingObjectModel? setting = null;
        // Requests only the id, key and value columns for the given object and GUID.
        var table = await connector.GetDatabasesAsync(objectName, guid, "id, key, value");
        if (table != null)
        {
            // Only the first row is read, and each cell is turned into a string with ToString.
            setting = new SettingObjectModel() { Key = table.Rows[0]["key"].ToString(), Value = table.Rows[0]["value"].ToString() };
        }
        return setting;
    }

    /// <summary>
    /// Awaits GetSettingStringAsync and returns its result unchanged.
    /// </summary>
    private async Task<SettingObjectModel?> GetDatabaseString(IServerConnector connector, string objectName, string guid)
    {
        var setting = await GetSettingStringAsync(connector, objectName, guid);
        return setting;
    }

    private async Task<SettingObjectModel?> GetDatabaseStringAsync(IServerConnector connector, string guid)
    {
        SettingObjectModel? setting = null;
        // Unlike GetSettingStringAsync, this passes null for the object name and for the column
        // list.
        var result = await connector.GetDatabasesAsync(null, guid, null);
        if (result != null)
        {
            setting = new SettingObjectModel() { Key = result.Rows[0]["key"].ToString(), Value = result.Rows[0]["value"].ToString() };
        }
        return setting;
    }
    #endregion

    private async Task AsyncExpandCollapseState(object? activeControl)
    {
        var key = $"emxf-state-{ConnectorDataTable.DatabaseCode}-{ConnectorDataTable.ObjectName}-{ConnectorDataTable.CurrentGuid}";
        var data = await FileAccess.ReadStringAsync(key);
        // With no saved data, the state falls back to NotEdited, stored as its integer value
        // written as a string.
        if (string.IsNullOrEmpty(data)) data = ((int)ExpandCollapseStateManager.States.NotEdited).ToString();
        ExpandCollapseStateManager.LoadFromDataString(data);
        // The handler is attached after loading, so the load itself does not reach
        // Current_OnChanged.
        ExpandCollapseStateManager.Current.OnChanged += Current_OnChanged;

        ConnectorDataTable.OnChanged += DatabaseObject_OnChanged;

        // InitAsync is started without being awaited, so this method returns before initialization
        // finishes.
        _ = InitAsync();
        // Activation is queued at ContextIdle so it runs only after the dispatcher has finished
        // higher-priority work such as layout.
        if(activeControl != null)
            this.Dispatcher.BeginInvoke(()=>DockLayoutManager.SetActiveLayoutItem(activeControl, true) ,DispatcherPriority.ContextIdle, Array.Empty<object>());
    }

    private void Current_OnChanged(ExpandCollapseStateManager.Datas data)
    {
        // Writes on every change, keyed by database code, object name and current GUID.
        FileAccess.WriteString($"{FileDataSaveSystem.ExpandCollapseStatePrefix}{ConnectorDataTable.DatabaseCode}-{ConnectorDataTable.ObjectName}-{ConnectorDataTable.CurrentGuid}", data.ToDataString());
    }
}
