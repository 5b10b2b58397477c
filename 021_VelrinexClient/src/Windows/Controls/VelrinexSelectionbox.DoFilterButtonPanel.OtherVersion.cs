/*
 * Filters the popup by calling ButtonPanel(false) on the grid's dispatcher thread and, when it
 * returns true, moving focus to the filter text box. DoFilter acts directly on the UI thread,
 * otherwise it marshals to DoFilterOnUiThread. Exceptions are logged.
 */
using Velrinex.Client.Common;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox
    {
        /// <summary>
        /// Being async void, callers never wait for it; the try also catches exceptions raised
        /// after the await, because execution resumes inside this method.
        /// </summary>
        private async void DoFilter()
        {
            try
            {
                if (ContentGrid.Dispatcher.CheckAccess())
                {
                    // A hidden or absent popup makes the call a no-op.
                    if (popupGrid != null && popupGrid.IsVisible)
                    {
                        if (await ButtonPanel(false))
                        {
                            FocusManager.SetFocusedElement(this, FiltertextBox);
                        }
                    }
                }
                else if (ContentGrid != null)
                {
                    // Invoke blocks this thread at Background priority, after input and render
                    // work, until DoFilterOnUiThread reaches its first await.
                    ContentGrid.Dispatcher.Invoke(DispatcherPriority.Background, new FilterCallback(DoFilterOnUiThread));
                }
            }
            catch(Exception e)
            {
                this.LogError(e, Get("DE.QAUE.PHELOPAM"));
            }
        }

        /// <summary>
        /// Unlike DoFilter, this path does not check popup visibility before calling ButtonPanel.
        /// </summary>
        private async void DoFilterOnUiThread()
        {
            try
            {
                if (ContentGrid.Dispatcher.CheckAccess())
                {
                    if (await ButtonPanel(false))
                    {
                        FocusManager.SetFocusedElement(this, FiltertextBox);
                    }
                }
                else
                {
                    // If reached off the UI thread, it re-dispatches itself so the work runs on
                    // the dispatcher.
                    ContentGrid.Dispatcher.Invoke(DispatcherPriority.Background, new FilterCallback(DoFilterOnUiThread));
                }
            }
            catch (Exception e)
            {
                this.LogError(e, Get("DE.KYSX.QOAEPQPX"));
            }
        }
    }
}
