/*
 * Decides which desktop tool buttons are shown, handles keys on the text input panel, and hides
 * that panel again. Every refresh, unload and Escape path ends in HideInputPanel, which collapses
 * the panel and returns focus to the current main content. LoadVisibleButtonsAndExtensions reads a
 * saved button layout from the current user's registry hive and applies it to
 * IconsVisibility.ToolButtons. The checks on CurrentUser and the active client data mean both must
 * be set before the layout is loaded.
 */
namespace Velrinex.Client.Windows.Controls;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Microsoft.CSharp.RuntimeBinder;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Newtonsoft.Json.Linq;

public partial class VelrinexDesktop : IWpfParent, ISpinningWheelContainer
{

    [UsedByPlugins]
    public async Task ShowEMail(
        string fileName
        , string mailFrom
        , string mailTo
        , string mailCc
        , string mailBcc)
    {
        await Task.Run(() =>
        {
        });
    }

    private void OnRefreshRequested(object sender, RoutedEventArgs e)
    {
        this.HideInputPanel();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // While isTemplateApplied is true, every key is marked handled and no other branch runs.
        if (this.isTemplateApplied)
        {
            e.Handled = true;
            return;
        }

        // Modifiers are compared for equality, so a combination such as Ctrl+Shift+Return matches
        // no branch and is left unhandled.
        if (Keyboard.Modifiers == ModifierKeys.None)
            switch (e.Key)
            {
                // Tab is consumed with no action taken here.
                case Key.Tab:
                    e.Handled = true;

                    break;
                case Key.Return:
                    // Return goes through OnRefreshNeeded, which only hides the input panel.
                    this.OnRefreshNeeded(this.TextBoxInput, new RoutedEventArgs());
                    e.Handled = true;

                    break;
                case Key.Escape:
                    this.HideInputPanel();
                    e.Handled = true;

                    break;
            }

        else if (Keyboard.Modifiers == ModifierKeys.Shift)
            switch (e.Key)
            {
                case Key.Tab:
                    e.Handled = true;

                    break;
            }

        else if (Keyboard.Modifiers == ModifierKeys.Control)
            switch (e.Key)
            {
                case Key.Return:
                    // Ctrl+Return replaces the selection with an empty string and then moves the
                    // caret one position forward.
                    this.inputBox.SelectedText = "";
                    this.inputBox.CaretIndex = this.inputBox.CaretIndex + 1;
                    e.Handled = true;

                    break;
            }
    }

    private void OnRefreshNeeded(object sender, RoutedEventArgs e)
    {
        this.HideInputPanel();
    }

    private void OnUnloadRefresh(object sender, RoutedEventArgs e)
    {
        this.HideInputPanel();
    }

    private void HideInputPanel()
    {
        // The panel is hidden in two ways: its grid row gets zero height and the grid is
        // collapsed.
        this.RowTextInput.Height = new GridLength(0);
        this.GridTextInput.Visibility = Visibility.Collapsed;

        // Focus goes first to an email view, then to a detail view, and otherwise to the search
        // box. The email case returns early so no later target is tried.
        var mail = this.MainContent as VelrinexEMail;
        if (mail != null)
        {
            mail.Focus();
            return;
        }

        var child = this.MainContent as VelrinexDetailViewEx;
        if (child != null)
            child.Focus();
        else
            this.FocusTextBoxSearchV2();
    }

    [UsedByPlugins]
    public async Task TAPICall()
    {
    }

    /// <summary>
    /// Both properties read and write their backing fields directly and raise no change
    /// notification.
    /// </summary>
    public List<ToolButtonViewModel> ToolButtonsBackup
    {
        get
        {
            return this.toolButtonList;
        }
        set
        {
            this.toolButtonList = value;
        }
    }

    public IconSetProperties CurrentIconSetProperties
    {
        get
        {
            return this.currentIconSetProperties;
        }
        set
        {
            this.currentIconSetProperties = value;
        }
    }

    public async Task LoadVisibleButtonsAndExtensions(UIElement element, string objectName = null)
    {
        // The work is queued with Task.Run but Dispatcher.Invoke sends it back to the UI thread,
        // so the registry reads and the button updates both run there.
        await Task.Run(() =>
        {
            this.Dispatcher.Invoke(() =>
            {
                //Load smart visible buttons
                //and differentiate with rights
                var currSettings =
                    Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser,
                        Microsoft.Win32.RegistryView.Default);
                var strSave = "";

                // exists records whether the per-client subkey opened, not whether it holds a
                // value. If the subkey exists but has no entry, strSave is null, the shared Client
                // key is never read, and the element is made visible.
                var exists = false;

                var subkeyUser = currSettings.OpenSubKey("Software\\Velrinex\\" + this.Connector.GetActiveClientData().ShortName + "\\VisibleButtons", true);
                if (subkeyUser != null)
                {
                    // The value name is this type's full name, a dot and objectName. A null
                    // objectName leaves a trailing dot.
                    strSave = subkeyUser.GetValue(this.GetType().FullName + "." + objectName)?.ToString();
                    subkeyUser.Close();
                    exists = true;
                }

                if (!exists)
                {
                    var subkeyClient = currSettings.OpenSubKey("Software\\Velrinex\\Client\\VisibleButtons", true);
                    if (subkeyClient != null)
                        strSave = subkeyClient.GetValue(this.GetType().FullName + "." + objectName)?.ToString();
                }

                // With no saved layout the element is shown and no button is changed.
                if (strSave == null || strSave == "")
                {
                    element.Visibility = Visibility.Visible;
                    return;
                }

                var listDesign = new ListDesignJson(strSave);
                var visibleHandler = new System.Windows.Controls.BooleanToVisibilityConverter();
                foreach (var visibleIcon in listDesign.VisibleIcons)
                {
                    // Buttons are matched by Caption against the saved caption. Only the first
                    // match is updated, and captions with no button are skipped silently here.
                    var findIcon = this.IconsVisibility.ToolButtons.FirstOrDefault(x => x.Caption == visibleIcon.Name);
                    if (findIcon == null)
                        continue;
                    switch (visibleIcon.Name)
                    {
                        case "VelrinexEmailCreation":
                            // When the user has EMailLock, the email button's visibility is set
                            // directly from IsVisible (true gives Visible, false gives Collapsed)
                            // and it gets no model.
                            if (this.CurrentUser.EMailLock)
                            {
                                findIcon.Visible = (Visibility)visibleHandler.Convert(visibleIcon.IsVisible, typeof(Visibility), null, null);
                                continue;
                            }
                            break;
                    }

                    // Every other matched button gets a new model whose iconInVisible is the
                    // inverse of the saved IsVisible.
                    var findModel = new SettingObjectModel();
                    findModel.iconInVisible = !visibleIcon.IsVisible;
                    findIcon.Model = findModel;
                }
            });
        });
    }
}
