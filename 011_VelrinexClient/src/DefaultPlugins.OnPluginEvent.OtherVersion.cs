/*
 * Routes client UI events raised to this plugin. Each event is first passed to HandleEventAsync,
 * then dispatched by its runtime type name to built-in behavior and, where that code does not
 * claim it, to CustomerPlugins.Instance. Loading a desktop registers action menu entries by name,
 * and the action-menu event later matches those same names to open plugin windows or run purchase
 * commands. Plugin windows follow one sequence: construct with the desktop and Connector, register
 * through Connector.AddPluginObject, show via Desktop.ShowUserControl, then Start. The Handled
 * flag on each event is the shared state that decides whether customer plugins still get a turn.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System;
using System.Linq;
using System.Windows.Input;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Basics.Texts;

namespace Velrinex.Client
{
    public partial class DefaultPlugins : PluginObject
    {
        /// <summary>
        /// Being async void, callers cannot await its completion or catch its exceptions, and code
        /// after an await, including Handled assignments, may run after control has already
        /// returned to the caller.
        /// </summary>
        public async void OnPluginEvent(object Event)
        {
            // Runs for every event before the type-specific handling below, whatever the event
            // type.
            await HandleEventAsync(Event);

            // Matching is on the full type name string, where nested classes appear as
            // Outer+Inner, so renaming or moving one of these types makes its case stop matching
            // without a compile error. A null Event throws here.
            switch (Event.GetType().ToString()){
                case "Velrinex.Client.Windows.Controls.VelrinexControlField+EventBeforePhoneCall":
                    {
                        var phoneCall = Event as VelrinexControlField.EventBeforePhoneCall;
                        // Phone-call events get no built-in handling and are passed straight to
                        // the customer plugin.
                        CustomerPlugins.Instance.BeforePhoneCall(phoneCall);
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDetailViewEx+EventCreateDetailControl":
                    {
                        var createDetailControl = Event as VelrinexDetailViewEx.EventCreateDetailControl;
                        // Only the child-objects field in the detail app identified by that guid
                        // is replaced; every other field keeps the detail view's own control.
                        if ((createDetailControl != null) && (createDetailControl.DetailView.DefaultAppGuid == "detail-app-guid") && (createDetailControl.FieldName == "child-objects-field"))
                        {
                            var listBox = new ChildObjectListBox(createDetailControl.Mandant, createDetailControl.FieldName, createDetailControl.DetailView);
                            createDetailControl.Control = listBox;
                            // Handled is set together with Control, so the event carries both the
                            // replacement control and the claim that it was supplied.
                            createDetailControl.Handled = true;
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDetailViewEx+EventAfterKeyDown":
                    {
                        var keyDown = Event as VelrinexDetailViewEx.EventAfterKeyDown;
                        // Shortcuts apply only to WorkflowApp records whose shortcut field differs
                        // from the empty string, and that field's value is what both key handlers
                        // receive.
                        if ((keyDown != null)
                            && (keyDown.DetailView.DataObject.Mandant.GetAppName(keyDown.DetailView.DataObject.AppGuid) == "WorkflowApp")
                            && (keyDown.DetailView.DataObject.Fields["shortcut-field"].Value != string.Empty))
                        {
                            // Modifiers must equal Control exactly, so Ctrl+S triggers but
                            // Ctrl+Shift+S does not. The key handlers are plain synchronous calls.
                            if ((keyDown.KeyEventArgs.Key == Key.S) && (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                HandleCtrlS(keyDown.DetailView.Desktop, keyDown.DetailView.DataObject.Mandant, keyDown.DetailView.DataObject.Fields["shortcut-field"].Value);
                                keyDown.Handled = true;
                            }
                            else if ((keyDown.KeyEventArgs.Key == Key.P) && (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                // Same exact-modifier rule for Ctrl+P; since the branches are
                                // exclusive, at most one handler runs per key press.
                                HandleCtrlP(keyDown.DetailView.Desktop, keyDown.DetailView.DataObject.Mandant, keyDown.DetailView.DataObject.Fields["shortcut-field"].Value);
                                keyDown.Handled = true;
                            }
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDesktop":
                    {
                        // In this case the event object is the desktop itself, and the entry names
                        // registered here are the ones the action-menu case below dispatches on.
                        var desktop = Event as VelrinexDesktop;
                        if ((desktop != null) && (Mandant.GetAppName(desktop.AppGuid) == "WorkflowApp"))
                        {
                            // ShowWorkflow is offered only on WorkflowApp desktops.
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "ShowWorkflow", Properties.Resources.MenuShowWorkflow, null);
                        }
                        // Purchase commands appear only for the desktop whose AppGuid equals this
                        // guid. The checks are independent, so one desktop can receive entries
                        // from several blocks.
                        if ((desktop != null) && (desktop.AppGuid == "purchase-app-guid"))
                        {
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "CreatePurchaseOrder", Properties.Resources.MenuCreatePurchaseOrder, null);
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "SetForPurchaseOrder", Properties.Resources.MenuSetForPurchaseOrder, null);
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "CreateRequirementRecord", Properties.Resources.MenuCreateRequirementRecord, null);
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "SetSupplier", Properties.Resources.MenuSetSupplier, null);
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "ShowSelectionInfo", Properties.Resources.MenuShowSelectionInfo, null);
                        }
                        if (desktop != null)
                        {
                            desktop.ShowActionMenuMethod(desktop.AppGuid, "BusinessIntelligence", Properties.Resources.MenuBusinessIntelligence, null);
                            // The Control check reads the keyboard at the moment this event is
                            // handled, so a non-admin holding Ctrl then also gets these entries.
                            if (Connector.IsAdmin || (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                desktop.ShowActionMenuMethod(desktop.AppGuid, "UserSettings", Properties.Resources.MenuUserSettings, null);
                                desktop.ShowActionMenuMethod(desktop.AppGuid, "CopyDocumentSettings", Properties.Resources.MenuCopyDocumentSettings, null);
                            }
                            if (Connector.IsAdmin || (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                desktop.ShowActionMenuMethod(desktop.AppGuid, "Synchronization", Properties.Resources.MenuSynchronization, null);
                            }
                            // Called after all built-in entries are added, so the customer plugin
                            // runs once the standard menu is in place.
                            CustomerPlugins.Instance.DesktopLoaded(desktop);
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDesktop+EventDoActionMenuMethod":
                    {
                        var actionMenuMethod = Event as VelrinexDesktop.EventDoActionMenuMethod;
                        // ShowDesktopInfo is checked ahead of the name switch and does not set
                        // Handled.
                        if ((actionMenuMethod != null) && (actionMenuMethod.Name == "ShowDesktopInfo"))
                        {
                            ShowDesktopInfo(actionMenuMethod.Desktop);
                        }
                        if (actionMenuMethod != null)
                        {
                            // Names with an explicit case never reach the customer plugin; only
                            // the default branch falls back to CustomerPlugins.
                            switch (actionMenuMethod.Name)
                            {
                                case "CreatePurchaseOrder":
                                    // The purchase commands are awaited but leave Handled
                                    // unchanged.
                                    await CreatePurchaseOrder(actionMenuMethod.Desktop);
                                    break;
                                case "CreateRequirementRecord":
                                    await CreateRequirementRecord(actionMenuMethod.Desktop);
                                    break;
                                case "SetForPurchaseOrder":
                                    await SetForPurchaseOrder(actionMenuMethod.Desktop);
                                    break;
                                case "SetSupplier":
                                    await SetSupplier(actionMenuMethod.Desktop);
                                    break;
                                case "ShowSelectionInfo":
                                    ShowSelectionInfo(actionMenuMethod.Desktop);
                                    break;
                                case "BusinessIntelligence":
                                    {
                                        // VelrinexBI receives the desktop and connector through
                                        // its constructor, while the other windows get them via
                                        // property initializers.
                                        var businessIntelligence = new VelrinexBI(actionMenuMethod.Desktop, Connector);
                                        Connector.AddPluginObject(businessIntelligence);
                                        await businessIntelligence.Desktop.ShowUserControl(businessIntelligence, Properties.Resources.BusinessIntelligenceTitle);
                                        await businessIntelligence.Start();
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                case "TimePosting":
                                    {
                                        var timePosting = new VelrinexTMTimePosting { Desktop = actionMenuMethod.Desktop, Connector = Connector };
                                        Connector.AddPluginObject(timePosting);
                                        await timePosting.Desktop.ShowUserControl(timePosting, Properties.Resources.TimePostingTitle);
                                        await timePosting.Start();
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                case "ShowWorkflow":
                                    {
                                        // With nothing selected, the command is marked handled and
                                        // no window opens.
                                        if (actionMenuMethod.Desktop.GetSelectedIds().Count() == 0)
                                        {
                                            actionMenuMethod.Handled = true;
                                            break;
                                        }
                                        var showWorkflow = new VelrinexShowWorkflow();
                                        // The app guid and first selected id are read before
                                        // awaiting the window, so the position shown is the one
                                        // selected when the command ran, even if the selection
                                        // changes meanwhile.
                                        string firstText = actionMenuMethod.Desktop.AppGuid;
                                        string secondText = actionMenuMethod.Desktop.GetSelectedIds()[0];
                                        // The object returned by ShowUserControl, not the local
                                        // instance, is what gets wired to the desktop, registered
                                        // and asked to show the position; a null result skips all
                                        // three.
                                        IPluginObject result = await actionMenuMethod.Desktop.ShowUserControl(showWorkflow, Properties.Resources.ShowWorkflowTitle);
                                        if (result != null)
                                        {
                                            var resultWorkflow = result as VelrinexShowWorkflow;
                                            if (resultWorkflow != null)
                                            {
                                                resultWorkflow.Desktop = actionMenuMethod.Desktop;
                                                resultWorkflow.Connector = Connector;
                                            }
                                            // Registered even when the result is some other
                                            // IPluginObject type; only the desktop wiring and
                                            // ShowPosition need the cast.
                                            Connector.AddPluginObject(result);
                                            if (resultWorkflow != null)
                                            {
                                                await resultWorkflow.ShowPosition(firstText, secondText);
                                            }
                                        }
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                default:
                                    // The remaining names are matched by an if-chain inside
                                    // default, so they all share the customer-plugin fallback
                                    // check at the end.
                                    if (actionMenuMethod.Name == "SetFieldValues")
                                    {
                                        // SelectedItems must be non-empty for the window to open,
                                        // but the name is marked handled either way.
                                        if (actionMenuMethod.Desktop.SelectedItems.Count() > 0)
                                        {
                                            var setFieldValues = new VelrinexSetFieldValues { Desktop = actionMenuMethod.Desktop, Connector = Connector };
                                            Connector.AddPluginObject(setFieldValues);
                                            await setFieldValues.Desktop.ShowUserControl(setFieldValues, Texts.GetText(EnumTexts.SetFieldValues));
                                            setFieldValues.Start();
                                            actionMenuMethod.Handled = true;
                                        }
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.Name == "UserSettings")
                                    {
                                        var userSettings = new VelrinexUserSettings { Desktop = actionMenuMethod.Desktop, Connector = Connector };
                                        Connector.AddPluginObject(userSettings);
                                        await userSettings.Desktop.ShowUserControl(userSettings, Properties.Resources.UserSettingsTitle);
                                        await userSettings.Start();
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.Name == "CopyDocumentSettings")
                                    {
                                        var copyDocumentSettings = new VelrinexCopyDocumentSettings { Desktop = actionMenuMethod.Desktop, Connector = Connector };
                                        Connector.AddPluginObject(copyDocumentSettings);
                                        await copyDocumentSettings.Desktop.ShowUserControl(copyDocumentSettings, Properties.Resources.CopyDocumentSettingsTitle);
                                        copyDocumentSettings.Start();
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.Name == "Synchronization")
                                    {
                                        // Ordinal substring search in the user's Rights string, so
                                        // any occurrence of the word grants access. Without it
                                        // Handled stays false and the name is passed on to the
                                        // customer plugin.
                                        if (Mandant.CurrentUser.Rights.IndexOf("synchronization", StringComparison.Ordinal) >= 0)
                                        {
                                            var synchronization = new VelrinexSynchronization { Desktop = actionMenuMethod.Desktop, Connector = Connector };
                                            Connector.AddPluginObject(synchronization);
                                            await synchronization.Desktop.ShowUserControl(synchronization, Properties.Resources.SynchronizationTitle);
                                            actionMenuMethod.Handled = true;
                                        }
                                    }
                                    // Any name not claimed above, including unknown ones, is
                                    // offered to the customer plugin.
                                    if (!actionMenuMethod.Handled)
                                    {
                                        CustomerPlugins.Instance.DoActionMenuMethod(actionMenuMethod);
                                    }
                                    break;
                            }
                        }
                        break;
                    }
            }
        }
    }
}
