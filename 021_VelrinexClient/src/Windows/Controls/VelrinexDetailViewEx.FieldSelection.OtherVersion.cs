/*
 * Manages the field-selection panel of the detail view through the shared fieldSelection field.
 * ShowFieldSelection closes any existing panel, builds a new one, initializes it with this view
 * and ConnectorDataTable, then applies layout and a localized header. Picking a field
 * asynchronously creates a control field, adds it, and refreshes the selection.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using DataRow = System.Data.DataRow;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings,
        ILuaExtensionContainer
    {
        /// <summary>
        ///     Adds a control for the field chosen in the field selection and refreshes the view.
        /// </summary>
        private async void FieldSelection_SelectField(object sender, SelectFieldEventArgs e)
        {
            // As an async void handler, any exception would escape to the UI thread instead of a
            // caller, so it is logged here.
            try
            {
                // Null event args, a null field or an Invalid type skip adding a control, but the
                // refresh below still runs.
                if (e?.Field != null && e.Field.Type != eFieldType.Invalid)
                {
                    var controlField = await CreateControlFieldAsync(e.Field);

                    AddControlField(controlField);
                }

                RefreshFieldSelection();
            }
            catch (Exception ex)
            {
                ClientLogExtensions.LogException(this, ex, verbose: true);
            }
        }

        /// <summary>
        ///     Replaces the field selection with a freshly initialized one.
        /// </summary>
        private async void ShowFieldSelection()
        {
            try
            {
                if (fieldSelection != null)
                {
                    // Closing the previous panel first keeps a single live instance once the field
                    // is reassigned.
                    fieldSelection.Close();
                }

                fieldSelection = new VelrinexFieldSelection();

                // If initialization throws, the field already holds the new instance and the
                // layout and header lines are skipped.
                await fieldSelection.InitializeAsync(this, ConnectorDataTable);

                fieldSelection.Padding = new Thickness(0);
                fieldSelection.Margin = new Thickness(3, 5, 3, 3);
                fieldSelection.Header = Program.Localized("FieldSelectionHeader");
            }
            catch (Exception ex)
            {
                ClientLogExtensions.LogException(this, ex, verbose: true);
            }
        }
    }
}
