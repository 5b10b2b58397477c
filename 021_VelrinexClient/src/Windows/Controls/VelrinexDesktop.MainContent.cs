/*
 * Hosts one swappable main content element and a busy indicator for the desktop. Content changes
 * go through SetMainContent, which assigns MainContent (raising a property-change notification
 * when the reference differs) and can then refresh the new element. The busy indicator follows a
 * start, update, stop sequence: update and stop run through the dispatcher, while start sets the
 * indicator directly on the calling thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        #region private fields

        /// <summary>
        /// Backing field for MainContent; null until content is first assigned.
        /// </summary>
        UIElement currentElement;

        #endregion

        #region ctors

        public VelrinexDesktop()
        {
            InitializeComponent();
        }

        #endregion

        public async Task SetMainContent(UIElement newElement, bool refreshNewElement=false)
        {
            var uiElement = MainContent;
            // Refresh is considered only when content already existed and a different instance
            // replaces it, so the first assignment or re-setting the same element never refreshes.
            var shouldRefresh = uiElement != null &&
                                !ReferenceEquals(uiElement, newElement);

            MainContent = newElement;

            if (shouldRefresh && refreshNewElement)
            {
                // IPage takes precedence: an element implementing both interfaces is refreshed and
                // its Context is not awaited.
                if (newElement is IPage page)
                {
                    await page.Refresh();
                }
                else if(newElement is IHasContext hasContext)
                {
                    await hasContext.Context;
                }
            }
        }

        #region UIElement Properties

        public UIElement MainContent
        {
            get => currentElement;
            set
            {
                // Compared by reference, so reassigning the same element raises no notification.
                if (currentElement != value)
                {
                    currentElement = value;
                    OnPropertyChanged(nameof(MainContent));
                }
            }
        }

        #endregion

        #region IParent Implementation

        public void StartSpinningWheel()
        {
            busyIndicator.Content = System.Windows.Input.Cursors.Wait;
            busyIndicator.BusyContent = System.Windows.Input.Cursors.Wait;
            busyIndicator.IsBusy = true;
            busyIndicator.SetSpinVisible(true);
        }

        public void UpdateSpinningWheel(int fortschritt, string text)
        {
            // Marshalled through the dispatcher so progress can be reported from non-UI threads.
            Dispatcher.Invoke(() =>
            {
                // Progress is read as steps out of 20 with integer division: 5 gives 25%, 3 gives
                // 15%, 21 gives 105%.
                busyIndicator.BusyContent = $"{text} ({fortschritt * 100 / 20}%)";
            });
        }

        public void StopSpinningWheel()
        {
            try
            {
                // Returning once shutdown starts avoids dispatching onto a dispatcher that is
                // going away.
                if (Dispatcher.HasShutdownStarted)
                {
                    return;
                }

                Dispatcher.Invoke(() =>
                {
                    busyIndicator.Content = null;
                    busyIndicator.BusyContent = null;
                    busyIndicator.IsBusy = false;
                    busyIndicator.SetSpinVisible(false);
                });
            }
            catch (Exception ex)
            {
            }

        }

        #endregion

    }
}
