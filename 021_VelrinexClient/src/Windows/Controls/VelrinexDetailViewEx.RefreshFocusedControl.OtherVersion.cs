/*
 * Runs an asynchronous refresh step whose path depends on whether the focused control and the
 * current content are grids, control fields or null. In the grid-or-null case it runs a shared
 * step on both, then sets up the grid when the content is one, or resets the view's own state and
 * clears the shared variables when it is not. When both are control fields, a string comparison or
 * the search flag decides whether the step on the view runs again.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task RefreshFocusedControlAsync()
        {
            // This branch is taken when either side is a grid or either is null. For example, a
            // control field in focus with null content lands here and then takes the else path.
            if (focusedControl is VelrinexGrid
                || ContentAccessor.Invoke(this, ContentAccessor.Instance) is VelrinexGrid
                || focusedControl == null
                || ContentAccessor.Invoke(this, ContentAccessor.Instance) == null)
            {
                await Elderberry.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), focusedControl as UIElement, ContentAccessor.Invoke(this, ContentAccessor.Instance) as UIElement, Elderberry.Secondary);

                // The as cast gives null whenever the content is not a grid, even when only the
                // focused control is one, so that case goes to the else path.
                VelrinexGrid grid = ContentAccessor.Invoke(this, ContentAccessor.Instance) as VelrinexGrid;
                if (grid != null)
                {
                    await TagIndex.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), grid, null, TagIndex.Primary);
                    await ImageEncoder.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), null, false, ImageEncoder.Slot02);
                    await BindingFactory2.Invoke(grid, true, false, BindingFactory2.Instance);
                    await SingletonHolder67.Invoke(this, grid, SingletonHolder67.Instance06);
                    InstanceHolder795.Invoke(ChildAccessor.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), ChildAccessor.Instance), string.Empty, InstanceHolder795.Instance12);
                    InstanceHolder664.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), true, InstanceHolder664.Instance04);
                }
                else
                {
                    await TagIndex.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), this, null, TagIndex.Primary);
                    await ImageEncoder.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), null, false, ImageEncoder.Slot02);
                    // A null collection is allowed here because the helper checks for null.
                    ClearDashboardVariables(VariableCollectionProvider.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), VariableCollectionProvider.Instance));
                    InstanceHolder664.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), false, InstanceHolder664.Instance04);
                    await SingletonHolder76.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), SingletonHolder76.Instance10);
                }
                // Returning here stops grid and null cases from reaching the control-field checks
                // below.
                return;
            }

            // Only a pair of control fields goes on. Any other mix, such as a field in focus with
            // other non-grid content, does nothing.
            if (!(focusedControl is VelrinexControlField) || !(ContentAccessor.Invoke(this, ContentAccessor.Instance) is VelrinexControlField))
                return;

            // On a match it returns straight away and leaves the search flag as it was.
            if (StringOps.Invoke(StateHolder632.Invoke(StateHolder04.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), StateHolder04.Holder04Slot01), StateHolder632.Instance), NameLookup.Invoke(62032, NameLookup.SharedInstance1), StringOps.Default))
            {
                await TagIndex.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), this, null, TagIndex.Primary);
                return;
            }

            if (isSearchActive)
            {
                // The flag is cleared before the await, so a call that runs while the step is
                // pending sees false and does not repeat it.
                isSearchActive = false;
                await TagIndex.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance01), this, null, TagIndex.Primary);
            }
        }

        /// <summary>
        /// Empties the collection of dashboard variables the view shares with its content.
        /// </summary>
        private static void ClearDashboardVariables(System.Collections.IList variables)
        {
            // With a null list nothing happens.
            variables?.Clear();
        }
    }
}
