/*
 * Routes a print-menu selection to print, design, delete or export actions. Menu_Click logs an
 * entry, closes the sending popup menu if there is one, and casts the event's type to PrintType.
 * It then compares the item name against looked-up strings, either whole or as a fixed-length
 * prefix, and passes what remains with a true or false flag to PrintAsync, DesignAsync or
 * DeleteDesign. One prefix instead loads a print-label plugin through the connection, adds it to
 * Plugins and runs it. Exceptions are logged and shown in a message box, and a closing log entry
 * follows either way.
 */
namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    using DevExpress.Xpf.Core;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Forms;
    using System;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class DesktopPrintManager
    {
        /// <summary>
        /// This is an async void handler, so every awaited call sits inside the try and failures
        /// surface through the catch rather than leaving the handler.
        /// </summary>
        public async void Menu_Click(object sender, PrintMenuItemEventArgs e)
        {
            this.LogInfo(NameLookup.GetString(231414), null, NameLookup.GetString(231490));

            try
            {
                // The popup is closed before dispatching, so it is already closed even if the
                // action below throws.
                if (sender is VelrinexPopupMenu popupMenu)
                    popupMenu.ClosePopup();

                // Values that match no case below do nothing beyond the two log entries.
                var type = (PrintType)e.Type;
                var name = e.Name;

                switch (type)
                {
                    case PrintType.Print:
                    case PrintType.Preview:
                    case PrintType.EMail:
                    case PrintType.EMailTIFF:
                        // Checks run in order: an empty name, then a 6-character prefix (flag
                        // true), a 13-character prefix (plugin), a 5-character prefix (flag
                        // false), then the whole name. Each length test keeps Substring from
                        // throwing on short names. For example, a 9-character name that begins
                        // with the 6-character prefix passes its last 3 characters to PrintAsync
                        // with true.
                        if (name == "")
                            await this.PrintAsync(name, type, false);
                        else if (name.Length >= 6 && name.Substring(0, 6) == NameLookup.GetString(231678))
                            await this.PrintAsync(name.Substring(6, name.Length - 6), type, true);
                        else if (name.Length >= 13 && name.Substring(0, 13) == NameLookup.GetString(231708))
                        {
                            // Names and CurrentName are read before the plugin load is awaited and
                            // copied onto the plugin afterwards.
                            var selectedLabel = new VelrinexPrintProductLabel();
                            var names = this.Connection.Names;
                            var currentName = this.Connection.CurrentName;

                            IPluginObject plugin = await this.Connection.LoadPluginAsync(selectedLabel, PluginTypes.PrintLabel);

                            if (plugin != null)
                            {
                                // The 'as' cast yields null when the loaded plugin is of another
                                // type.
                                var printLabel = plugin as VelrinexPrintProductLabel;

                                if (printLabel != null)
                                {
                                    printLabel.Initialize(this.Connection);
                                    printLabel.Plugins = this.Plugins;
                                    printLabel.Names = names;
                                    printLabel.CurrentName = currentName;
                                }

                                // The plugin is registered even when it is not a
                                // VelrinexPrintProductLabel; only a matching plugin is run.
                                this.Plugins.Add(plugin);

                                // When printLabel is null, Task.CompletedTask is awaited and
                                // finishes at once. Otherwise the label runs with the characters
                                // after the 13-character prefix.
                                await (printLabel?.RunAsync(name.Substring(13, name.Length - 13)) ?? Task.CompletedTask);
                            }
                        }
                        else if (name.Length >= 5 && name.Substring(0, 5) == NameLookup.GetString(231694))
                            await this.PrintAsync(name.Substring(5, name.Length - 5), type, false);
                        else
                            await this.PrintAsync(name, type, false);
                        break;

                    // Six looked-up strings are matched exactly and choose between DesignAsync
                    // with an empty name, ShowDesignList and ExecuteAsync(Delete), each with a
                    // false or true flag.
                    case PrintType.Design:
                        if (name == NameLookup.GetString(231540))
                            await this.DesignAsync(string.Empty, false, null, null);
                        else if (name == NameLookup.GetString(231558))
                            await this.DesignAsync(string.Empty, true, null, null);
                        else if (name == NameLookup.GetString(231578))
                            this.ShowDesignList(false);
                        else if (name == NameLookup.GetString(231602))
                            this.ShowDesignList(true);
                        else if (name == NameLookup.GetString(231628))
                            await this.ExecuteAsync(PrintType.Delete, false, null);
                        else if (name == NameLookup.GetString(231652))
                            await this.ExecuteAsync(PrintType.Delete, true, null);
                        else if (name.Length >= 6 && name.Substring(0, 6) == NameLookup.GetString(231678))
                            await this.DesignAsync(name.Substring(6, name.Length - 6), true, null, null);
                        else if (name.Length >= 5 && name.Substring(0, 5) == NameLookup.GetString(231694))
                            await this.DesignAsync(name.Substring(5, name.Length - 5), false, null, null);
                        else
                        {
                            // An unmatched name is passed to DesignAsync and then to
                            // OpenDesignAsync; the open starts only after the design call
                            // completes.
                            await this.DesignAsync(name, false, null, null);
                            await this.OpenDesignAsync(name, false, null, null, null, null, null);
                        }
                        break;

                    case PrintType.Delete:
                        // Either prefix is stripped, but DeleteDesign gets no flag saying which
                        // prefix matched.
                        if (name.Length >= 6 && name.Substring(0, 6) == NameLookup.GetString(231678))
                            this.DeleteDesign(name.Substring(6, name.Length - 6));
                        else if (name.Length >= 5 && name.Substring(0, 5) == NameLookup.GetString(231694))
                            this.DeleteDesign(name.Substring(5, name.Length - 5));
                        else
                            this.DeleteDesign(name);
                        break;

                    case PrintType.PDF:
                        break;

                    case PrintType.Export:
                        // Export acts only on names carrying the 5-character prefix; other names
                        // pass through with no action.
                        if (name.Length >= 5 && name.Substring(0, 5) == NameLookup.GetString(231694))
                            await this.ExportAsync(name.Substring(5, name.Length - 5));
                        break;
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, NameLookup.GetString(231490));
                // The message box text is the exception message placed into
                // Resources.ExceptionMessageFormat. After the catch, execution continues to the
                // closing log entry.
                Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(string.Format(Resources.ExceptionMessageFormat, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }

            // This entry is written after both a completed action and a caught failure.
            this.LogInfo(NameLookup.GetString(231738), null, NameLookup.GetString(231490));
        }
    }
}
