/*
 * Creates dashboards inside the view's layout control: each gets the given name as its title,
 * replaces any layout item already under that title, sits in a labeled item in the active group
 * and joins the controls collection. Focusing a dashboard makes it the active control.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.Utils;

using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.PluginAttribute;

using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.LayoutControl;
using DevExpress.XtraPrinting;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private void ResetLayoutItem(string name)
        {
            try
            {
                // Any exception from the reset is swallowed, so CreateDashboard still adds the new
                // item when resetting fails.
                layoutControl.ResetItem(name);
            }
            catch (Exception)
            {
            }
        }

        public VelrinexDashboardOld CreateDashboard(string name)
        {
            this.LogDebug(string.Format("", name), null, "");

            VelrinexDashboardOld mdb = new VelrinexDashboardOld(Desktop, Connector, this);
            mdb.Title = name;

            // Titles serve as lookup keys, so a second CreateDashboard("Sales") call resets the
            // earlier "Sales" item before adding the new one.
            if (layoutControl.LayoutItemFromTitle(mdb.Title) != null)
            {
                ResetLayoutItem(mdb.Title);
            }
            AddLayoutItem(mdb.Title, mdb);
            // ActiveControl then follows whichever dashboard last received focus.
            mdb.GotFocus += OnDashboardClicked;
            controls.Add(mdb);
            return mdb;

        }

        /// <summary>
        /// Puts the element into the active group of the form as a layout item under the title.
        /// </summary>
        private void AddLayoutItem(string title, UIElement element)
        {
            AddControlInActiveLayoutGroup(new LayoutItem { Label = title, Content = element });
        }

        private void OnDashboardClicked(object sender, RoutedEventArgs e)
        {
            ActiveControl = sender;
        }

    }
}
