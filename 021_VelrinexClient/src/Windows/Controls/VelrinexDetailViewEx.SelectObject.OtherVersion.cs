/*
 * Runs the detail view's startup loading and its switch to a newly selected object, with
 * initialization and selection logging failures instead of rethrowing them. Selecting first saves
 * pending edits under the busy indicator, then shows the sender only when no edit is active and it
 * differs from the current content. A session-stored text can also be sent as a request after
 * entering edit mode.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        /// Being async void, an escaping exception would go straight to the caller's
        /// synchronization context, so every failure is caught and logged here.
        /// </summary>
        private async void StartInitialization()
        {
            try
            {
                await BusyIndicator.RunAsync(InitializeAsync, true);
            }
            catch (Exception tException)
            {
                ClientLogExtensions.Log(this, tException, null, true, LogLevel.Error);
            }
        }

        private async void SelectObject(object sender)
        {
            ClientLogExtensions.LogDebug(this, "SelectObject started", null);
            // A call arriving while an earlier selection awaits its save returns here, because the
            // flag stays set across that await.
            if (isSelectionMode)
            {
                ClientLogExtensions.LogDebug(this, "SelectObject skipped, selection already running", null);
                return;
            }

            isSelectionMode = true;

            try
            {
                if (IsModified)
                {
                    await BusyIndicator.RunAsync(SaveAsync, true);
                }
            }
            catch (Exception tException)
            {
                // A failed save is only logged; selection still continues below.
                ClientLogExtensions.Log(this, tException, "SelectObject save failed", true, LogLevel.Error);
            }

            try
            {
                if (EditMode == eDataSetEditMode.None && !IsInEditMode && !Equals(sender, currentContent))
                {
                    ShowObject(sender);
                }
            }
            catch (Exception tException)
            {
                ClientLogExtensions.Log(this, tException);
            }

            // Both blocks above catch their exceptions, so this reset is reached even when saving
            // or showing fails.
            isSelectionMode = false;
        }

        private async Task ApplyStoredTextAsync()
        {
            var tValue = SessionStore.GetValue("StoredText");
            // A null or non-string value leaves the view unchanged.
            if (tValue is string)
            {
                ShowEditMode();
                await SendRequestAsync(CurrentObjectID, tValue as string, false);
            }
        }
    }
}
