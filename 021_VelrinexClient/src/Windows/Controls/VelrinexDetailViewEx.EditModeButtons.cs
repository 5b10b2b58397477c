/*
 * Drives the detail view's data-set button bar from the current edit mode. ShowEditMode sets each
 * named button's IsEnabled from EditMode, then narrows it by whether the view came from a list of
 * another object. It then gathers the still-enabled panel buttons into the shared buttons list,
 * cut to the names in recentKeys when there are any, and dims disabled buttons. Only in the None
 * mode does it go on to append a follow-up button for one object and one button per workflow
 * transition, each registered in Entries and given an Add-to-desktop context menu. Clicking a
 * workflow button sends that transition to the server and reloads the record.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls;

#region Usings

#endregion
#region VelrinexDetailViewEx Class

/// <summary>
/// Interaction logic for VelrinexDetailViewEx.xaml
/// </summary>
public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings,
                                          ILuaExtensionContainer
{
    #region Miscellaneous

    /// <summary>
    /// Shows the edit mode.
    /// </summary>
    private void ShowEditMode()
    {
        Log.Debug(this, "ShowEditMode", null, "ShowEditMode: eDataSetEditMode");

        eDataSetEditMode editMode;

        editMode = EditMode;

        // There is no default branch, so an EditMode other than None, AddNew or Edit leaves every
        // button's IsEnabled as the last call set it. None allows browsing actions and blocks
        // saving, while AddNew and Edit allow saving and cancelling and block New, Copy, Delete
        // and Edit.
        switch (editMode)
        {
            case eDataSetEditMode.None:

                ((UIElement)FindName("DataSetButtonPrint")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonAttachments")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonUndo")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonRefresh")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonSave")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonCancel")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonSaveAndClose")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonDelete")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonSaveAndNew")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonNew")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonCopy")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonEdit")).IsEnabled = true;

                break;

            case eDataSetEditMode.AddNew:

                ((UIElement)FindName("DataSetButtonPrint")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonAttachments")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonUndo")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonRefresh")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonSave")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonCancel")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonSaveAndClose")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonDelete")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonSaveAndNew")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonNew")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonCopy")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonEdit")).IsEnabled = false;

                break;

            case eDataSetEditMode.Edit:

                ((UIElement)FindName("DataSetButtonPrint")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonAttachments")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonUndo")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonRefresh")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonSave")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonCancel")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonSaveAndClose")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonDelete")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonSaveAndNew")).IsEnabled = true;
                ((UIElement)FindName("DataSetButtonNew")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonCopy")).IsEnabled = false;
                ((UIElement)FindName("DataSetButtonEdit")).IsEnabled = false;

                break;
        }

        // The buttons field is created on first use and cleared on later calls, so afterwards it
        // holds only what this call gathers.
        if (buttons == null)
        {
            buttons = new List<VelrinexButton>();
        }
        else
        {
            buttons.Clear();
        }

        // These overrides run after the switch, so they win over it: when the view came from a
        // grid of another object, Save and Print stay off in every mode.
        if (ParentTableName != ConnectorDataTable.ObjectName)
        {
            ((UIElement)FindName("DataSetButtonSave")).IsEnabled = false;
            ((UIElement)FindName("DataSetButtonPrint")).IsEnabled = false;
        }

        // ParentTableName falls back to the view's own object, so without a parent grid this
        // branch always applies and New is turned off.
        if (ParentTableName == ConnectorDataTable.ObjectName)
        {
            ((UIElement)FindName("DataSetButtonNew")).IsEnabled = false;
        }

        // The list is collected after all IsEnabled changes, so it reflects the final state; the
        // panel's children also include workflow buttons left from earlier calls.
        foreach (var button in StackPanelButtons.Children.OfType<VelrinexButton>().Where(IsButtonEnabled))
        {
            buttons.Add(button);
        }

        // RemoveAll drops buttons whose name is not in recentKeys, so only enabled buttons named
        // there stay. For example, enabled Save and Cancel with recentKeys holding only the Save
        // button's name leaves just Save. With no recent keys, every enabled button stays.
        if (recentKeys.Count > 0)
        {
            buttons.RemoveAll(IsButtonAllowed);
        }

        // Dimming must follow every IsEnabled change above, or a button would keep the opacity of
        // the previous mode.
        UpdateButtonState(FindName("DataSetButtonPrint"));
        UpdateButtonState(FindName("DataSetButtonCancel"));
        UpdateButtonState(FindName("DataSetButtonSave"));
        UpdateButtonState(FindName("DataSetButtonSaveAndClose"));
        UpdateButtonState(FindName("DataSetButtonDelete"));
        UpdateButtonState(FindName("DataSetButtonAttachments"));
        UpdateButtonState(FindName("DataSetButtonSaveAndNew"));
        UpdateButtonState(FindName("DataSetButtonNew"));
        UpdateButtonState(FindName("DataSetButtonCopy"));
        UpdateButtonState(FindName("DataSetButtonUndo"));
        UpdateButtonState(FindName("DataSetButtonRefresh"));
        UpdateButtonState(FindName("DataSetButtonEdit"));

        UpdateButtonPanel();

        // The follow-up and workflow buttons are only added while no record is being added or
        // edited.
        if (EditMode != eDataSetEditMode.None)
        {
            return;
        }

        if (string.Equals(ConnectorDataTable.ObjectName, "Neue Folgeposition anlegen"))
        {
            // This button and the workflow buttons are added after UpdateButtonPanel has run, so
            // this call does not dim them.
            var item = new VelrinexButton();

            StackPanelButtons.Children.Add(item);

            Entries.Add(new DesktopExtensionItem { Button = item });

            item.Margin = new Thickness(2);
            item.BorderThickness = new Thickness(0);
            item.BorderBrush = Brushes.Transparent;
            item.Height = 30;
            item.Width = 130;
            item.BorderBrush = (Brush)new BrushConverter().ConvertFromInvariantString("#FFD7D7D7");
            // The Tag carries the same text as the object name tested above, and the context menu
            // item copies this Tag.
            item.Tag = "Neue Folgeposition anlegen";
            // For example, a resource caption of Create follow-up and a Name field of Alpha gives
            // Create follow-up (Alpha); Trim drops blanks around the resource text.
            item.Content = Strings.CreateFollowUpPosition.Trim() + " (" +
                           Convert.ToString(ConnectorDataTable.Item("Name")) + ")";

            item.Click += ButtonCreateLead_Click;

            ContextMenu menu = new ContextMenu();

            var menuItem = new MenuItem
            {
                Header = Strings.AddToDesktop,
                Tag = item.Tag
            };

            menu.Items.Add(menuItem);

            item.ContextMenu = menu;

            menuItem.Click += OnMenuItemClicked;
        }

        // One button per allowed method; each call appends new buttons and handlers to the panel
        // and to Entries, so repeated calls in NoState add them again.
        foreach (var button in ConnectorDataTable.WorkflowStateMethods.Values.Select(CreateWorkflowButton))
        {
            // CreateWorkflowButton sets a border thickness but no brush, so the same grey as the
            // follow-up button is applied here.
            button.BorderBrush = (Brush)new BrushConverter().ConvertFromInvariantString("#FFD7D7D7");

            StackPanelButtons.Children.Add(button);

            Entries.Add(new DesktopExtensionItem { Button = button });

            // Clicks go to ButtonWorkflowState_Click, which reads the transition back from the Tag
            // set in CreateWorkflowButton.
            button.Click += ButtonWorkflowState_Click;

            ContextMenu menu = new ContextMenu();

            var menuItem = new MenuItem
            {
                Header = Strings.AddToDesktop,
                Tag = button.Tag
            };

            menu.Items.Add(menuItem);

            button.ContextMenu = menu;

            menuItem.Click += OnMenuItemClicked;
        }
    }

    /// <summary>
    /// Shows a data-set button's final IsEnabled state: a disabled button is dimmed, as the
    /// desktop's extension buttons are. A name that FindName does not find is passed as null and
    /// left alone.
    /// </summary>
    private void UpdateButtonState(object element)
    {
        if (element is UIElement button)
        {
            button.Opacity = button.IsEnabled ? 1d : 0.5;
        }
    }

    /// <summary>
    /// Wraps desktopExtensionItems; the setter swaps the whole collection, and ShowEditMode appends
    /// to whichever collection is current.
    /// </summary>
    private ObservableCollection<DesktopExtensionItem> Entries
    {
        get { return desktopExtensionItems; }
        set { desktopExtensionItems = value; }
    }

    /// <summary>
    /// Hides the first visible tool control when Add to desktop is chosen; the clicked menu item
    /// itself is not used. Enumerable.First throws InvalidOperationException when no control is
    /// visible, as after an earlier click has collapsed the only one.
    /// </summary>
    private void OnMenuItemClicked(object sender, RoutedEventArgs e)
    {
        var item = sender as MenuItem;
        var current = ToolButtons.First(b => b?.Visibility == Visibility.Visible);
        current.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Yields exactly one control, the button panel's user control, and the iterator runs again on
    /// each enumeration.
    /// </summary>
    private IEnumerable<UserControl> ToolButtons
    {
        get
        {
            yield return StackPanelButtonsUserControl;
        }
    }

    /// <summary>
    /// The object of the list the view was opened from: the parent grid's object (the grid works
    /// on the view's own table), else the view's own object.
    /// </summary>
    private string ParentTableName => ParentGrid?.ConnectorDataTable?.ObjectName ?? ConnectorDataTable.ObjectName;

    /// <summary>
    /// A button of the panel counts while it is enabled.
    /// </summary>
    private static bool IsButtonEnabled(VelrinexButton button)
    {
        return button.IsEnabled;
    }

    /// <summary>
    /// True for a button whose name is not among the recent keys.
    /// </summary>
    private bool IsButtonAllowed(VelrinexButton button)
    {
        return !this.recentKeys.Contains(button.Name);
    }

    /// <summary>
    /// Shows the final IsEnabled state of every button of the panel (a disabled one is dimmed).
    /// </summary>
    private void UpdateButtonPanel()
    {
        foreach (UIElement element in StackPanelButtons.Children)
        {
            UpdateButtonState(element);
        }
    }

    /// <summary>
    /// One button for a workflow transition the server offers for the record: it shows the
    /// transition's caption and carries the transition in its Tag.
    /// </summary>
    private VelrinexButton CreateWorkflowButton(cWorkflowStateMethod workflowStateMethod)
    {
        // MinWidth instead of a fixed Width lets a long caption widen the button; the tooltip
        // shows the target state.
        return new VelrinexButton
        {
            Margin = new Thickness(2),
            Height = 30,
            MinWidth = 130,
            BorderThickness = new Thickness(1),
            Content = workflowStateMethod.Caption,
            ToolTip = workflowStateMethod.NextStep,
            Tag = workflowStateMethod
        };
    }

    /// <summary>
    /// Moves the shown record on to the next state of the clicked transition on the server, then
    /// reads the record again.
    /// </summary>
    private async void ButtonWorkflowState_Click(object sender, RoutedEventArgs e)
    {
        // Any sender that is not a VelrinexButton tagged with a transition, including the
        // follow-up button with its text Tag, is ignored.
        if (sender is not VelrinexButton { Tag: cWorkflowStateMethod workflowStateMethod })
            return;

        // The reload waits for the server call, so the view reads the record after its state has
        // changed. An exception from either call escapes this async void handler.
        await Connector.DatabaseObjectSetWorkflowState(ConnectorDataTable.ObjectName, workflowStateMethod.NextStep, ActiveGUID, 100d);
        await LoadObjectAsync(ActiveGUID, CurrentSetting);
    }

    #endregion
}

#endregion
