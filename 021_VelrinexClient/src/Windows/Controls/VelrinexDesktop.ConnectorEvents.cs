/*
 * Ties a desktop to its server connector and Lua factory, builds child desktops that reuse both,
 * and exposes three plugin events. Each event keeps its handlers in a private delegate field, and
 * add or remove replaces that field through a compare-and-swap retry loop, so two threads
 * subscribing at once don't lose each other's change. A static reset empties the print manager's
 * store.
 */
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
        /// The header, when given, goes to the new page's breadcrumb.
        /// </summary>
        public async Task<IParent> CreateLuaDesktop(string header = null)
        {
            // The child gets this desktop's main window and connector, and the next line gives it
            // this desktop's Lua factory as well.
            VelrinexDesktop desktop = new VelrinexDesktop(_mainWindow, null, Connector, false);
            desktop.LuaFactory = this.LuaFactory;
            if (header != null)
            {
                desktop.BreadCrumb.SetHeader(header);
            }
            return desktop;
        }


        [UsedByPlugins]
		public event DesktopMenuDoObjectEventHandler DesktopMenuDoObject {
			add {
				DesktopMenuDoObjectEventHandler prev, newDel;
				// Reads the current handler list and builds a new one from it. CompareExchange
				// stores the new list only if the field still holds the list that was read. If
				// another thread changed the field in the meantime, the loop retries with the
				// fresh value. Combining with a null list yields just the new handler.
				do {
					prev = desktopMenuDoObjectHandler;
					newDel = (DesktopMenuDoObjectEventHandler)Delegate.Combine(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref desktopMenuDoObjectHandler, newDel, prev));
			}
			remove {
				DesktopMenuDoObjectEventHandler prev, newDel;
				do {
					prev = desktopMenuDoObjectHandler;
					// Removing a handler that isn't subscribed leaves the list unchanged, so the
					// swap still succeeds on the first pass.
					newDel = (DesktopMenuDoObjectEventHandler)Delegate.Remove(prev, value);
				} while (prev != System.Threading.Interlocked.CompareExchange(ref desktopMenuDoObjectHandler, newDel, prev));
			}
		}


        [UsedByPlugins]
		public event CloseDesktopEventHandler CloseDesktop {
			// This uses the same compare-and-swap loop as DesktopMenuDoObject, on
			// closeDesktopHandler.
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
			// This uses the same compare-and-swap loop, on changeClientHandler.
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

        private void OnBreadCrumbMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

		/// <summary>
		/// Store is reached through the type rather than an instance, so clearing it affects every
		/// desktop.
		/// </summary>
		public static void ClearStaticVariables() {
			DesktopPrintManager.Store.Clear();
		}
	}

}
