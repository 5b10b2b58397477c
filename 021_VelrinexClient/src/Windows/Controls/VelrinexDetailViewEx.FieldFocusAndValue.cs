/*
 * Gives the detail view ways to select the text of the active field, to move focus to the controls
 * bound to a named field, and to set a field's value. Setting a value by name looks the field up
 * in ConnectorDataTable.Fields and hands it to AsyncBeforeSetFieldValue, which logs failures
 * instead of throwing them.
 */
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
    public void SelectAllActiveControl()
    {
        // When the current content is not a VelrinexControlField, the cast yields null and nothing
        // is selected.
        VelrinexControlField mcF = currentContent as VelrinexControlField;
        if (mcF == null) return;
        mcF.SelectAll();
    }

    /// <summary>
    /// Wird verwendet um das zugrundeliegende Control sollte setfocus auf ein Feld angefordert werden.
    /// </summary>
    /// <param name="fieldName">Das Feld welches auf fokusierung beobachtet wird.</param>
    public void SetFocusOnField(string fieldName)
    {
        // Each matching control gets focus in turn, so currentField ends on the last match; with
        // no match, nothing changes.
        foreach (var i in ActiveControls.Where(x => x.Fieldname == fieldName))
        {
            try
            {
                this.currentField = i;
                i.Focus();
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
        // The task is not awaited, so this returns before the value is set.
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
            // Exceptions are logged and not rethrown, so awaiting callers see the task complete
            // either way.
            await AsyncBeforeSetFieldValue(field, value, parent).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            this.LogException(ex, "574869");
        }
    }

}
