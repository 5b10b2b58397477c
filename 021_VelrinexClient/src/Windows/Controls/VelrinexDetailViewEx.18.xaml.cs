namespace Velrinex.Client.Windows.Controls;

#region generated Usings

using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
#endregion

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    private string GetLayoutXml(bool runWithLuaExecution)
    {
        // Lua hooks never run in the designer, and only when the caller asks for them.
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutChangedLua();
        }

        // The XML is captured between the changed and restored Lua hooks, so the written layout
        // reflects what the changed hook set up before the restored hook runs.
        var ms = new MemoryStream();
        var xw = XmlWriter.Create(ms);
        layoutControl.WriteToXML(xw);
        xw.Flush();
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutRestoredLua();
        }

        // The writer has left the stream at its end; rewinding is needed or ReadToEnd returns
        // nothing.
        ms.Seek(0, SeekOrigin.Begin);
        return new StreamReader(ms, Encoding.UTF8).ReadToEnd();
    }

    private void RestoreLayout(string layout)
    {
        // The layout string is re-encoded as UTF-8 to match the encoding GetLayoutXml reads it
        // back with.
        using (var ms = new MemoryStream(new UTF8Encoding().GetBytes(layout)))
        {
            ms.Seek(0, SeekOrigin.Begin);
            using (var xr = XmlReader.Create(ms))
                layoutControl.ReadFromXML(xr);
        }
    }

    /// <summary>
    /// Loescht einen abgelegen Default-Value.
    /// </summary>
    async Task DeleteDefaultValue()
    {
        // The database call runs on the thread pool and both awaits drop the context, so code
        // after the await here may not be on the UI thread.
        var task = Task.Run(async () =>
        {
            // The cached username is passed for both user arguments, so the stored default is per
            // user and object owner.
            await cDatabase.DefaultValues.DeleteDefaultValue(this.GenObject.Owner, MainWindow.CacheUsername, MainWindow.CacheUsername, this.GenObject.Identifier).ConfigureAwait(false);
        });
        await task.ConfigureAwait(false);
    }

    /// <summary>
    /// Speichert für den aktuellen Objekttypen ein Identifier Feld.
    /// </summary>
    async Task SaveDefaultValue()
    {
        var task = Task.Run(async () =>
        {
            // Stores the current object's identifier under the key "Identifier" for this owner and
            // user; DeleteDefaultValue removes it with the same owner and user pair.
            await cDatabase.DefaultValues.SetDefaultValue(this.GenObject.Owner, MainWindow.CacheUsername, MainWindow.CacheUsername, "Identifier", this.GenObject.Identifier).ConfigureAwait(false);
        });
        await task.ConfigureAwait(false);
    }

    public void SelectAllActiveControl()
    {
        // Does nothing when the active content is not a field control.
        VelrinexControlField mcF = currentContent as VelrinexControlField;
        if (mcF == null) return;
        mcF.SelectAll();
    }

    private void BuildFieldCollection()
    {
        var fields = new cFields();
        // Fields whose key contains "PDF_" anywhere are left out of the collection.
        foreach (var x in GenObject.Fields)
            if (x.Key.IndexOf("PDF_", StringComparison.Ordinal) < 0)
                fields.Add(x.Key, new cField(x.Key, (object)x.Value));
    }

    /// <summary>
    /// Handler wird aufgerufen wenn das Detailview sich verändert hat.
    /// </summary>
    /// <param name="fieldName"></param>
    /// <param name="value"></param>
    private async Task UpdateFieldValueAsync(string fieldName, object value)
    {
        try
        {
            // The field and value are only applied inside the callback, after the type
            // subscription request has answered.
            await cTypes.RequestForResponse(this, new Velrinex.Client.Windows.Helpers.TypesSubscribeParameter()
            {
                FieldName = fieldName,
                Type = this.Type,
                Value = value
            }, async () =>
            {
                await PropertyChangedEventFunc(currentContent, fieldName, value);
                await ProcessingInstructions();
            });
        }
        catch (Exception ex)
        {
            // Failures are logged, not rethrown, so the caller never sees them.
            this.LogException(ex, "47966");
        }
    }

    /// <summary>
    /// Fills a cField with values out of the internal field dictionary.
    /// </summary>
    /// <param name="field">Field for wit value should be asked.</param>
    private async Task ApplyFieldAsync(cField field)
    {
        await Task.Run(() =>
 {
     this.AddField(field);
 });
    }

    public async Task RefreshDataAfterSetFieldValue()
    {
        if (currentContent is not VelrinexControlField mcf) return;
        // Nothing happens unless a field control is active; every relation configured for
        // auto-refresh on that field's key is refreshed one after another.
        ConcurrentBag<RefreshParentConfiguration> config = new(await cDatabase.GetCurrentRelationsForAutoRefresh(mcf.MemberStorageForControl.Key).ConfigureAwait(false));
        foreach (var i in config)
            await RefreshAfterValueChanging($"Updating {i} due to changing {mcf.MemberStorageForControl.Key}.", i).ConfigureAwait(false);
    }

    /// <summary>
    /// Wird verwendet um das zugrundeliegende Control sollte setfocus auf ein Feld angefordert werden.
    /// </summary>
    /// <param name="fieldName">Das Feld welches auf fokusierung beobachtet wird.</param>
    public void SetFocusOnField(string fieldName)
    {
        // Every control bound to the field name gets focus in turn; a failure on one is logged and
        // the rest are still tried.
        foreach (var i in ActiveControls.Where(x => x.MemberStorageForControl.Key == fieldName))
        {
            try
            {
                this.currentField = i;
                i.SetFocusOnValueControl();
            }
            catch (Exception ex)
            {
                this.LogException(ex, "268929");
            }
        }
    }

    [Obsolete("This function is for LUA only.")]
    public void SetFieldValue(string fieldName, object value = null)
    {
        // The task is not awaited, so the call returns before the value is set and any fault goes
        // unobserved here.
        SetFieldValueAsync(fieldName, value).ConfigureAwait(false);
    }

    public async Task SetFieldValueAsync(string fieldName, object value = null)
    {
        await SetFieldValueAsync(ConnectorDataTable.Fields[fieldName], value).ConfigureAwait(false);
    }

    public async Task SetFieldValueAsync(cField field, object value, VelrinexControlField parent = null)
    {
        try
        {
            await AsyncBeforeSetFieldValue(field, value, parent).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            this.LogException(ex, "574869");
        }
    }

    /// <summary>
    /// Diese Funktion ruft die entsprechende Funktion innerhalb der MeasurementsApplication auf.
    /// </summary>
    private async void SelectionDetailViewSelectionChanged(SettingObjectModel setting)
    {
        await MessageCommand.Create(MessageCommands.SelectObjectByType, this.cKeyField.UniqueValue, (setting.Tag as TagObjectModel).DevExpressRibbonDeterminator).RunAsync<string>(null).ConfigureAwait(false);
    }

    private void UpdateToolbarPlacement(DependencyPropertyChangedEventArgs arg)
    {
        // The formatting buttons get their icons only when the old value was true.
        if ((bool)arg.OldValue)
        {
            QueryCommands.SetValue(this, bGrowFont, (GridMainNew.Resources["ctlGrowFont"] as Canvas));
            QueryCommands.SetValue(this, bReduceFont, (GridMainNew.Resources["ctlReduceFont"] as Canvas));
            QueryCommands.SetValue(this, bFontColor, (GridMainNew.Resources["ctlFontColor"] as Canvas));
            QueryCommands.SetValue(this, bFillColor, (GridMainNew.Resources["ctlFillColor"] as Canvas));
        }
    }
}
