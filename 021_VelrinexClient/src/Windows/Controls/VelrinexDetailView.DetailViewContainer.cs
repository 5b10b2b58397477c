/*
 * Supplies the view's settings list, its teardown, its server-connector and Lua-container members,
 * and the ActiveControlChanged event. The SettingTypes list is built from the desktop menu's
 * checked tab form names. Dispose sets the isDisposing flag, stops the timers, unhooks the view's
 * own handlers, unregisters and unbinds the named controls, drops the references the view holds
 * and clears bindings on all collected elements. Any exception during teardown is logged and not
 * rethrown. Subscribers to ActiveControlChanged are added and removed with a compare-and-swap
 * loop, so concurrent changes to the handler list are not lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// A new list is built on each read, with one entry per checked tab form name, in the order
        /// they are returned. A name matched ordinally against one of the four MainForm constants
        /// gets the matching Tag; any other name leaves Tag at its default.
        /// </summary>
        public List<DatabaseObjectContainerSettingType> SettingTypes
        {
            get
            {
                var settings = new List<DatabaseObjectContainerSettingType>();
                var temp = DesktopMenu.GetCheckedTabFormsNames(this);
                foreach (var t in temp)
                {
                    var s = new DatabaseObjectContainerSettingType();
                    if (String.Equals(t, MainForm.CHRONIK, StringComparison.Ordinal))
                    {
                        s.Tag = SettingsConstants.OBJECTDESIGN;
                    }
                    else if (String.Equals(t, MainForm.DESIGN, StringComparison.Ordinal))
                    {
                        s.Tag = SettingsConstants.DESIGN;
                    }
                    else if (String.Equals(t, MainForm.LUA, StringComparison.Ordinal))
                    {
                        s.Tag = SettingsConstants.LUA;
                    }
                    else if (String.Equals(t, MainForm.PIVOTDESIGN, StringComparison.Ordinal))
                    {
                        s.Tag = SettingsConstants.COMPLEXVIEWDESIGN;
                    }
                    // The header is always the raw name, whether or not a Tag was matched.
                    s.Header = t;
                    settings.Add(s);
                }

                // With one name, that entry is the default. With names A, B and C, B (index 1) is
                // the default. With no names, the list is empty and has no default.
                if (temp.Count == 1)
                {
                    settings[0].Default = true;
                }
                else if (temp.Count > 1)
                {
                    settings[1].Default = true;
                }
                return settings;
            }
        }

        public bool Disposing => isDisposing;

        public void Dispose()
        {
            // A second call returns at once. The flag is set before any teardown, so Disposing
            // already reads true while it runs.
            if (isDisposing)
            {
                return;
            }

            try
            {
                isDisposing = true;

                // The timers go first, so no tick runs while the fields below are being cleared.
                DetachTimers();

                Loaded -= OnViewLoaded;
                PreviewKeyDown -= VelrinexDetailView_PreviewKeyDown;
                ActiveControlChanged -= ActiveControlChangedDeleteVariables;
                IsVisibleChanged -= UpdateDesignModeRibbon;

                // Each control's name is removed from the name scope and its bindings are cleared
                // before the list is dropped.
                foreach (var control in controls)
                {
                    UnregisterName(control.Name);
                    BindingOperations.ClearAllBindings(control);
                }
                controls = null;

                RemoveLogicalChild(layoutControl);
                Desktop = null;

                ConnectorDataTable?.Dispose();
                ConnectorDataTable = null;
                Connector = null;
                VelrinexFormControl = null;

                currentField = null;
                previousFocusedField = null;
                desktopMenu = null;

                DocumentationBrowser = null;
                this.DataContext = null;
                ParentWindow = null;
                base.Content = null;
                AttachmentsControl = null;

                selectionAdorner?.Dispose();

                fieldSelection?.Dispose();
                fieldSelection = null;

                // The bindings of the collected elements are cleared as well, then the temporary
                // list is emptied.
                var elements = this.CollectElements(true);
                foreach (var element in elements)
                {
                    BindingOperations.ClearAllBindings(element);
                }
                elements.Clear();

                // After this, SelectedGuids still returns a one-item list, holding the empty
                // string.
                ActiveGUID = string.Empty;
            }
            catch (Exception ex)
            {
                // A failing step skips the rest of the teardown. Because isDisposing stays true, a
                // later Dispose call does not retry it.
                this.Log(ex, ex.Message, true, LogLevel.Error, nameof(Dispose));
            }
        }

        /// <summary>
        /// Each timer is stopped, unhooked from its handler and nulled, and a null timer is
        /// skipped, so repeated calls do nothing further.
        /// </summary>
        private void DetachTimers()
        {
            if (firstTimer != null)
            {
                firstTimer.Stop();
                firstTimer.Tick -= FirstTimer_Tick;
                firstTimer = null;
            }
            if (focusTimer != null)
            {
                focusTimer.Stop();
                focusTimer.Tick -= TimerFocus_Tick;
                focusTimer = null;
            }
            if (closeTimer != null)
            {
                closeTimer.Stop();
                closeTimer.Tick -= CloseTimer_Tick;
                closeTimer = null;
            }
        }

        /// <summary>
        /// This is a plain wrapper over serverConnector, which Dispose sets to null.
        /// </summary>
        public IServerConnector Connector
        {
            get => serverConnector;
            set => serverConnector = value;
        }

        /// <summary>
        /// These explicit interface members forward to the class's own ConnectorDataTable and
        /// Desktop.
        /// </summary>
        IServerConnectorDataTable ILuaExtensionContainer.ConnectorDataTable => ConnectorDataTable;
        IParent ILuaExtensionContainerCore.Desktop => Desktop;
        /// <summary>
        /// LuaFactory and ObjectName are read through Desktop and ConnectorDataTable on each
        /// access, so they need those set. Dispose clears both.
        /// </summary>
        public ILuaFactory LuaFactory => Desktop.LuaFactory;
        public string ObjectName => ConnectorDataTable.ObjectName;

        /// <summary>
        /// Fetches the PluginActionController from Desktop and passes it a Refresh core action for
        /// this control, run on a thread-pool thread. The awaiting caller resumes once that call
        /// returns.
        /// </summary>
        async Task ILuaExtensionContainerCore.Refresh(bool forceRefresh)
        {
            await Task.Run(() => Desktop.GetValueOf<PluginActionController>(nameof(PluginActionController))
                .OnCoreAction(new Velrinex.Client.Common.Lua.Extensions.PluginAction()
                {
                    CoreDependingAction = Velrinex.Client.Common.ClientServerMessages.PluginCoreDependingAction.Refresh,
                    Control = this,
                }));
        }

        /// <summary>
        /// Each read gives a new one-element list holding the current ActiveGUID.
        /// </summary>
        public List<string> SelectedGuids => new List<string>() { ActiveGUID };

        [UsedByPlugins]
        public event EventHandler ActiveControlChanged
        {
            add
            {
                // Reads the current handler list, combines the new handler into it and swaps the
                // result in only if the field still holds what was read. If another thread changed
                // it in between, the loop retries with the newer list.
                EventHandler current = activeControlChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    var combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref activeControlChanged, combined, previous);
                }
                while (current != previous);
            }
            // This uses the same retry loop. Delegate.Remove drops the last occurrence of the
            // handler, and removing a handler that was never added leaves the list unchanged.
            remove
            {
                EventHandler current = activeControlChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    var reduced = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref activeControlChanged, reduced, previous);
                }
                while (current != previous);
            }
        }

        // The state Dispose lets go of, and the timers' handlers.

        /// <summary>
        /// The form control that shows the view's fields, while one is shown.
        /// </summary>
        public UIElement VelrinexFormControl { get; set; }

        /// <summary>
        /// The browser that shows the object's documentation, while one is open.
        /// </summary>
        public UIElement DocumentationBrowser { get; set; }

        /// <summary>
        /// The window the view is shown in when it is not on the desktop.
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// The control that lists the record's attachments, while one is shown.
        /// </summary>
        public UIElement AttachmentsControl { get; set; }

        /// <summary>
        /// The one-shot tick after design mode was switched on: the timer stops itself.
        /// </summary>
        private void FirstTimer_Tick(object sender, EventArgs e)
        {
            // The null-conditional skips the call when DetachTimers has already nulled the field.
            firstTimer?.Stop();
        }

        /// <summary>
        /// The one-shot tick after design mode was switched off: the timer stops itself.
        /// </summary>
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            // As with the first timer, a null field means the timer was already detached.
            closeTimer?.Stop();
        }
    }
}
