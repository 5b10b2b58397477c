#nullable disable
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    // Interaction logic for VelrinexDetailViewEx.xaml
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region Private Methods

        /// <summary>
        /// Takes entries whose button Tag marks a workflow state method, either as a
        /// cWorkflowStateMethod object or as the text "cWorkflowStateMethod" in any casing, out of
        /// the entry list and shows their buttons in StackPanelButtons instead.
        /// </summary>
        private void RebuildStateButtons()
        {
            var stateButtonItems = new List<DesktopExtensionItem>();

            foreach (var item in Entries)
            {
                // An entry whose content is not a VelrinexButton makes the cast null and stays in
                // the entry list.
                var velrinexButton = item.Button as VelrinexButton;
                if (velrinexButton?.Tag is cWorkflowStateMethod ||
                    (velrinexButton?.Tag is string tag && tag.Equals("cWorkflowStateMethod", StringComparison.OrdinalIgnoreCase)))
                {
                    stateButtonItems.Add(item);
                }
            }

            // Removal happens in a second loop because changing Entries while the first loop
            // walks it would break that enumeration.
            foreach (var stateButtonItem in stateButtonItems)
            {
                Entries.Remove(stateButtonItem);
                StackPanelButtons.Children.Add(stateButtonItem.Button);
            }
        }

        //Created to prevent old projects working after the real solution (this is only for the designer in old projects)
        private void ButtonCreateLead_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
