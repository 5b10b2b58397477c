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
        public string FileOpen()
        {
            // Stays null when the user cancels or closes the dialog, since ShowDialog then returns
            // false or null.
            string file = null;
            // The dialog must be created and shown on the UI thread; Invoke blocks the calling
            // script thread until it closes, so the captured local is set before it is returned.
            Application.Current.Dispatcher.Invoke(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                if (dialog.ShowDialog() == true)
                {
                    file = dialog.FileName;
                }
            });
            return file;
        }

        public string FileOpen(string defaultExtension, string filter)
        {
            // Null on cancel, as in the parameterless overload.
            string file = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Filter uses the "Description|*.ext" pair syntax of the WPF dialog; a malformed
                // filter makes the setter throw inside Invoke, which rethrows on the caller.
                OpenFileDialog dialog = new OpenFileDialog { DefaultExt = defaultExtension, Filter = filter };
                if (dialog.ShowDialog() == true)
                {
                    file = dialog.FileName;
                }
            });
            return file;
        }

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

        public void Information(string title, string message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                WindowInformation window = new WindowInformation(message);
                window.Show();
            });
        }

        public IMediaService GetMediaService(ILuaEngine engine)
        {
            return null;
        }

        public void Logoff(ILuaEngine engine)
        {
            // Returns early without logging off when the check fails; otherwise the desktop logoff
            // finishes before the script engine is stopped, so the engine is still alive while the
            // UI reacts.
            if (!IsShowingWindow(engine, out LuaEngine luaEngine, out VelrinexDesktop velrinexDesktop,
                    returnWhenShowingThis: true, "<unreadable>"))
            {
                return;
            }

            velrinexDesktop.MainWindow.Logoff().ResultOnUi();
            // Stopping the engine last ends the calling script after logoff.
            luaEngine.Stop();
        }

        public void OpenApp(ILuaEngine engine, string appName)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop,
                    returnWhenShowingThis: true, "<unreadable>"))
            {
                return;
            }

            velrinexDesktop.doPopupMenuMethod(this,
                new Velrinex.Forms.PopupMenuDoMethodEventArgs { MethodName = appName }).ResultOnUi();
        }

        public ILuaTask OpenDetailFormAsync(ILuaEngine engine, string databaseName, string guid, string designName = "",
            string caption = null)
        {
            // Invoke returns the Task from OpenDetailFormInternal, which is awaited off the UI
            // thread so the dispatcher is not blocked while the form loads. If Application.Current
            // or its Dispatcher is null, the awaited value is null and awaiting it throws.
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                return await Application.Current?.Dispatcher?.Invoke(() =>
                {
                    return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: true,
                        caption: caption);
                });
            });
            var luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(task, luaEngine);
        }

        public object OpenDetailForm(ILuaEngine engine, string databaseName, string guid, string designName = "",
            string caption = null)
        {
            // Blocks until the form result is available; this overload always opens in a new tab.
            return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: true,
                caption: caption).ResultOnUi();
        }

        public object OpenDetailForm(ILuaEngine engine, string databaseName, string guid, string designName,
            bool openNewTab, string caption = null)
        {
            return OpenDetailFormInternal(engine, databaseName, guid, designName: designName, openNewTab: openNewTab,
                caption: caption).ResultOnUi();
        }

        public ILuaTask OpenDocumentAsync(ILuaEngine engine, string documentGuid, string objectName)
        {
            // Returns null instead of a task when the check fails, so Lua callers must handle a
            // nil result.
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    "<unreadable>"))
            {
                return null;
            }

            LuaEngine luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(DocumentPrinter.Instance.PrintDocument(velrinexDesktop, objectName,
                documentGuid), luaEngine);
        }

        public object OpenDocument(ILuaEngine engine, string documentGuid, string objectName)
        {
            if (!IsShowingWindow(engine, out LuaEngine _, out VelrinexDesktop velrinexDesktop, returnWhenShowingThis: true,
                    "<unreadable>"))
            {
                return null;
            }

            return DocumentPrinter.Instance.PrintDocument(velrinexDesktop, objectName,
                documentGuid).ResultOnUi();
        }

        public ILuaTask OpenDocumentAsBase64String(ILuaEngine engine, string documentGuid, string objectName)
        {
            // Unlike OpenDocumentAsync this does not check the desktop window and uses the
            // engine's own DocumentPrinter rather than the shared instance.
            LuaEngine luaEngine = (LuaEngine)engine;
            return LuaTask.RunAsLuaTask(luaEngine.DocumentPrinter.PrintDocumentAsBase64String(objectName,
                documentGuid), luaEngine);
        }

        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, object filter, string caption = null)
        {
            // A bool filter selects the onlyCurrentLevel overload and drops the caption, passing
            // null in its place.
            if (filter is bool onlyCurrentLevel)
            {
                return OpenListAsync(engine, databaseName, onlyCurrentLevel, null);
            }
            // Any non-string, non-bool filter, including null, is handed to OpenListInternal as
            // is; a string is treated as a list design name.
            if (!(filter is string))
            {
                var task2 = System.Threading.Tasks.Task.Run(async () =>
                {
                    return await Application.Current?.Dispatcher?.Invoke(() =>
                    {
                        return OpenListInternal(engine, databaseName, filter, caption);
                    });
                });
                LuaEngine luaEngine = (LuaEngine)engine;
                return LuaTask.RunAsLuaTask(task2, luaEngine);
            }
            // Resolves to the (engine, databaseName, listDesignName, variables, caption) overload
            // with variables omitted, so the caption argument is not forwarded.
            return OpenListAsync(engine, databaseName, (string)filter);
        }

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

            // Same routing as the async variant: the string becomes the design name and the
            // caption is not forwarded.
            return OpenList(engine, databaseName, (string)filter);
        }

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

        public object OpenList(ILuaEngine engine, string databaseName, string listDesignName, object variables,
            string caption = null)
        {
            return OpenListWithDesignInternal(engine, databaseName, listDesignName, variables, caption: caption).ResultOnUi();
        }

        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string caption = null)
        {
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                return await Application.Current?.Dispatcher?.Invoke(() =>
                {
                    // The caption is passed in the filter position and null as the caption,
                    // matching the synchronous OpenList below.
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

        public void Print(object text)
        {
            // Print is a no-op until PrintDelegate has been assigned.
            if (printCallback != null)
            {
                // The callback runs synchronously on the UI thread; the caller waits for it to
                // return.
                Application.Current.Dispatcher.Invoke(() => printCallback(text));
            }
        }

        /// <summary>
        /// Write-only; assigning null disables Print.
        /// </summary>
        public PrintDelegate PrintDelegate
        {
            set { printCallback = value; }
        }

        public string Prompt(string title, string message, string placeholder = "",
            bool usePlaceHolderForWhiteSpaceOrEmpty = false)
        {
            // The placeholder and usePlaceHolderForWhiteSpaceOrEmpty parameters are not passed to
            // the window. ShowDialog requires the calling thread to be the UI thread, as there is
            // no dispatcher hop here.
            WindowTextInput window = new WindowTextInput(title, message, null, Visibility.Collapsed, null, false);
            window.Owner = WindowHelper.GetMainWindow();
            window.ShowDialog();
            // Read after the modal window has closed.
            return window.Text;
        }

        public void Prompt(ILuaEngine engine, string title, string message, string callbackFunction)
        {
            string result =
                Prompt(title, message, usePlaceHolderForWhiteSpaceOrEmpty: false);

            // The named Lua function receives the entered text after the modal dialog returns.
            engine.Call(callbackFunction, result);
        }

        public string PromptPassword(string title, string message)
        {
            // Shown without an owner, unlike the text prompt.
            WindowPasswordInput window = new WindowPasswordInput(title, message);
            window.ShowDialog();
            return window.Password;
        }

        public void PromptPassword(ILuaEngine engine, string title, string message, string callbackFunction)
        {
            string result =
                PromptPassword(title, message);

            // The password is passed to the Lua callback as a plain string.
            engine.Call(callbackFunction, result);
        }
    }
}
