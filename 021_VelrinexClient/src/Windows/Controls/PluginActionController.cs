using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.ClientServerMessages;
using Velrinex.Client.Common.Lua.Extensions;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Common.ClientServerMessages
{
    /// <summary>
    /// The core actions a plugin can ask of a control.
    /// </summary>
    public enum PluginCoreDependingAction
    {
        /// <summary>The control reads its data again.</summary>
        Refresh
    }
}

namespace Velrinex.Client.Common.Lua.Extensions
{
    /// <summary>
    /// A plugin's request for a core action on a control.
    /// </summary>
    public class PluginAction
    {
        public PluginCoreDependingAction CoreDependingAction { get; set; }

        /// <summary>
        /// The control the action is done on.
        /// </summary>
        public object Control { get; set; }
    }
}

namespace Velrinex.Client.Common.Lua
{
    /// <summary>
    /// Carries out the core actions plugins ask for (one per desktop, VelrinexDesktop.GetValueOf).
    /// The action runs on the control's own thread.
    /// </summary>
    public class PluginActionController
    {
        /// <summary>
        /// Refresh reads a detail view's record again (RefreshAsync) or a list's rows
        /// (Refresh(true)); other controls are left alone.
        /// </summary>
        public async Task OnCoreAction(PluginAction action)
        {
            if (action?.CoreDependingAction != PluginCoreDependingAction.Refresh || action.Control is not DependencyObject control)
                return;

            await control.Dispatcher.InvokeAsync(async () =>
            {
                if (control is VelrinexDetailViewEx detailView)
                    await detailView.RefreshAsync();
                else if (control is VelrinexGrid grid)
                    await grid.Refresh(true);
            }).Task.Unwrap();
        }
    }
}
