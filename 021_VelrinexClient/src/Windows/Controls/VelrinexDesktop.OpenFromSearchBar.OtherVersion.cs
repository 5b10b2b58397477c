/*
 * Opens whatever it is handed: a database object, a desktop label or a search term. Objects whose
 * type is unavailable are refused with a message, and virtual objects of certain types take the
 * app-link path instead of normal navigation. Otherwise a search term is derived, a new window may
 * be opened to act as host, and that host navigates to the element, with any failure shown. The
 * shared focusing flag is off while this runs and is restored afterwards, and focus then goes to
 * the search box or the active element.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DesktopLabels;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     <para>
    ///         Main control of the application.
    ///         This is the desktop window for multiple windows and allows to manage the user environment.
    ///     </para>
    /// </summary>
    /// <seealso cref="T:System.Windows.Markup.IComponentConnector" />
    public partial class VelrinexDesktop : UserControl
    {
        /// <summary>
        ///     Tries to open an element from the search bar or a type is given.
        /// </summary>
        /// <param name="cObj">Element to search or search term.</param>
        /// <param name="appLink">Open app links if cObj is a search term.</param>
        /// <param name="newWindow">Open in a new page</param>
        /// <returns>Task to opening object</returns>
        public async Task Open(object cObj, bool appLink = true, bool newWindow = false)
        {
            string sSearchTerm;
            VelrinexObject cData;
            // Saved so that the finally block puts the caller's focusing state back on every exit,
            // including the early return and exceptions.
            bool wasFocusing = focusing;

            try
            {
                try
                {
                    focusing = false;

                    bool openObject = true;
                    sSearchTerm = string.Empty;
                    cData = cObj as VelrinexObject;

                    // Any input that is not a VelrinexObject leaves cData null, so a plain
                    // SearchTerm keeps an empty search term.
                    if (cData != null)
                    {
                        if (!Connector.IsTypeAvailable(cData.TypeName))
                        {
                            VelrinexMessageBox.Show(Properties.Resources.ObjectTypeNotAvailable, DialogButtons.Ok, null,
                                MessageBoxImage.None, null, null, null, null, null, false);
                            SearchBar.Reset();
                            // The finally block still runs, but the focus handling after it is
                            // skipped on this path.
                            return;
                        }

                        // Matching either the type name or its base type name also catches derived
                        // types.
                        if (cData.IsVirtual &&
                            (cData.TypeName.EqualsIgnoreCase("<unreadable>") ||
                             Connector.GetBaseTypeName(cData.TypeName).EqualsIgnoreCase("<unreadable>")))
                        {
                            if (appLink)
                            {
                                await OpenAppLink(true, cData.TypeName, cData.Address);
                                SearchBar.Reset();
                            }
                            else
                            {
                                // Without appLink the call gets an empty type and address, and the
                                // search bar is not reset.
                                await OpenAppLink(true, "", "");
                            }

                            openObject = false;
                        }

                        sSearchTerm = Connector.GetSearchTerm(cData.ObjectKey);
                    }
                    else if (cObj is DesktopLabel label)
                    {
                        sSearchTerm = Connector.GetSearchTerm(label.Target);
                    }

                    if (openObject)
                    {
                        VelrinexDesktop host = this;

                        // Only the main window spawns new windows, and a SearchTerm never does.
                        if (!(cObj is SearchTerm) && !IsSecondaryWindow && newWindow)
                            host = await OpenInNewWindow(sSearchTerm, null);

                        try
                        {
                            await host.Navigate(cObj, true);
                        }
                        catch (Exception ex)
                        {
                            // Navigation errors are handled here and the host's navigation is
                            // reset, so the outer catch sees only earlier failures, such as from
                            // OpenAppLink or OpenInNewWindow.
                            ShowException(ex, null, false, LogLevel.Error, "<unreadable>");
                            host.ResetNavigation();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ShowException(ex, Properties.Resources.OpenObjectFailed + ex.Message, true, LogLevel.Error,
                        "<unreadable>");
                }
            }
            finally
            {
                focusing = wasFocusing;
            }

            // Runs after focusing has been restored.
            if (cObj is SearchTerm)
                SearchBox.Focus();
            else
                FocusActiveElement();
        }
    }
}
