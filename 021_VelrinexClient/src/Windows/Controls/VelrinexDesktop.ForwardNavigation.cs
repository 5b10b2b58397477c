/*
 * Keeps the desktop's forward navigation, search box and bread crumb in step, and lets the desktop
 * close as a parent. Plugins subscribe through GoForwardEmbedded, and ButtonForward_Click raises
 * that same delegate. WireControls finds named parts inside the input box's template and hooks its
 * key, focus-loss and button handlers to the refresh handlers. RefreshBreadCrumbTitle copies the
 * current tab header caption onto the last bread crumb item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region public fields

        [UsedByPlugins]
        public event RoutedEventHandler GoForwardEmbedded
        {
            // Handlers go into changeFilterHandler, the delegate ButtonForward_Click invokes, so
            // subscribing here is how a plugin reacts to the forward button.
            add { changeFilterHandler += value; }
            remove { changeFilterHandler -= value; }
        }

        #endregion

        public TextBox FilteringTextBox
        {
            // Returns TextBoxSearchV2 itself, so callers work on the live control.
            get { return TextBoxSearchV2; }
        }

        public void ClearSearchBoxText(bool disableRefresh = false)
        {
            // With disableRefresh the focusing flag is false while the text is emptied and is then
            // set to true, not restored to its earlier value; without it the flag is left alone.
            if (disableRefresh)
                focusing = false;
            TextBoxSearchV2.Text = string.Empty;
            if (disableRefresh)
                focusing = true;
        }

        private void WireControls(object sender, RoutedEventArgs e)
        {
            // Each lookup runs only while its field is null, so repeated calls do not attach
            // handlers twice, and a part not yet found is looked up again next time.
            if (inputBox == null)
            {
                // FindName only finds parts once TextBoxInput's template has been applied; before
                // that it returns null.
                inputBox = TextBoxInput.Template.FindName("TextBoxInput", TextBoxInput) as TextBox;
                if (inputBox != null)
                {
                    inputBox.KeyDown   += OnKeyDown;
                    inputBox.LostFocus += OnRefreshRequested;
                }
            }
            if (clearButton == null)
            {
                clearButton = TextBoxInput.Template.FindName("ButtonClear", TextBoxInput) as Button;
                if (clearButton != null)
                    clearButton.Click += OnUnloadRefresh;
            }
            if (quickButton == null)
            {
                quickButton = TextBoxInput.Template.FindName("ButtonQuick", TextBoxInput) as Button;
                if (quickButton != null)
                    quickButton.Click += OnRefreshNeeded;
            }
        }

        private async void ButtonForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Log("entered.");
                // With no subscribers the click only logs; an exception from any handler is caught
                // and shown.
                changeFilterHandler?.Invoke(this, new RoutedEventArgs());
            }
            catch (Exception exception)
            {
                ClientMethods.ShowException(this, exception, NameLookup.Get(111324));
            }
        }

        public void RefreshBreadCrumbTitle()
        {
            // Guards the Count - 1 index below against an empty list.
            if (BreadCrumb.TagList.Count < 1)
            {
                this.LogWarning("No bread crumb items available.", null, "RefreshBreadCrumbTitle");
                return;
            }
            string buttonContent = GetTabHeaderCaption();
            // A null caption leaves the item unchanged; with three items, index 2 is updated.
            if (buttonContent != null)
                BreadCrumb.TagList[BreadCrumb.TagList.Count - 1].Caption = buttonContent;
        }

        #region implementation of "IParent"

        /// <summary>
        /// jumpToParentTab and closeAllElements are not passed on; the shown element is always closed
        /// with a jump to its parent, which is refreshed when refreshParentData is set.
        /// </summary>
        public async Task<bool> CloseActualTab(bool jumpToParentTab, bool closeAllElements, bool refreshParentData = false)
        {
            // MainContent is closed with fixed arguments; only refreshParentData is passed
            // through.
            return await this.CloseElement(MainContent, null, false, true, refreshParentData);
        }
        #endregion

        #region viewmodels

        #endregion
    }
}
