/*
 * Searches the desktop grid's children for an element that MatchesPlugin pairs with the given
 * plugin control. The first match gets this desktop's owner, goes to BringToFront and
 * ShowDesktopElement, and is returned.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Public Funktions

        public async Task<object> ActivateOpenPluginControl(IPluginObject userControl)
        {
            // A null argument also fails this type test, so it yields null.
            if (!(userControl is UserControl))
                return null;

            // Either desktop interface version is accepted; a control implementing neither yields
            // null.
            if (!(userControl is IDesktopUserControl) && !(userControl is IDesktopUserControlV2))
                return null;

            // The body returns on the first match, so at most one element is handled; with no
            // match, control falls through to null.
            foreach (var element in GridDesktop.Children.Cast<UIElement>().Where(child => MatchesPlugin(child, userControl)))
            {
                GetDesktopItem(element).Owner = this.DesktopOwner;
                BringToFront(element);
                await ShowDesktopElement(element, false);
                return element;
            }

            return null;
        }

        #endregion
    }
}
