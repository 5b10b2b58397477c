using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
    public void RestoreFocus()
    {
        // Only a detail view as content gets its focus restored; for any other content this does
        // nothing.
        if (this.MainContent is not VelrinexDetailViewEx contentPlaceHolder)
        {
            return;
        }

        // The first focusable child found in the detail view restores its own focus; if none
        // exists, the detail view itself takes focus.
        IFocusableElement? lastFocusedElement = contentPlaceHolder.FindVisualChildren<DependencyObject>().OfType<IFocusableElement>().FirstOrDefault();

        if (lastFocusedElement is not null)
        {
            lastFocusedElement.Focus();
        }
        else
        {
            contentPlaceHolder.Focus();
        }
    }

    [UsedByPlugins]
    public event RoutedEventHandler? GoBackEmbedded
    {
        add { _routedHandler += value; }
        remove { _routedHandler -= value; }
    }

    [UsedByPlugins]
    public event RoutedEventHandler? RefreshButtonClicked
    {
        add { designClickHandler += value; }
        remove { designClickHandler -= value; }
    }

    private async void ButtonBackward_Click(object sender, RoutedEventArgs e)
    {
        await BreadCrumbGoBackOneLevelAfterAttachingObject();
    }

    /// <summary>
    /// focuses the searchbox
    /// </summary>
    public void FocusTextBoxSearchV2()
    {
        TextBoxSearchV2.Focus();

        // UpdateLayout runs after Focus so the layout is current before the search text is
        // selected.
        UpdateLayout();

        // The existing search text is selected only when the menu is the current content, so
        // typing replaces it there; other content leaves the text and caret as they are.
        if (this.MainContent is DesktopMenu)
        {
            TextBoxSearchV2.SelectAll();
        }
    }

    /// <summary>
    /// Is raised when the control gets loaded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void User_Loaded(object sender, RoutedEventArgs e)
    {
        RefreshActionButton();
    }

    /// <summary>
    /// if it gets opened then the UI show elements to change the settings. The main idea of this property
    /// is to support the designer who can make changes directly on the ui and can save the changes by
    /// clicking done.
    /// </summary>
    public bool IsSettingsShown
    {
        get
        {
            // The settings mode is kept in the same field as the search state, so setting one also
            // sets the other.
            return isSearchActive;
        }
        set
        {
            isSearchActive = value;
        }
    }

    /// <summary>
    /// shows the settings view. Which can contain anything, in the current version in contains a list with all
    /// available colors to export the users current theme.
    /// </summary>
    public void ShowSettings()
    {
        // cast the content to a correct interface
        IDesktopUserControlWithSettings? userControlWithDesignerSettings = this.MainContent as IDesktopUserControlWithSettings;

        if (userControlWithDesignerSettings is not null)
        {
            // call a method in the child if it exists to configure the settings view.
            userControlWithDesignerSettings.ShowSettings();
        }

        // hide other controls
        IsSettingsShown = true;
    }

    /// <summary>
    /// determines if the control has further settings
    /// </summary>
    /// <returns></returns>
    public bool HasDesignSettings()
    {
        // check if the element exists
        if (this.MainContent is IDesktopUserControlWithSettings)
        {
            // return the result of the child element
            return true;
        }
        else
        {
            // there is no child with settings
            return false;
        }
    }

    /// <summary>
    /// Is called before a "list" is loaded, this method could be intercepted by plugins to show a different UI
    /// for standard lists, such as the calendar.
    /// </summary>
    /// <param name="objectName">object definition name</param>
    /// <returns>if the result is true, then the default dashboard will be configured, if the result is false, the action
    /// will be canceled and the dashbboard will not be configured.</returns>
    public async Task<bool> DoBeforeShowList(object sender, string objectName)
    {
        // The plugins get the EventBeforeShowList of the object; one that sets Handled cancels
        // the default list. With no plugin handling it, the default list is always shown.
        return !await RaiseEventBeforeShowList(objectName);
    }

    /// <summary>
    /// if somewhere on the ui is clicked the main idea is to set keyboard focus to the last focused
    /// data grid.
    /// </summary>
    private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (this.MainContent is VelrinexGrid dataTable)
        {
            // Only a grid as content gets focus on a mouse press; other content is left alone.
            dataTable.Focus();
        }
    }

    private void OnPlaceholderClick(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// triggers the change of the client.
    /// </summary>
    public void FireChangeClient()
    {
        changeClientHandler?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// updates the visibility of the action buttons.
    /// </summary>
    public void RefreshActionButton()
    {
        // MainContent is read twice; a grid or a detail view as the current content
        // both take the collapse path.
        if (this.MainContent is VelrinexGrid || this.MainContent is VelrinexDetailViewEx)
        {
            IEnumerable<VelrinexCommand> commands = ButtonBarStatic.Items.OfType<VelrinexCommand>();

            // Only commands whose Text starts with "!" are collapsed while a grid or detail view
            // is shown; commands without that prefix keep their visibility.
            foreach (VelrinexCommand command in commands.Where(c => c.Content is string text && text.StartsWith("!")))
            {
                command.Visibility = Visibility.Collapsed;
            }

            // Returning here skips the branch below, so on a grid or detail view no "!!" command
            // is made visible again.
            return;
        }

        IEnumerable<VelrinexCommand> largeButtons = ButtonBarStatic.Items.OfType<VelrinexCommand>();

        // The check here needs "!!", so a command starting with a single "!" that was collapsed
        // above stays collapsed after the grid or detail view is replaced by other content.
        foreach (VelrinexCommand largebutton in largeButtons.Where(c => c.Content is string text && text.StartsWith("!!")))
        {
            largebutton.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// closes the settings bar of the desktop.
    /// </summary>
    public void CloseDesktopSettingsBar()
    {
        // The settings bar is closed by raising the back handler with a new RoutedEventArgs that
        // has no routed event set, so subscribers should not rely on its source or event.
        backClickHandler?.Invoke(this, new RoutedEventArgs());
    }

    private void OnLayoutChanged(object sender, RoutedEventArgs e)
    {
        InvalidateVisual();
    }

}
