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
        public async void OnPluginEvent(object Event)
        {
            await HandleEventAsync(Event);

            switch (Event.GetType().ToString()){
                case "Velrinex.Client.Windows.Controls.VelrinexControlField+EventBeforePhoneCall":
                    {
                        var phoneCall = Event as VelrinexControlField.EventBeforePhoneCall;
                        CustomerPlugins.Instance.BeforePhoneCall(phoneCall);
                        break;
                    }
                case "Velrinex.Client.Windows.ControlsV2.VelrinexDetailViewEx+EventCreateDetailControl":
                    {
                        var createDetailControl = Event as VelrinexDetailViewEx.EventCreateDetailControl;
                        if ((createDetailControl != null) && (createDetailControl.DetailView.DefaultAppGuid == "detail-app-guid") && (createDetailControl.FieldName == "child-objects-field"))
                        {
                            var listBox = new ChildObjectListBox(createDetailControl.Mandant, createDetailControl.FieldName, createDetailControl.DetailView);
                            createDetailControl.Control = listBox;
                            createDetailControl.Handled = true;
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDetailViewEx+EventAfterKeyDown":
                    {
                        var keyDown = Event as VelrinexDetailViewEx.EventAfterKeyDown;
                        if ((keyDown != null)
                            && (keyDown.DetailView.DataObject.Mandant.GetAppName(keyDown.DetailView.DataObject.AppGuid) == "WorkflowApp")
                            && (keyDown.DetailView.DataObject.Fields["shortcut-field"].Value != string.Empty))
                        {
                            if ((keyDown.KeyEventArgs.Key == Key.S) && (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                HandleCtrlS(keyDown.DetailView.Desktop, keyDown.DetailView.DataObject.Mandant, keyDown.DetailView.DataObject.Fields["shortcut-field"].Value);
                                keyDown.Handled = true;
                            }
                            else if ((keyDown.KeyEventArgs.Key == Key.P) && (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                HandleCtrlP(keyDown.DetailView.Desktop, keyDown.DetailView.DataObject.Mandant, keyDown.DetailView.DataObject.Fields["shortcut-field"].Value);
                                keyDown.Handled = true;
                            }
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDesktop":
                    {
                        var desktop = Event as VelrinexDesktop;
                        if ((desktop != null) && (Mandant.GetAppName(desktop.AppGuid) == "WorkflowApp"))
                        {
                            desktop.AddActionMenuMethod(desktop.AppGuid, "ShowWorkflow", Properties.Resources.MenuShowWorkflow, null);
                        }
                        if ((desktop != null) && (desktop.AppGuid == "purchase-app-guid"))
                        {
                            desktop.AddActionMenuMethod(desktop.AppGuid, "CreatePurchaseOrder", Properties.Resources.MenuCreatePurchaseOrder, null);
                            desktop.AddActionMenuMethod(desktop.AppGuid, "SetForPurchaseOrder", Properties.Resources.MenuSetForPurchaseOrder, null);
                            desktop.AddActionMenuMethod(desktop.AppGuid, "CreateRequirementRecord", Properties.Resources.MenuCreateRequirementRecord, null);
                            desktop.AddActionMenuMethod(desktop.AppGuid, "SetSupplier", Properties.Resources.MenuSetSupplier, null);
                            desktop.AddActionMenuMethod(desktop.AppGuid, "ShowSelectionInfo", Properties.Resources.MenuShowSelectionInfo, null);
                        }
                        if (desktop != null)
                        {
                            desktop.AddActionMenuMethod(desktop.AppGuid, "BusinessIntelligence", Properties.Resources.MenuBusinessIntelligence, null);
                            if (Mandant.IsAdministrator || (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                desktop.AddActionMenuMethod(desktop.AppGuid, "UserSettings", Properties.Resources.MenuUserSettings, null);
                                desktop.AddActionMenuMethod(desktop.AppGuid, "CopyDocumentSettings", Properties.Resources.MenuCopyDocumentSettings, null);
                            }
                            if (Mandant.IsAdministrator || (Keyboard.Modifiers == ModifierKeys.Control))
                            {
                                desktop.AddActionMenuMethod(desktop.AppGuid, "Synchronization", Properties.Resources.MenuSynchronization, null);
                            }
                            CustomerPlugins.Instance.DesktopLoaded(desktop);
                        }
                        break;
                    }
                case "Velrinex.Client.Windows.Controls.VelrinexDesktop+EventDoActionMenuMethod":
                    {
                        var actionMenuMethod = Event as VelrinexDesktop.EventDoActionMenuMethod;
                        if ((actionMenuMethod != null) && (actionMenuMethod.MethodName == "ShowDesktopInfo"))
                        {
                            ShowDesktopInfo(actionMenuMethod.Desktop);
                        }
                        if (actionMenuMethod != null)
                        {
                            switch (actionMenuMethod.MethodName)
                            {
                                case "CreatePurchaseOrder":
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
                                        var businessIntelligence = new VelrinexBI(actionMenuMethod.Desktop, Mandant);
                                        Mandant.AddPluginObject(businessIntelligence);
                                        await businessIntelligence.Desktop.ShowPluginObject(businessIntelligence, Properties.Resources.BusinessIntelligenceTitle);
                                        await businessIntelligence.ExecuteAsync();
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                case "TimePosting":
                                    {
                                        var timePosting = new VelrinexTMTimePosting { Desktop = actionMenuMethod.Desktop, Mandant = Mandant };
                                        Mandant.AddPluginObject(timePosting);
                                        await timePosting.Desktop.ShowPluginObject(timePosting, Properties.Resources.TimePostingTitle);
                                        await timePosting.ExecuteAsync();
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                case "ShowWorkflow":
                                    {
                                        var showWorkflow = new VelrinexShowWorkflow();
                                        string firstText = actionMenuMethod.Desktop.AppGuid;
                                        string secondText = actionMenuMethod.Desktop.SelectedGuids[0];
                                        IPluginObject result = await actionMenuMethod.Desktop.ShowPluginObject(showWorkflow, Properties.Resources.ShowWorkflowTitle);
                                        if (result != null)
                                        {
                                            var resultWorkflow = result as VelrinexShowWorkflow;
                                            if (resultWorkflow != null)
                                            {
                                                resultWorkflow.Desktop = actionMenuMethod.Desktop;
                                                resultWorkflow.Mandant = Mandant;
                                            }
                                            Mandant.AddPluginObject(result);
                                            if (resultWorkflow != null)
                                            {
                                                resultWorkflow.SetStartValues(firstText, secondText);
                                            }
                                        }
                                        actionMenuMethod.Handled = true;
                                        break;
                                    }
                                default:
                                    if (actionMenuMethod.MethodName == "SetFieldValues")
                                    {
                                        if (actionMenuMethod.Desktop.SelectedItems.Count() > 0)
                                        {
                                            var setFieldValues = new VelrinexSetFieldValues { Desktop = actionMenuMethod.Desktop, Mandant = Mandant };
                                            Mandant.AddPluginObject(setFieldValues);
                                            await setFieldValues.Desktop.ShowPluginObject(setFieldValues, Texts.GetText(EnumTexts.SetFieldValues));
                                            setFieldValues.Execute();
                                            actionMenuMethod.Handled = true;
                                        }
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.MethodName == "UserSettings")
                                    {
                                        var userSettings = new VelrinexUserSettings { Desktop = actionMenuMethod.Desktop, Mandant = Mandant };
                                        Mandant.AddPluginObject(userSettings);
                                        await userSettings.Desktop.ShowPluginObject(userSettings, Properties.Resources.UserSettingsTitle);
                                        await userSettings.ExecuteAsync();
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.MethodName == "CopyDocumentSettings")
                                    {
                                        var copyDocumentSettings = new VelrinexCopyDocumentSettings { Desktop = actionMenuMethod.Desktop, Mandant = Mandant };
                                        Mandant.AddPluginObject(copyDocumentSettings);
                                        await copyDocumentSettings.Desktop.ShowPluginObject(copyDocumentSettings, Properties.Resources.CopyDocumentSettingsTitle);
                                        copyDocumentSettings.Execute();
                                        actionMenuMethod.Handled = true;
                                    }
                                    else if (actionMenuMethod.MethodName == "Synchronization")
                                    {
                                        if (Mandant.CurrentUser.Rights.IndexOf("synchronization", StringComparison.Ordinal) >= 0)
                                        {
                                            var synchronization = new VelrinexSynchronization { Desktop = actionMenuMethod.Desktop, Mandant = Mandant };
                                            Mandant.AddPluginObject(synchronization);
                                            await synchronization.Desktop.ShowPluginObject(synchronization, Properties.Resources.SynchronizationTitle);
                                            actionMenuMethod.Handled = true;
                                        }
                                    }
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
