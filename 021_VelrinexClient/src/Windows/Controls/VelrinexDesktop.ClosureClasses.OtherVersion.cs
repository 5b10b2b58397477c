/*
 * Nested helper objects of the desktop control hold the state that asynchronous calls and
 * name-matching predicates need. DetailLoader decides whether a detail view opens in a freshly
 * created detail desktop or on the owning desktop. VariableClosure compares dashboard variables by
 * name, PopupMenuContext passes a grid popup-menu action back to its desktop, and DesktopState
 * keeps a group item, menu and desktop together.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml.
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Class-private methods

        private sealed partial class DetailLoader
        {
            internal async Task LoadDetailAsync()
            {
                // Only records being created or edited get their own detail desktop; a null record
                // or any other edit mode opens the view on Desktop itself.
                if ((DetailArgs.MyRecord != null) &&
                    ((DetailArgs.MyRecord.EditMode == EditModes.New) ||
                     (DetailArgs.MyRecord.EditMode == EditModes.Edit)))
                {
                    // The command's own Id is the default key; a grid detail replaces it with the
                    // selected record's IdField column value.
                    string value = DetailArgs.GuiCommand.Id;

                    if (Detail is VelrinexGrid grid)
                        value = grid.SelectedRecord[DetailArgs.GuiCommand.IdField];

                    // The new desktop is created with that key and the record before any view is
                    // opened on it.
                    var desktop = await Desktop.CreateDetailDesktopAsync(value, DetailArgs.MyRecord);

                    // The view opens on the newly created desktop, not on Desktop, so Desktop's
                    // embedded-control event is not raised on this path.
                    await desktop.OpenDetailViewAsync(DetailArgs.GuiCommand, DetailArgs.IsActive,
                        DetailArgs.DbActionFlag);

                    // Only new records link back to Desktop as parent; edited records open
                    // without that link.
                    if ((DetailArgs.MyRecord != null) &&
                        (DetailArgs.MyRecord.EditMode == EditModes.New))
                        desktop.SetParentDesktop(Desktop);
                }
                else
                {
                    VelrinexDetailViewEx fmDetailView = await Desktop.OpenDetailViewAsync(DetailArgs.GuiCommand,
                        DetailArgs.IsActive, DetailArgs.DbActionFlag);

                    // Listeners learn of the new view only when it opens active; with no
                    // subscribers the null-conditional call does nothing.
                    if (DetailArgs.IsActive)
                        Desktop.embeddedControlChanged?.Invoke(fmDetailView, new RoutedEventArgs());
                }
            }
        }

        private sealed class VariableClosure
        {
            /// <summary>
            /// Must be assigned before either match method runs, because both read its Name.
            /// </summary>
            public DashboardVariableModel dashboardVariable;

            /// <summary>
            /// Ordinal, case-insensitive comparison: "Region" matches "REGION", but
            /// culture-specific equivalences do not apply.
            /// </summary>
            internal bool IsVariableMatch(DashboardVariableWithValueViewModel v)
            {
                return string.Equals(v.Name, dashboardVariable.Name, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Gives the same result as IsVariableMatch for every input.
            /// </summary>
            internal bool MatchesVariable(DashboardVariableWithValueViewModel v)
            {
                return string.Equals(v.Name, dashboardVariable.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class PopupMenuContext
        {
            public VelrinexDesktop desktop;
            public object sender;
            public PopupMenuDoMethodEventArgs menuArgs;

            /// <summary>
            /// Awaiting the desktop handler lets its exceptions surface through the returned task;
            /// all three fields must be set first.
            /// </summary>
            internal async Task HandlePopupMenuAsync()
            {
                await desktop.PopupMenuOnGridDoUserAction(sender, menuArgs);
            }
        }

        private sealed partial class DesktopState
        {
            public DesktopGroupItem groupItem;
            public DesktopMenu menu;
            public VelrinexDesktop desktop;
        }
        #endregion
    }
}
