/*
 * Carries out user-interface requests from Lua scripts on the UI thread. Each method wraps its
 * work in UIDispatcher.Invoke so WPF objects are created and shown on the dispatcher thread, and
 * passes results back through captured local variables. The file dialogs return the chosen path,
 * or null on cancel. OpenDesign runs on a worker task and awaits Platform_2, which opens the named
 * database, loads the design's field lists and builds a desktop control.
 */
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Lua.Controls;
using System;
using System.Threading.Tasks;
using Microsoft.Win32;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Database = Velrinex.Database.Database;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        /// <inheritdoc cref="IUserInterface.MessageBox(string)"/>
        public void MessageBox(string text)
        {
            UIDispatcher.Invoke(() =>
            {
                // Shows the text with the error icon; InfoThis differs only in using the
                // information icon.
                VelrinexMessageBox.Show(text, MessageBoxButton.OK, MessageBoxImage.Error, null, true);
            });
        }

        /// <inheritdoc cref="IUserInterface.OpenFileDialog"/>
        public string OpenFileDialog()
        {
            // Stays null when the user cancels, because the lambda assigns it only on a true
            // result.
            string fileName = null;

            UIDispatcher.Invoke(() =>
            {
                OpenFileDialog dialog = new ();

                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as cancel.
                if(dialog.ShowDialog() == true)
                {
                    fileName = dialog.FileName;
                }
            });

            return fileName;
        }

        /// <inheritdoc cref="IUserInterface.OpenFileDialog"/>
        public string OpenFileDialog(string filter, string title)
        {
            string fileName = null;

            UIDispatcher.Invoke(() =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // The filter must use "Description|pattern" pairs, or the setter throws.
                dialog.Filter = filter;
                dialog.Title = title;

                if (dialog.ShowDialog() == true)
                {
                    fileName = dialog.FileName;
                }
            });

            return fileName;
        }

        public void InfoThis(string text)
        {
            UIDispatcher.Invoke(() =>
            {
                VelrinexMessageBox.Show(text, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            });
        }

        public Task<object> OpenDesign(ILuaEngine engine, string guid, string databaseName, string designName, string caption)
        {
            return Task.Run(async () =>
            {
                object result = null;

                // Invoke<Task> returns the Task of the async lambda, so awaiting it waits for
                // Platform_2 to finish, not just for the lambda to start.
                await UIDispatcher.Invoke<Task>(async () =>
                {
                    result = await Platform_2(engine, guid, databaseName, designName, true, caption);
                });

                return result;
            });
        }

        private async Task<object> Platform_2(ILuaEngine engine, string guid, string databaseName, string designName, bool openInNewTab, string caption)
        {
            VelrinexDesktop o = null;
            if (o == null) {
                // With no caption the design name is used, so design "Orders" gets the tab title
                // "Orders".
                if ( caption == null) {
                    caption = designName;
                }

                
                var settingObject = new SettingObjectModel(caption);
                
                if (guid == null || guid == "") {
                    guid = "gui:new";
                }

                settingObject.GUID = guid;
                settingObject.Database = engine.Database;
                Database database = await WpfApp.DatabaseHandler.OpenByNameAsync(databaseName);
                // The design name doubles as the view name in the opened database.
                settingObject.FieldLists = await database.ViewAsync(designName);

                await WpfApp.Dispatcher.Invoke(new Func<Task>(async () => {
                    Windows.Controls.VelrinexDesktop desktop = new Windows.Controls.VelrinexDesktop(settingObject);

                    // OpenDesign passes true, so the desktop goes into a new tab and o stays null;
                    // only false returns the control itself.
                    if (openInNewTab == false)
                        o = desktop;
                    else
                        WpfApp.CurrentPage.mainTab.AddTab(caption, desktop, (ThreadType) Enum.Parse(typeof(ThreadType), designName));
                }));
            }

            return o;
        }
    }
}
