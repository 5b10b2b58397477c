using DevExpress.Xpf.Core;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Velrinex.Client.Controls.Dashboard.Interfaces;
namespace Velrinex.Client.Windows.Controls {
	public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, IDisposable, ISpinningWheelContainer {


		public IServerConnector Connector { get { return this.serverConnector; } set { this.serverConnector = value; } }

		public ILuaFactory LuaFactory { get => luaFactory; set => luaFactory = value; }

        /// <summary>
        /// The header, when given, goes to this control's breadcrumb, not to the new page.
        /// </summary>
        public async Task<IParent> CreateLuaDesktop(string header = null)
        {
            Velrinex.Client.Windows.Pages.DesktopPage page = await UIHelper.UIHelper.DesktopPage();
            page.LuaFactory = this.LuaFactory;
            page.CodeGeneratorTypes = CodeGeneratorTypes;
            page.Connector = Connector;
            if (header != null)
            {
                BreadCrumb.SetHeader(header);
            }
            return page;
        }


        /// <summary>
        /// Lock-free add: the combined delegate is stored only if no other thread changed the field
        /// meanwhile, otherwise the loop retries with the fresh value, so concurrent subscriptions
        /// from plug-ins are never lost.
        /// </summary>
        [UsedByPlugins]
		public event DesktopMenuDoObjectEventHandler DesktopMenuDoObject {
			add {
				DesktopMenuDoObjectEventHandler prev, newDel;
				do {
					prev = desktopMenuDoObjectHandler;
					newDel = (DesktopMenuDoObjectEventHandler)Delegate.Combine(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref desktopMenuDoObjectHandler, newDel, prev));
			}
			// Same compare-and-swap retry as add; removing a handler that was never added leaves
			// the list unchanged.
			remove {
				DesktopMenuDoObjectEventHandler prev, newDel;
				do {
					prev = desktopMenuDoObjectHandler;
					newDel = (DesktopMenuDoObjectEventHandler)Delegate.Remove(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref desktopMenuDoObjectHandler, newDel, prev));
			}
		}


        [UsedByPlugins]
		public event CloseDesktopEventHandler CloseDesktop {
			add {
				CloseDesktopEventHandler prev, newDel;
				do {
					prev = closeDesktopHandler;
					newDel = (CloseDesktopEventHandler)Delegate.Combine(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref closeDesktopHandler, newDel, prev));
			}
			remove {
				CloseDesktopEventHandler prev, newDel;
				do {
					prev = closeDesktopHandler;
					newDel = (CloseDesktopEventHandler)Delegate.Remove(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref closeDesktopHandler, newDel, prev));
			}
		}


        [UsedByPlugins]
		public event DoChangeClientEventHandler DoChangeClient {
			add {
				DoChangeClientEventHandler prev, newDel;
				do {
					prev = changeClientHandler;
					newDel = (DoChangeClientEventHandler)Delegate.Combine(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref changeClientHandler, newDel, prev));
			}
			remove {
				DoChangeClientEventHandler prev, newDel;
				do {
					prev = changeClientHandler;
					newDel = (DoChangeClientEventHandler)Delegate.Remove(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref changeClientHandler, newDel, prev));
			}
		}

        private void CopySelectionToClipboard(object sender, RoutedEventArgs e)
        {
            bool startsWithDetailView = false;
            string paste = "LINK_PREFIX";

            // The client name is optional; without an active client the link goes straight from
            // the prefix to the server.
            IActiveClientInfo clientInfo = Connector.GetActiveClientData();
            if (clientInfo != null)
            {
                paste += clientInfo.ShortName + "CLIENT_SEPARATOR";
            }

            // Ordinal replacement strips both tokens wherever they occur in the URL, not only at
            // its start or end.
            string server = Connector.ConnectionInfo.ServerUrl
                .Replace("REMOVE_TOKEN_1", string.Empty, StringComparison.Ordinal)
                .Replace("REMOVE_TOKEN_2", string.Empty, StringComparison.Ordinal);
            paste += server + "SERVER_SEPARATOR";
            paste += Connector.ConnectionInfo.DatabaseName + "/";

            int nIndex = this.BreadCrumb.TagList.Count;

            // Only the first BreadCrumb.Items.Count extra elements are considered; GetRange throws
            // if ExtraElements holds fewer than that.
            List<UIElement> breadcrumberLoaded = this.ExtraElements.GetRange(0, nIndex);
            // A grid takes priority as the link start, then an app link; only if neither exists
            // may the path start at a detail view.
            UIElement topElement = breadcrumberLoaded.LastOrDefault(control => control is VelrinexGrid);

            if (topElement == null)
            {
                topElement = breadcrumberLoaded.LastOrDefault(control => control is AppLinkUIElement);
            }

            if (topElement == null)
            {
                // With an empty breadcrumb this index throws; if the first element is not a detail
                // view no link can be built and nothing is copied.
                VelrinexDetailViewEx firstDetailView = breadcrumberLoaded[0] as VelrinexDetailViewEx;
                if (firstDetailView == null)
                {
                    return;
                }
                topElement = firstDetailView;
                startsWithDetailView = true;
            }

            int startIndex = breadcrumberLoaded.LastIndexOf(topElement);
            // The window is rebuilt from the chosen element up to the breadcrumb end, so earlier
            // entries before the last grid or app link are left out of the link.
            breadcrumberLoaded = this.ExtraElements.GetRange(startIndex, nIndex - startIndex);

            int pos = 0;
            while (pos < breadcrumberLoaded.Count)
            {
                if (breadcrumberLoaded[pos] is VelrinexGrid velrinexGrid)
                {
                    paste += velrinexGrid.TableView.Name + "/";
                }
                else if (breadcrumberLoaded[pos] is VelrinexDetailViewEx muiDetailView)
                {
                    // Non-short-circuit OR; both sides are plain bools, so it behaves as ||. Past
                    // the second element, or when the path starts at a detail view, the view name
                    // is written before the entity so the link stays unambiguous.
                    if (pos > 1 | startsWithDetailView)
                    {
                        paste += muiDetailView.View.Name + "/" + muiDetailView.RootEntityName + "/";
                    }
                    else
                    {
                        paste += muiDetailView.RootEntityName + "/";
                    }
                }
                else if (breadcrumberLoaded[pos] is AppLinkUIElement appLinkElement)
                {
                    if (String.IsNullOrEmpty(appLinkElement.StoredGuid))
                    {
                        paste += appLinkElement.DatabaseObjectName + "/";
                    }
                    else if (pos > 1)
                    {
                        paste += appLinkElement.DatabaseObjectName + "/" + appLinkElement.StoredGuid + "/";
                    }
                    else
                    {
                        paste += appLinkElement.StoredGuid + "/";
                    }
                }
                pos++;
            }

            // Holding exactly Ctrl (no other modifier) copies the raw, unescaped path; any other
            // modifier state escapes it for use as a URI.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                paste = Uri.EscapeUriString(paste);
            }

            Clipboard.SetData(DataFormats.Text, paste);
            VelrinexMessageBox.Show("Der Pfad wurde kopiert.", DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }

        private void OnBreadCrumbMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

		/// <summary>
		/// Clears the shared print store across all desktops; call only when no desktop still needs
		/// it.
		/// </summary>
		public static void ClearStaticVariables() {
			DesktopPrintManager.Store.Clear();
		}
	}

}
