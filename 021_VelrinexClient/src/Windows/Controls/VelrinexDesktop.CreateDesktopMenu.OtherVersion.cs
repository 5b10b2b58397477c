/*
 * Provides the desktop menu for the control. It first tries to load a saved menu and otherwise
 * creates a fresh expanded one, builds its entries and refreshes its dashboard items. Only a newly
 * created menu is shown, and only when the menu feature is enabled are click handlers wired and
 * the menu made the main content.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Forms;
using Velrinex.Types;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
   public partial class VelrinexDesktop : UserControl, IWpfParent, ISpinningWheelContainer
   {
      public async Task<DesktopMenu> CreateDesktopMenu()
      {
         DesktopMenu result = null;
         // Stays true only when no saved menu was loaded.
         bool isNew = true;
         try
         {
            result = await LoadDesktopMenuAsync();
            if (result != null)
            {
               isNew = false;
               result.IsNew = false;
            }
            else
            {
               result = new(desktopParent, this, Tracker);
               result.IsCollapsed = false;
               result.IsNew = true;
               result.BuildMenu();
               await result.RefreshDashboardItems();
            }

            if (isNew)
            {
               await ShowDesktopMenu(result, "<string 209224>", null, true);
            }

            if (IsDesktopMenuEnabled)
            {
               desktopMenuMode = 1;
               // Click handlers are registered only for a menu that has items.
               if (result.HasItems)
               {
                  eventBindingRegister.AddHandler<DesktopMenuClickEventArgs>(result, "<string 201282>", OnDesktopMenuClick);
                  eventBindingRegister.AddHandler<DesktopMenuClickEventArgs>(result, "<string 201334>", Menu_OnClick);
               }

               await SetMainContent(result);
            }

            // Focus moves to the desktop content whether or not the menu feature is enabled.
            DesktopContent.Focus();
            return result;
         }
         catch (Exception e)
         {
            HandleException(e, "<string 209254>");
            // Server reinitialize exceptions are also logged at Error level after general
            // handling.
            if (e is ServerExceptionReinitialize)
            {
               this.Log(e, null, false, LogLevel.Error, "<string 209254>");
            }

            // Callers receive null on any failure and must check for it.
            return null;
         }
      }
   }
}
