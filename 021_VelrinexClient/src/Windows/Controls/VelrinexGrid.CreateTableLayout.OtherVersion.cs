/*
 * Resolves a cell's text and builds the grid's column layout. LoadCellTextAsync loads the
 * secondary data table when it or its fields are missing, finds a row in RowSource by one of its
 * field values and returns that row's text. CreateTableLayout uses the layout stored through
 * TableInfo; when none is stored, it writes a ColumnChooser XML from the configured column
 * settings and FieldList and saves it with the settings as JSON. After the layout step it wires
 * the context menu, view options, report loading and row indicator templates, reading the shared
 * XmlSettings and flags such as firstCall and sendTableGrid.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : ILuaExtensionContainer, ITransversableElement
    {
        private async Task<string> LoadCellTextAsync(int? listIndex)
        {
            this.Log(string.Format("<unreadable 1> {0}", GetType().Name), null, "<unreadable 2>");
            string cellText = string.Empty;
            if (IsLoaded)
                isFirstLoad = true;

            // Loads lazily; the same condition is tested again after loading, because loading may
            // still leave the table or its fields null, and then the empty string is returned.
            if (secondaryDataTable == null || secondaryDataTable.Fields == null)
            {
                this.Log("<unreadable 3>", null, "<unreadable 2>");
                await LoadSecondaryDataAsync(listIndex);
            }

            if (secondaryDataTable != null && secondaryDataTable.Fields != null)
            {
                this.Log("<unreadable 4>", null, "<unreadable 2>");
                // Any exception from the cast, the key lookup, ToString, the row search or the
                // text fetch is logged, and the method returns the empty string.
                try
                {
                    string fieldValue = ((SafeDictionary<string, cField>)secondaryDataTable.Fields)["<unreadable 5>"].ToString();
                    int rowIndex = RowSource.IndexOf("<unreadable 5>", fieldValue);
                    cellText = await GetCellTextAsync(rowIndex);
                }
                catch (Exception exc)
                {
                    this.Log(exc, MethodBase.GetCurrentMethod(), false, LogLevel.Error, "<unreadable 2>");
                }
            }
            return cellText;
        }

        private async Task CreateTableLayout(string layoutString)
        {
            // Set before the try block, so it stays true even when building the layout fails.
            initializedOnce = true;
            try
            {
                // This method never clears firstCall.
                if (firstCall)
                    ParseSettings();

                string tableName = TableInfo?.LayoutTableName;
                if (TableInfo == null)
                {
                    SetLogTableText($"Table '{tableName}' does not exist. No layout information available.", LogLevel.Warn);
                    return;
                }

                if (TableInfo.IsLayoutCustomizable)
                {
                    // A null result means no layout is stored for this table, which switches to
                    // building one from the column settings.
                    var currentLayout = await TableInfo.GetLayout(tableName, this);
                    if (currentLayout == null)
                    {
                        SetLogTableText($"No Layout found for Grid '{Name}'. Creating grid from existing information. Message was printed in Log.DataLayer.", LogLevel.Warn);

                        System.IO.MemoryStream ms = new();
                        // leaveOpen is true, so the memory stream stays usable after the writer is
                        // disposed, and ToArray below reads the flushed bytes.
                        using (var sw = new System.IO.StreamWriter(ms, null, -1, true))
                        {
                            // With no column settings the loop does nothing and the layout becomes
                            // an empty ColumnOrder.
                            foreach (var c in XmlSettings?.Layout?.AdditionalLayoutSettings.Columns ?? Array.Empty<LColumnSettings>())
                            {
                                string fieldName = c.Name;
                                // Returning here abandons the whole method, so the context menu,
                                // view options, reports and indicator templates below are not set
                                // up either; the check runs only when at least one column is
                                // configured.
                                if (FieldList == null)
                                {
                                    SetLogTableText($"Fieldlist is empty.", LogLevel.Warn);
                                    return;
                                }
                                bool hasField = FieldList.ContainsKey(fieldName);
                                if (hasField)
                                {
                                    // A column named Price gives FieldName="Price"
                                    // Name="columnPrice", with the field's display text
                                    // XML-escaped as the header.
                                    sw.Write($"<ColumnSchema FieldName=\"{fieldName}\" Name=\"column{c.Name}\" Header=\"{System.Security.SecurityElement.Escape(FieldList[fieldName].Text?.Value)}\" />");
                                }
                                else
                                {
                                    // Columns missing from FieldList are skipped quietly, but in
                                    // debug mode the first one stops the whole layout setup.
                                    if (Settings.Default.DebugModeEnabled)
                                    {
                                        SetLogTableText($"Field '{fieldName}' doesnt exist.", LogLevel.Warn);
                                        return;
                                    }
                                }
                            }
                            sw.Flush();
                        }
                        var xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                        // Two matching columns give <ColumnChooser><ColumnOrder><ColumnSchema
                        // .../><ColumnSchema .../></ColumnOrder></ColumnChooser>.
                        xml = "<ColumnChooser><ColumnOrder>" + xml + "</ColumnOrder></ColumnChooser>";
                        layoutString = xml;
                    }
                    else
                        layoutString = currentLayout.Layout;
                    // The settings are saved only when column settings exist; they are serialized
                    // with DevExpress's ProtoJsonConverter.
                    if (XmlSettings.Layout?.AdditionalLayoutSettings.Columns != null)
                    {
                        var jsonLayoutSettings = Newtonsoft.Json.JsonConvert.SerializeObject(XmlSettings.Layout.AdditionalLayoutSettings, Newtonsoft.Json.Formatting.None, new DevExpress.Utils.ProtoJsonConverter());
                        // With no stored layout, a new record gets both the generated layout and
                        // the settings; otherwise only AdditionalLayoutSettings is updated, and
                        // the stored layout is kept.
                        if(currentLayout == null)
                            TableInfo.CreateValue(tableName, new NewLayoutPossibility(), this, new[] { "Layout", "AdditionalLayoutSettings" }, new Client.Common.ServerConnector.Classes.Parameter("Layout", System.Data.SqlDbType.NVarChar, layoutString), new Client.Common.ServerConnector.Classes.Parameter("AdditionalLayoutSettings", System.Data.SqlDbType.NVarChar, jsonLayoutSettings));
                        else
                            TableInfo.UpdateField(tablId: tableName, id: currentLayout.storageSpecificId.ToString(), caller: this, field: "AdditionalLayoutSettings",fieldValue: jsonLayoutSettings);
                    }
                }
                else
                {
                    // Non-customizable tables hand layout loading to the layout creator, so
                    // layoutString is not used on this path.
                    await Context.LayoutCreator.ManageLayout(null!, TableInfo!, Grid!, LayoutSelectionMode.FromTable);
                }
                // The handler replaces the popup menu each time it opens; each call of this method
                // adds one more handler.
                if (TryFindResource("ContextMenu") is ContextMenu cm)
                {
                    Grid.View.PopupMenuShowing += (o, e) =>
                    {
                        e.Menu = cm;
                    };
                }

                // PrintableControl is null when the view does not implement IPrintableControl.
                PrintableControl = Grid.View as IPrintableControl;
                // AutoWidth changes only when the setting parses as a bool, such as "true" or
                // "False"; otherwise the view's current value is kept.
                if (XmlSettings.Layout != null)
                    if (bool.TryParse(XmlSettings.Layout.ListView_AutoWidth, out var lv_autoWidth))
                        Grid.View.AutoWidth = lv_autoWidth;
                if (XmlSettings.Layout?.KeepFocusedRow == true)
                    Grid.View.KeepFocusedRow = true;
                // A send-table grid always loads the static report; otherwise the standard loader
                // runs only when AutoUpdate is set.
                if (sendTableGrid)
                {
                    await HandleReport_SendStaticReport();
                }
                else
                {
                    if (XmlSettings.AutoUpdate)
                        await HandleReport_ReportStandardLoader();
                }
                // Both view kinds share the same selector templates and differ only in the
                // indicator template; a missing resource throws and ends up in the catch below.
                if (Grid.View is not null and TableView tView)
                {
                    tView.RowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("RowIndicatorTableView");
                    tView.RowIndicatorContentTemplateSelector = new RowIndicatorContentTemplateSelector()
                    {
                        DefaultDataRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("DefaultDataRowIndicatorContentTemplate"),
                        ModifiedDataRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("ModifiedDataRowIndicatorContentTemplate"),
                        NewRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("NewRowIndicatorContentTemplate"),
                        EditIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("EditIndicatorContentTemplate"),
                    };
                }
                else if(Grid.View is TreeListView tlView)
                {
                    tlView.RowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("RowIndicatorTreeListView");
                    tlView.RowIndicatorContentTemplateSelector = new RowIndicatorContentTemplateSelector()
                    {
                        DefaultDataRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("DefaultDataRowIndicatorContentTemplate"),
                        ModifiedDataRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("ModifiedDataRowIndicatorContentTemplate"),
                        NewRowIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("NewRowIndicatorContentTemplate"),
                        EditIndicatorContentTemplate = (System.Windows.DataTemplate)FindResource("EditIndicatorContentTemplate"),
                    };
                }
            }
            catch (Exception exc)
            {
                // Every exception is logged as fatal and swallowed, so the returned task still
                // completes normally.
                Log.Fatal(this, exc);
            }
        }
    }
}
