/*
 * Implements the Lua-facing user interface calls of a WPF desktop client: file dialogs, message
 * boxes, text and password prompts, logoff, opening apps, detail forms, lists and documents,
 * printing and loading indicators. Most calls that act on a desktop first resolve the script's
 * LuaEngine and VelrinexDesktop through IsShowingWindow, and return early with a log entry when
 * either is missing. Most open operations come in pairs: a blocking form that waits through
 * ResultOnUi, and an Async form that hands a task to LuaTask.RunAsLuaTask so the script receives
 * an ILuaTask. The async detail and list forms start on a thread-pool thread and marshal the
 * actual opening back onto the UI dispatcher. Print only forwards to a callback that must first be
 * set through the write-only PrintDelegate property.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Lua;

// ReSharper disable once CheckNamespace
namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        /// <summary>
        /// Runs the dialog synchronously on the UI thread through Dispatcher.Invoke, so a script
        /// thread can call it; returns the chosen path, or null when the user cancels or closes the
        /// dialog.
        /// </summary>
        public string FileOpen()
        {
            // Captured by the lambda and assigned only when the user confirms, so null is the "no
            // selection" result.
            string file = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // ShowDialog returns bool?; comparing with true treats both false and null as no
                // selection.
                if (dialog.ShowDialog() == true)
                {
                    file = dialog.FileName;
                }
            });
            return file;
        }

        /// <summary>
        /// Filter uses the WPF "Description|pattern" format, for example "Text files|*.txt|All
        /// files|*.*"; DefaultExt is added to a typed name that has no extension.
        /// </summary>
        public string FileOpen(string defaultExtension, string filter)
        {
            string file = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog { DefaultExt = defaultExtension, Filter = filter };
                if (dialog.ShowDialog() == true)
                {
                    file = dialog.FileName;
                }
            });
            return file;
        }

        /// <summary>
        /// Virtual so a subclass can supply its own dialog; the base returns a
        /// Controls.FileOpenDialog bound to the engine, with its button labelled by buttonText.
        /// </summary>
        public virtual IFileOpenDialog CreateFileOpenDialog(ILuaEngine engine, string buttonText)
        {
           return BuildFileOpenDialog(engine, buttonText);
        }

        private IFileOpenDialog BuildFileOpenDialog(ILuaEngine engine, string buttonText)
        {
            Controls.FileOpenDialog dialog = new Controls.FileOpenDialog(engine);
            dialog.ButtonText = buttonText;
            return dialog;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the calling thread stays blocked until the user
        /// closes the message box.
        /// </summary>
        public void Information(string title, string message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
            });
        }

        public IMediaService GetMediaService(ILuaEngine engine)
        {
            return null;
        }

        /// <summary>
        /// Does nothing beyond logging when the engine is not a LuaEngine or has no
        /// VelrinexDesktop; otherwise the engine is stopped only after the main window's logoff
        /// call has returned.
        /// </summary>
        public void Logoff(ILuaEngine engine)
        {
            if (!IsShowingWindow(engine, out LuaEngine luaEngine, out VelrinexDesktop velrinexDesktop,
                    returnWhenShowingThis: true, "<unreadable>"))
            {
                return;
            }

            velrinexDesktop.MainWindow.Logoff().WaitOnUi();
            luaEngine.Stop();
        }

        public void OpenApp(ILuaEngine engine, string appName)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop,
                    returnWhenShowingThis: true, "<unreadable>"))
            {
                return;
            }

            // The app name is passed as MethodName to the desktop's popup-menu handler, so it is
            // opened as if that menu entry had been chosen; ResultOnUi waits for the handler's
            // result.
            velrinexDesktop.doPopupMenuMethod(this,
                new Velrinex.Forms.PopupMenuDoMethodEventArgs { MethodName = appName }).ResultOnUi();
        }

        /// <summary>
        /// Task.Run leaves the caller's thread, Dispatcher.Invoke then calls OpenDetailFormInternal
        /// on the UI thread and returns its Task&lt;object&gt;, which is awaited; the outer task is
        /// wrapped for the script. This form always opens a new tab.
        /// </summary>
        public ILuaTask OpenDetailFormAsync(ILuaEngine engine, string databaseName, string guid, string designName = "",
            string caption = null)
        {
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                return await Application.Current?.Dispatcher?.Invoke(() =>
                {
                    return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: true,
                        caption: caption);
                });
            });
            // Direct cast: the engine must be a LuaEngine, or an InvalidCastException is thrown
            // here.
            var luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(task, luaEngine);
        }

        /// <summary>
        /// Blocking form of OpenDetailFormAsync; it also always opens the record in a new desktop
        /// page.
        /// </summary>
        public object OpenDetailForm(ILuaEngine engine, string databaseName, string guid, string designName = "",
            string caption = null)
        {
            return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: true,
                caption: caption).ResultOnUi();
        }

        /// <summary>
        /// With openNewTab false the detail view opens on the script's existing desktop instead of
        /// a new page.
        /// </summary>
        public object OpenDetailForm(ILuaEngine engine, string databaseName, string guid, string designName,
            bool openNewTab, string caption = null)
        {
            return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: openNewTab,
                caption: caption).ResultOnUi();
        }

        /// <summary>
        /// Returns null rather than an ILuaTask when the script has no desktop, so the Lua caller
        /// receives nil in that case.
        /// </summary>
        public ILuaTask OpenDocumentAsync(ILuaEngine engine, string documentGuid, string objectName)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    "<unreadable>"))
            {
                return null;
            }

            LuaEngine luaEngine = (LuaEngine)engine;
            // DownloadAndOpen mode; the resulting task is wrapped so the script can wait on it.
            return LuaTask.RunAsLuaTask(DocumentManagement.OpenDocument(velrinexDesktop.Connector, velrinexDesktop, objectName,
                documentGuid, DocumentManagement.OpenDocumentDownloadType.DownloadAndOpen), luaEngine);
        }

        public object OpenDocument(ILuaEngine engine, string documentGuid, string objectName)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    "<unreadable>"))
            {
                return null;
            }

            return DocumentManagement.OpenDocument(velrinexDesktop.Connector, velrinexDesktop, objectName,
                documentGuid, DocumentManagement.OpenDocumentDownloadType.DownloadAndOpen).ResultOnUi();
        }

        /// <summary>
        /// Uses the engine's own Connector rather than a desktop, so no IsShowingWindow check is
        /// made and this works without a desktop; the engine must still be a LuaEngine.
        /// </summary>
        public ILuaTask OpenDocumentAsBase64String(ILuaEngine engine, string documentGuid, string objectName)
        {
            LuaEngine luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(DocumentManagement.OpenDocumentBase64(luaEngine.Connector, objectName,
                documentGuid), luaEngine);
        }

        /// <summary>
        /// Dispatches on the runtime type of filter: a bool is forwarded as onlyCurrentLevel with
        /// no caption, any value that is not a string (a Lua table or null included) opens the list
        /// through OpenListInternal on the UI thread, and a string is forwarded to the
        /// three-argument overload.
        /// </summary>
        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, object filter, string caption = null)
        {
            if (filter is bool onlyCurrentLevel)
            {
                return OpenListAsync(engine, databaseName, onlyCurrentLevel, null);
            }
            if (!(filter is string))
            {
                var task = System.Threading.Tasks.Task.Run(async () =>
                {
                    return await Application.Current?.Dispatcher?.Invoke(() =>
                    {
                        return OpenListInternal(engine, databaseName, filter, caption);
                    });
                });
                LuaEngine luaEngine = (LuaEngine)engine;
                return LuaTask.RunAsLuaTask(task, luaEngine);
            }
            // Overload resolution picks OpenListAsync(engine, databaseName, string caption) here,
            // so the string filter is passed on as that method's caption parameter and the caption
            // argument of this call is not used.
            return OpenListAsync(engine, databaseName, (string)filter);
        }

        /// <summary>
        /// Blocking counterpart of OpenListAsync with the same dispatch on the type of filter; the
        /// non-string path waits through ResultOnUi.
        /// </summary>
        public object OpenList(ILuaEngine engine, string databaseName, object filter, string caption = null)
        {
            if (filter is bool onlyCurrentLevel)
            {
                return OpenList(engine, databaseName, onlyCurrentLevel, null);
            }

            if (!(filter is string))
            {
                return OpenListInternal(engine, databaseName, filter, caption).ResultOnUi();
            }

            return OpenList(engine, databaseName, (string)filter);
        }

        /// <summary>
        /// Async form of the design-based list: OpenListWithDesignInternal is started on the UI
        /// thread from a thread-pool task and the outer task is wrapped for the script.
        /// </summary>
        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string listDesignName, object variables,
            string caption = null)
        {
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                return await Application.Current?.Dispatcher?.Invoke(() =>
                {
                    return OpenListWithDesignInternal(engine, databaseName, listDesignName, variables, caption: caption);
                });
            });
            LuaEngine luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(task, luaEngine);
        }

        /// <summary>
        /// Blocking form; waits through ResultOnUi for the list returned by
        /// OpenListWithDesignInternal.
        /// </summary>
        public object OpenList(ILuaEngine engine, string databaseName, string listDesignName, object variables,
            string caption = null)
        {
            return OpenListWithDesignInternal(engine, databaseName, listDesignName, variables, caption: caption).ResultOnUi();
        }

        /// <summary>
        /// Async form with the same thread-pool then dispatcher pattern as the other list openers.
        /// </summary>
        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string caption = null)
        {
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                return await Application.Current?.Dispatcher?.Invoke(() =>
                {
                    return OpenListInternal(engine, databaseName, caption, null);
                });
            });
            LuaEngine luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(task, luaEngine);
        }

        public object OpenList(ILuaEngine engine, string databaseName, string caption = null)
        {
            return OpenListInternal(engine, databaseName, caption, null).ResultOnUi();
        }

        /// <summary>
        /// Silently does nothing while no callback is set; otherwise the callback runs
        /// synchronously on the UI thread with the raw object the script passed.
        /// </summary>
        public void Print(object text)
        {
            if (printCallback != null)
            {
                Application.Current.Dispatcher.Invoke(() => printCallback(text));
            }
        }

        /// <summary>
        /// Write-only: each assignment replaces the previous callback, and assigning null makes
        /// Print a no-op again.
        /// </summary>
        public PrintDelegate PrintDelegate
        {
            set { printCallback = value; }
        }

        /// <summary>
        /// Unlike FileOpen there is no dispatcher hop, so this must be called on the UI thread, as
        /// WPF requires for creating windows; the modal window is owned by the main window so it
        /// stays above it, and InputText is read after it closes.
        /// </summary>
        public string Prompt(string title, string message, string placeholder = "",
            bool usePlaceHolderForWhiteSpaceOrEmpty = false)
        {
            WindowTextInput window = new WindowTextInput(title, message, null, Visibility.Collapsed, null, false);
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
            return window.InputText;
        }

        /// <summary>
        /// Blocks for the modal prompt, then calls the Lua function named by callbackFunction with
        /// the entered text as its single argument.
        /// </summary>
        public void Prompt(ILuaEngine engine, string title, string message, string callbackFunction)
        {
            string result =
                Prompt(title, message, usePlaceHolderForWhiteSpaceOrEmpty: false);

            engine.Call(callbackFunction, result);
        }

        /// <summary>
        /// Modal password dialog created on the calling thread without an owner; returns InputText
        /// once the window closes.
        /// </summary>
        public string PromptPassword(string title, string message)
        {
            WindowPasswordInput window = new WindowPasswordInput(title, message);
            window.ShowDialog();
            return window.InputText;
        }

        /// <summary>
        /// Same pattern as the callback form of Prompt: wait for the dialog, then call the named
        /// Lua function with the result.
        /// </summary>
        public void PromptPassword(ILuaEngine engine, string title, string message, string callbackFunction)
        {
            string result =
                PromptPassword(title, message);

            engine.Call(callbackFunction, result);
        }

        /// <summary>
        /// Finds the engine and the desktop its script works on (the desktop page of its forms,
        /// else the desktop that started it). Returns returnWhenShowingThis when both are found;
        /// otherwise the message is logged under the caller's name and the opposite is returned.
        /// </summary>
        private bool IsShowingWindow(ILuaEngine engine, out LuaEngine luaEngine, out VelrinexDesktop velrinexDesktop,
            bool returnWhenShowingThis, string message,
            [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
        {
            // The as-cast yields null for engines of another type, which leads to the logging path
            // instead of an exception.
            luaEngine = engine as LuaEngine;
            // The desktop of the script's forms wins over the desktop that started the engine; a
            // value that is not a VelrinexDesktop becomes null.
            velrinexDesktop = (luaEngine?.LuaDesktop ?? luaEngine?.Desktop) as VelrinexDesktop;

            if (luaEngine != null && velrinexDesktop != null)
            {
                return returnWhenShowingThis;
            }

            // The caller name comes from CallerMemberName, so a failure in OpenDetailFormInternal
            // for database "Orders" logs "OpenDetailFormInternal: Orders".
            this.LogError($"{callerMemberName}: {message}");
            return !returnWhenShowingThis;
        }

        /// <summary>
        /// Opens the record guid of databaseName in a detail view (VelrinexDesktop.ShowDetailAsync):
        /// in a new desktop page under the caption when openNewTab is set, else on the script's
        /// desktop. Returns the detail view, or null when the script has no desktop. The design
        /// name is not looked up: the view opens with the object's own design.
        /// </summary>
        private async System.Threading.Tasks.Task<object> OpenDetailFormInternal(ILuaEngine engine, string databaseName,
            string guid, string designName, bool openNewTab, string caption)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    databaseName))
            {
                return null;
            }

            // A null or empty caption falls back to the database name, for example caption "" with
            // database "Orders" gives the header "Orders".
            string header = string.IsNullOrEmpty(caption) ? databaseName : caption;
            if (openNewTab)
            {
                // The new page replaces velrinexDesktop, so the detail view is shown inside that
                // page rather than on the original desktop.
                velrinexDesktop = await velrinexDesktop.OpenDesktopPageAsync(header, null);
            }

            VelrinexObject record = new VelrinexObject(databaseName, databaseName, header, true, guid);
            return await velrinexDesktop.ShowDetailAsync(record);
        }

        /// <summary>
        /// Opens the list of databaseName on the script's desktop (VelrinexDesktop.ShowObjectGridFilterAsync)
        /// under the caption; a Lua table filter becomes the list's filter (LuaMethods.ProcessFilter),
        /// any other value leaves the object's own filter. Returns the list, or null when the
        /// script has no desktop.
        /// </summary>
        private async System.Threading.Tasks.Task<object> OpenListInternal(ILuaEngine engine, string databaseName,
            object filter, string caption)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    databaseName))
            {
                return null;
            }

            string header = string.IsNullOrEmpty(caption) ? databaseName : caption;
            VelrinexObject listObject = new VelrinexObject(databaseName, databaseName, header, false);
            // Only a Lua table is turned into a filter; any other value, strings included, passes
            // null to ShowObjectGridFilterAsync.
            Velrinex.Database.cFilter listFilter = LuaEngine.IsLuaTable(filter) ? LuaMethods.ProcessFilter(filter) : null;
            return await velrinexDesktop.ShowObjectGridFilterAsync(listObject, true, listFilter);
        }

        /// <summary>
        /// Opens the list of databaseName with the list design listDesignName (read with
        /// DatabaseHelper.GetDataSetAsync) and the variables of the Lua table (name = value) on the
        /// script's desktop (VelrinexDesktop.ShowObjectGridAsync), under the caption.
        /// </summary>
        private async System.Threading.Tasks.Task<object> OpenListWithDesignInternal(ILuaEngine engine, string databaseName,
            string listDesignName, object variables, string caption)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    databaseName))
            {
                return null;
            }

            string header = string.IsNullOrEmpty(caption) ? databaseName : caption;
            VelrinexObject listObject = new VelrinexObject(databaseName, databaseName, header, false);

            // A null or empty design name skips the database lookup and passes a null design.
            Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel design = string.IsNullOrEmpty(listDesignName)
                ? null
                : await Velrinex.Client.Common.Helpers.DatabaseHelper.GetDataSetAsync(velrinexDesktop.Connector, databaseName, listDesignName);

            System.Collections.Generic.Dictionary<string, object> listVariables = null;
            // Variables that are not a Lua table leave listVariables null, so the list opens
            // without variables.
            if (LuaEngine.IsLuaTable(variables))
            {
                Velrinex.Client.Common.Lua.LuaInterfaces.ILuaTable variablesTable = LuaEngine.ConvertToILuaTable(variables);
                listVariables = new System.Collections.Generic.Dictionary<string, object>();
                foreach (object key in variablesTable.Keys)
                {
                    // Keys are converted with ToString, so a Lua key 1 becomes "1"; two keys with
                    // the same text overwrite each other and the last one enumerated wins.
                    listVariables[key.ToString()] = variablesTable[key];
                }
            }

            return await velrinexDesktop.ShowObjectGridAsync(listObject, true, false, design, header, listVariables);
        }

        /// <summary>
        /// With fullscreen set, this drives the desktop's busy indicator (StartSpinningWheel/StopSpinningWheel).
        /// Otherwise it uses the desktop's own show and collapse methods for the indicator in its tab.
        /// Show and hide calls should use the same fullscreen value, because the two paths are
        /// separate.
        /// </summary>
        public void ShowLoadingIndicator(ILuaEngine engine, bool show, bool fullscreen = false)
        {
            // The message passed is the method's own name, so a failure logs
            // "ShowLoadingIndicator: ShowLoadingIndicator".
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop dashboard, returnWhenShowingThis: true, nameof(ShowLoadingIndicator)))
            {
                return;
            }

            if (show)
            {
                if (fullscreen)
                {
                    // Fullscreen path; a later hide call with fullscreen false goes to
                    // CollapseLoadingInTab and leaves this indicator running.
                    dashboard.StartSpinningWheel();
                }
                else
                {
                    dashboard.ShowLoadingInTab();
                }
            }
            else
            {
                if (fullscreen)
                {
                    dashboard.StopSpinningWheel();
                }
                else
                {
                    // Passes null as the argument to CollapseLoadingInTab.
                    dashboard.CollapseLoadingInTab(null);
                }
            }
        }
    }
}
