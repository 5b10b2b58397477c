/*
 * Handles the desktop's search boxes, its periodic list refresh and the first load of the list
 * shown, and exposes events that plugins subscribe to. A 400 ms DispatcherTimer re-reads the
 * active list in the background, but only when no list change is being handled, content is shown
 * and no load holds the desktop. Typing in a focused search box goes to MakeDoSearch, with a flag
 * that depends on a trailing '*' or the Ctrl key; clearing the box empties the filter text and
 * reloads through Filter. The three plugin events keep their handlers in fields updated with a
 * lock-free compare-exchange loop, so subscribing from several threads loses no handler.
 */
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using System;
using Velrinex.Client.Common.Logging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Utils;
using System.Threading.Tasks;
using Velrinex.Client.Common.IO;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Reads and writes the field focusing; TextBoxSearch_TextChanged sets it before handling a
        /// change and clears it on most of its exit paths.
        /// </summary>
        public bool DoTextChanged
        {
            get { return focusing; }
            set { focusing = value; }
        }

        /// <summary>
        /// The record a detail view asks for is opened in a further detail view on this desktop.
        /// </summary>
        private async void MyDetailView_ShowDetailView(object sender, DetailViewEventArgs e)
        {
            // The sending detail view and the parent key and field name are passed on, so the new
            // view can be tied to the record it came from.
            await ShowDetailAsync(e.Object, e.ParentGUID, e.ParentGUIDFieldName, sender, forceCreateNew: e.ForceCreateNew);
        }

        private async void MyDetailView_CloseMe(object sender, CloseMeEventArgs e)
        {
            // The sender is cast with as, so a sender that is not a UIElement reaches CloseElement
            // as null.
            await CloseElement(sender as UIElement, false, e.JumpToParentTab);
        }

        public void FireChangeEmbeddedControl(FrameworkElement control)
        {
            // Copying the field to a local first means a handler removed on another thread between
            // the null check and the call cannot cause a call on null.
            RoutedEventHandler? myEvent = embeddedControlChanged;
            if (myEvent == null)
                return;

            myEvent(control, new RoutedEventArgs());
        }
        /// <summary>
        /// Each accessor reads the current delegate, builds the combined or reduced one, and
        /// CompareExchange stores it only if the field still holds what was read; if another thread
        /// changed it meanwhile, the loop retries with the new value.
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler ChangeEmbeddedControl
        {
            add
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = embeddedControlChanged!;
                    beforeEvent = (RoutedEventHandler)Delegate.Combine(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref embeddedControlChanged, beforeEvent, origEvent));
            }
            remove
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = embeddedControlChanged!;
                    beforeEvent = (RoutedEventHandler)Delegate.Remove(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref embeddedControlChanged, beforeEvent, origEvent));
            }
        }
        /// <summary>
        /// Uses the same retry pattern, keeping its handlers in actionHandler.
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler ShowWaitingDialog
        {
            add
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = actionHandler!;
                    beforeEvent = (RoutedEventHandler)Delegate.Combine(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref actionHandler, beforeEvent, origEvent));
            }
            remove
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = actionHandler!;
                    beforeEvent = (RoutedEventHandler)Delegate.Remove(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref actionHandler, beforeEvent, origEvent));
            }
        }
        
        /// <summary>
        /// Uses the same retry pattern, keeping its handlers in navigateHandler.
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler CollapseWaitingDialog
        {
            add
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = navigateHandler!;
                    beforeEvent = (RoutedEventHandler)Delegate.Combine(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref navigateHandler, beforeEvent, origEvent));
            }
            remove
            {
                RoutedEventHandler origEvent;
                RoutedEventHandler beforeEvent;
                do
                {
                    origEvent = navigateHandler!;
                    beforeEvent = (RoutedEventHandler)Delegate.Remove(origEvent, value);
                }
                while (origEvent != System.Threading.Interlocked.CompareExchange(ref navigateHandler, beforeEvent, origEvent));
            }
        }
        /// <summary>
        /// Creating a new detail record and opening an existing one both go through ShowDetails
        /// with the same arguments.
        /// </summary>
        private async void MyGrid_NewDetailRecord(object sender, GridDetailObjectEventArgs e)
        {
            await ShowDetails(sender, e);
        }

        private async void MyGrid_ShowDetailRecord(object sender, GridDetailObjectEventArgs e)
        {
            await ShowDetails(sender, e);
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // The handler only acts on the load of the list shown.
            if (!Equals(sender, ActiveGrid))
                return;

            PrepareView();

            ServerConnectorDataTable? dataTable = ActiveGrid.ConnectorDataTable;
            cFilter? filter = dataTable?.Filter;
            if (filter == null)
                return;

            // While a load holds the desktop, the list keeps its current filter.
            if (InputLocked())
                return;

            ApplyFilter(ActiveGrid, filter);

            // Search initialisation runs on the first completed load, and only when the search box
            // is empty. The earlier returns leave hasViewLoaded false, so this first-time step can
            // still happen on a later load.
            if (!hasViewLoaded && SearchBox.Text == string.Empty)
            {
                isInitialized = true;
                InitializeSearch();
            }

            hasViewLoaded = true;
        }

        /// <summary>
        /// The timer is created and its Tick handler attached only once, so repeated calls never
        /// add duplicate handlers. On a later call, Stop followed by Start restarts the 400 ms
        /// countdown.
        /// </summary>
        private void InitializeRefreshTimer()
        {
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
            }
            else
            {
                refreshTimer = new DispatcherTimer();
                refreshTimer.Tick += TimerRefreshGrid_Tick;
                // TimeSpan(days, hours, minutes, seconds, milliseconds) gives 400 ms.
                // DispatcherTimer ticks run on the UI dispatcher.
                refreshTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);
            }

            refreshTimer.Start();
        }

        public async Task Filter()
        {
            // The list shown reads its records again with its current filter and quick-search text.
            VelrinexGrid grid = ActiveGrid;
            if (grid != null)
                await grid.ApplyFilterAsync(grid.CurrentFilter, grid.OriginalFiltertext, false, false);
        }

        private async void TimerRefreshGrid_Tick(object? sender, EventArgs e)
        {
            // Refreshes are skipped while a list change is being handled, and also while the
            // desktop shows nothing or a load holds it.
            if (dealingWithListChange)
                return;
            VelrinexGrid myGrid;
            // MainContent null means the desktop shows nothing, so there is no list to refresh.
            if (MainContent == null)
                return;
            if (InputLocked())
                return;

            // The list shown, or the active list of the detail view shown (ActiveGrid).
            myGrid = ActiveGrid;

            //use background thread to refresh grid
            if (myGrid != null)
                await myGrid.RefreshMultithreaded(false);
        }

        public void SetTextBoxSearchV2Text(string text)
        {
            // Setting Text raises TextChanged, but TextBoxSearch_TextChanged ignores it unless one
            // of the search boxes has focus. The caret goes after the last character, for example
            // to index 3 for "abc".
            TextBoxSearchV2.Text = text;
            TextBoxSearchV2.CaretIndex = text.Length;
        }

        private async void TextBoxSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Only changes made while a search box has focus are treated as user input; text set
            // in code on an unfocused box is ignored.
            if (!this.TextBoxSearch.IsFocused && !this.TextBoxSearchV2.IsFocused)
                return;
            
            DoTextChanged = true;
            TextBox textbox;
            if (sender is TextBox)
            {
                textbox = (TextBox)sender;
            }            
            else return;

            if (textbox == null)
                return;

            // Empty text with Ctrl held does nothing. Without Ctrl, the filter text is cleared and
            // the list is read again through Filter.
            if (String.IsNullOrEmpty(textbox.Text))
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    return;
                }
                else if(DoTextChanged)
                {
                    ActiveGrid?.SetFilterText(string.Empty);
                    DoTextChanged = false;
                    await Filter();
                    return;
                }
                else
                {
                    return;
                }
            }
            else if (textbox.Text.Last<Char>() == '*')
            {
                MakeDoSearch(textbox, false);
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                MakeDoSearch(textbox, false);
            }
            else
            {
                MakeDoSearch(textbox, true);
            }

            DoTextChanged= false;
        }

        private double CalculateExpectedInputForm()
        {
            // Copies the search text into measureTextBlock and returns that block's ActualWidth
            // after an Arrange call on an empty Rect.
            measureTextBlock.Text = TextBoxSearch.Text;
            Rect rect = new Rect();
            measureTextBlock.Arrange(rect);
            return measureTextBlock.ActualWidth;
        }

        private void UpdateMenuVisibility()
        {
            // Only a DesktopMenu as main content has its selection cleared; any other content is
            // left unchanged.
            if (this.MainContent is not Velrinex.Client.Windows.Controls.DesktopMenu)
                return;

            ((Velrinex.Client.Windows.Controls.DesktopMenu)this.MainContent).SelectedItem = null;
        }
    }
}
