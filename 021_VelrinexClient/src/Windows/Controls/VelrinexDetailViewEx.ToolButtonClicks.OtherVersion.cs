/*
 * Handles tool-button clicks for the detail view: a click disables the panel's buttons, hands the
 * clicked button to MainControlAccessModule, then re-enables the same buttons. The shared buttons
 * list records exactly which buttons were disabled, so DisableButtons must run before
 * EnableButtons for anything to be restored. Print, preview, dashboard and grid creation forward
 * to other helpers or overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Button = System.Windows.Controls.Button;
using System.Windows.Controls.Primitives;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        public void DisableButtons()
        {
            if (buttons == null) buttons = new List<VelrinexButton>();

            // Clearing first keeps repeated disables from listing a button twice.
            buttons.Clear();

            // Buttons of type DetailView stay enabled and are not recorded, so EnableButtons
            // leaves them untouched.
            foreach (VelrinexButton button in StackPanelButtons.Children.OfType<VelrinexButton>().Where(b => b.ControlType != VelrinexButtonTypes.DetailView))
            {
                button.IsEnabled = false;
                buttons.Add(button);
            }
        }

        public void EnableButtons()
        {
            if (buttons == null)
                return;

            foreach (VelrinexButton button in buttons)
            {
                button.IsEnabled = true;
            }

            // Clearing makes a second call do nothing until the next DisableButtons.
            buttons.Clear();
        }

        /// <summary>
        /// Jump backup to the row when validation fails
        /// </summary>
        public bool GoBackJumpToTheRow
        {
            get { return goBackFlag; }
            set { goBackFlag = value; }
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            bool res = await ButtonClicked(sender);
            if (!res) return;

            EnableButtons();
        }

        private async Task<bool> ButtonClicked(object sender)
        {
            try
            {
                // A non-VelrinexButton sender returns before any button is disabled, so no
                // re-enable is needed on this path.
                if (!(sender is VelrinexButton)) return false;

                // Buttons are restored on every later path, including the catch below, so a failed
                // or throwing action does not leave the panel disabled.
                DisableButtons();

                var cm = new MainControlAccessModule(this, (VelrinexButton)sender);

                bool value = await cm.ButtonClicked();
                if (!value)
                {
                    EnableButtons();
                    return false;
                }

                EnableButtons();

                return true;
            }
            catch (Exception)
            {
                EnableButtons();
                throw;
            }
        }

        private async Task Print()
        {
            // The second argument selects preview (true) or printing (false); Preview below passes
            // true.
            MainControlAccessModule.DoPreviewOrPrint(this, false);
        }

        private async Task Preview()
        {
            MainControlAccessModule.DoPreviewOrPrint(this, true);
        }

        public VelrinexDashboardOld CreateDashboard()
        {
            // Passes the type's full name to the string overload of CreateDashboard.
            return CreateDashboard(typeof(VelrinexDashboardOld).ToString());
        }

        public List<System.Windows.Controls.Control> CreatedControls { get { return controls; } }

        public Control CreateGrid(cChildDatabaseObject cdo)
        {
            return CreateGrid(typeof(Velrinex.Client.Windows.Controls.VelrinexDataGrid).ToString(), cdo);
        }
    }
}
