using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

#pragma warning disable CS8600
#pragma warning disable CS8625
#pragma warning disable CS8618
#pragma warning restore CS1591
#pragma warning restore CS8673
#pragma warning restore CS8603

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer
    {

        /// <summary>
        /// Returns the first VelrinexButton in StackPanelButtons whose caption (Content) equals the given one,
        /// and only if none matches, the first matching SpinningWheelButton (by its text); otherwise null. Caption
        /// matching is exact string equality, so case and whitespace must agree.
        /// </summary>
        private Control? GetControlWithHeader(string header)
        {
            foreach (var velrinexButton in StackPanelButtons.Children.OfType<VelrinexButton>().Where(p => p.Content as string == header))
            {
                return velrinexButton;
            }
            foreach (var materialDesignIconButton in StackPanelButtons.Children.OfType<SpinningWheelButton>().Where(p => p.ViewModel.Text == header))
            {
                return materialDesignIconButton;
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on every read, so adding or removing entries changes nothing in the
        /// panel. Relies on the panel holding at least ten children, each a Control: fewer throws
        /// ArgumentOutOfRangeException, and a non-Control child throws InvalidCastException.
        /// Reordering the panel's children changes which buttons appear here.
        /// </summary>
        public List<Control> ChangeableButtons => new List<Control>
        {
            (Control)this.StackPanelButtons.Children[0],
            (Control)this.StackPanelButtons.Children[1],
            (Control)this.StackPanelButtons.Children[2],
            (Control)this.StackPanelButtons.Children[3],
            (Control)this.StackPanelButtons.Children[4],
            (Control)this.StackPanelButtons.Children[5],
            (Control)this.StackPanelButtons.Children[6],
            (Control)this.StackPanelButtons.Children[7],
            (Control)this.StackPanelButtons.Children[8],
            (Control)this.StackPanelButtons.Children[9],
        }; 
    }
}
