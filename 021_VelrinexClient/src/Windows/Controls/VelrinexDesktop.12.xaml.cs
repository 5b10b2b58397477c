namespace Velrinex.Client.Windows.Controls
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Client.Controls.Dashboard.Interfaces;

    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, System.IDisposable,
        Velrinex.Client.Windows.Basics.ISpinningWheelContainer
    {
        private void RebuildDesktopView()
        {
            // A grid hosted inside a LuaContainer counts as the active grid too, so both cases get
            // the same toolbar handling.
            var ege = MainContent as VelrinexGrid;
            if (ege == null && MainContent is LuaContainer.LuaContainer)
                ege = ((LuaContainer.LuaContainer)MainContent).Content as VelrinexGrid;

            if (ege != null &&
                ege.CurrentCell != null)
            {
                var setting = new Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel();
                setting.ResultParameter = ege.CurrentCell;

                ege.Set(setting, "GenAppLink", false);
            }

            // Grid commands are only switched on here and never off in this method; an empty grid
            // leaves their previous state.
            if (ege != null && ege.View != null && ege.View.HasRows)
            {
                DesktopToolbar.GridCommands.ExportEnabled = true;
                DesktopToolbar.GridCommands.PrintEnabled = true;
                DesktopToolbar.GridCommands.FilterEnabled = true;
                DesktopToolbar.GridCommands.ColumnChooserEnabled = true;
                DesktopToolbar.DetailCommands.SaveEnabled = false;
                DesktopToolbar.DetailCommands.DeleteEnabled = false;
            }

            DesktopToolbar.DetailCommands.IsDetailView = MainContent is VelrinexDetailViewEx;

            var container = MainContent as LuaContainer.LuaContainer;
            if (MainContent is Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer ||
                container?.Object is Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer)
            {
                UpdateLayout();

                if (DashboardVariables != null && MainContent is VelrinexGrid && DashboardVariables.Count > 0)
                    DesktopToolbar.VariableCommands.IsEnabled = true;
            }

            // Group commands apply only while the menu is active and has a selected group item.
            var fFirstLevel = MainContent is DesktopMenu && DesktopMenu?.SelectedItem != null;
            DesktopToolbar.GroupCommands.GroupSelected = fFirstLevel;

            if (fFirstLevel)
            {
                var isObject = DesktopMenu?.SelectedItem.Tag is VelrinexObject;
                DesktopToolbar.GroupCommands.ObjectSelected = isObject;

                if (isObject)
                {
                    var obj = (VelrinexObject)DesktopMenu.SelectedItem.Tag;
                    DesktopToolbar.GroupCommands.EditEnabled = obj.CanEdit;
                    UpdateLayout();
                }
            }

            if (Connector != null)
            {
                var caption = Connector.GetDisplayName(DesktopName);
                DesktopToolbar.DetailCommands.Caption = caption;
            }

            var bEMail = MainContent as VelrinexEMail;
            DesktopToolbar.DetailCommands.SendEnabled = bEMail != null && bEMail.CanSend;
        }

        public async System.Threading.Tasks.Task ShowWorkMenu()
        {
            this.DesktopMenu.DetailView.ShowWorkMenu();
        }

        public bool DontRefreshVariables
        {
            get { return isRefreshing; }
            set { isRefreshing = value; }
        }

        private async System.Threading.Tasks.Task ActivateElementAsync(System.Windows.UIElement element, bool bPushBackward,
            bool cacheActiveElement = true)
        {
            if (cacheActiveElement != false)
            {
                var act = System.Windows.Input.FocusManager.GetFocusedElement(DesktopMenu) as System.Windows.UIElement;
                if (act != null)
                {
                    if (elementMap.ContainsKey(act))
                    {
                        if (elementMap[act] is DesktopGroup)
                            System.Windows.Input.FocusManager.SetFocusedElement(DesktopMenu, null);
                    }
                }
            }

            // Give up the UI thread once so the focus change above and pending layout or input
            // work run before the element is shown and added.
            await Task.Yield();

            if (element == null)
                return;
           
            element.Visibility = System.Windows.Visibility.Visible;
            // Only visibility is restored for an element already in the grid; adding it a second
            // time would make it a child twice.
            if (GridDesktop.Children.IndexOf(element) >= 0)
            {
                return;
            }

            GridDesktop.Children.Add(
                element);
        }

        private void UpdateAppLinkVisibility()
        {
            var found = false;

            // The link area shows only when every extra element is a grid or detail view. With no
            // extra elements both sides are 0, so it is shown.
            if (ExtraElements.Count(n => n is VelrinexDetailViewEx) +
                ExtraElements.Count(n => n is VelrinexGrid) +
                ExtraElements.Count(n => n is VelrinexDetailView) ==
                this.ExtraElements.Count)
                found = true;

            gridGenAppLink.Visibility = found ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        private void DetachAllElements()
        {
            // The keys are copied to a list first because RemoveElement changes elementMap while
            // the loop runs; the DesktopMenu entry is always kept.
            var list = elementMap.Keys.Where(n => !(n is DesktopMenu)).ToList();
            foreach (var s in list)
            {
                RemoveElement(s);
            }
        }

        private void RemoveElement(System.Windows.UIElement a)
        {
            GridDesktop.Children.Remove(a);
            ExtraElements.Remove(a);
            (a as System.IDisposable)?.Dispose();
            // Disposal runs before the mapped entry is closed, and the map entry is removed last
            // because its Dispose is reached through it; a key missing from elementMap throws here after
            // the element has already left both collections.
            elementMap[a].Dispose();
            elementMap.Remove(a);
        }
    }
}
