/*
 * Sets up a DevExpress TreeListView as the grid's view and fetches the active setting name from
 * the server. InitializeTreeListViewAsync builds a self-referencing tree whose key and parent
 * field names come from GetKeyFieldNamesAsync. It installs that tree on gridDataControl1 and wires
 * its mouse, menu, editing and node events through eventBindings to the grid's handlers. The two
 * setting methods both ask the connector for an object's active setting name and store it in
 * ActiveSetting.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl,
                                      Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer,
                                      Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainerBase,
                                      IDesktop,
                                      IDisposable,
                                      IDesktopUserControlWithSettings,
                                      ILuaExtensionContainer,
                                      ILuaExtensionContainerCore,
                                      ITransversableElement,
                                      IFocusableElement,
                                      IReportUIGrid
    {
        #region methods

        /// <summary>
        /// Returns at once when a view is already installed, so it only takes effect on a grid that
        /// has no view yet.
        /// </summary>
        private async Task InitializeTreeListViewAsync()
        {
            if (gridDataControl1.View != null)
            {
                return;
            }

            if (gridDataControl1.View != null)
            {
                ReleaseView();
            }

            // Both are cleared here and nothing in this method sets them again, so data has to be
            // bound after this method returns.
            gridDataControl1.ItemsSource = null;
            gridDataControl1.DataContext = null;

            var treeListView = new TreeListView();
            // Selfreference mode builds the hierarchy from flat rows by matching each row's
            // ParentFieldName value against another row's KeyFieldName value. For example, a row
            // whose parent value is 5 becomes a child of the row whose key is 5.
            treeListView.TreeDerivationMode          = TreeDerivationMode.Selfreference;
            treeListView.AutoWidth                   = true;
            treeListView.AutoScrollOnSorting         = true;
            treeListView.NavigationStyle             = GridViewNavigationStyle.Row;
            treeListView.AllowRecursiveNodeChecking  = false;

            // The tuple's first item becomes the key field and the second the parent field. This
            // await finishes before the view is attached, so gridDataControl1 has no view until
            // both names are known.
            var keyFields = await GetKeyFieldNamesAsync();
            treeListView.KeyFieldName    = keyFields.Item1;
            treeListView.ParentFieldName = keyFields.Item2;

            // Assigned only after the key and parent fields are set, so the tree derives its
            // hierarchy from those fields from the start.
            gridDataControl1.View = treeListView;

            // Handlers are registered by event name through eventBindings rather than with +=, so
            // eventBindings holds these subscriptions. PreviewMouseDown is a tunnelling event and
            // reaches OnTreeMouseDown before MouseDown reaches Grid_MouseDown.
            eventBindings.AddHandler<MouseButtonEventArgs>(treeListView, "MouseDown",
                                                           new Action<object, MouseButtonEventArgs>(Grid_MouseDown));
            eventBindings.AddHandler<MouseButtonEventArgs>(treeListView, "MouseDoubleClick",
                                                           new Action<object, MouseButtonEventArgs>(View_MouseDoubleClick));
            eventBindings.AddHandler<MouseButtonEventArgs>(treeListView, "MouseRightButtonUp",
                                                           new Action<object, MouseButtonEventArgs>(View_MouseRightButtonUp));
            eventBindings.AddHandler<GridMenuEventArgs>(treeListView, "ShowGridMenu",
                                                        new Action<object, GridMenuEventArgs>(OnGridMenuShowing));
            eventBindings.AddHandler<TreeListCellValueChangedEventArgs>(treeListView, "CellValueChanged",
                                                                        new Action<object, TreeListCellValueChangedEventArgs>(Treeview_CellValueChanged));
            eventBindings.AddHandler<TreeListNodeValidationEventArgs>(treeListView, "ValidateNode",
                                                                      new Action<object, TreeListNodeValidationEventArgs>(Treeview_ValidateNode));
            eventBindings.AddHandler<TreeListNodeEventArgs>(treeListView, "NodeChanged",
                                                            new Action<object, TreeListNodeEventArgs>(OnNodeChanged));
            eventBindings.AddHandler<TreeListShowingEditorEventArgs>(treeListView, "ShowingEditor",
                                                                     new Action<object, TreeListShowingEditorEventArgs>(Treeview_ShowingEditor));
            eventBindings.AddHandler<MouseButtonEventArgs>(treeListView, "PreviewMouseDown",
                                                           new Action<object, MouseButtonEventArgs>(OnTreeMouseDown));
        }

        /// <summary>
        /// Passes CurrentlySelectedGridIsAlwaysReloaded along with objectName and assigns whatever
        /// the connector returns, null included, to ActiveSetting unchanged.
        /// </summary>
        private async Task LoadActiveSettingAsync(IServerConnector connector, string objectName)
        {
            var setting = await connector.GetActiveSettingName(objectName, CurrentlySelectedGridIsAlwaysReloaded);
            ActiveSetting = setting;
        }

        /// <summary>
        /// Makes the same request and assignment as LoadActiveSettingAsync. If the connector call
        /// throws, ActiveSetting keeps its previous value because the assignment is never reached.
        /// </summary>
        private async Task ReloadActiveSettingAsync(IServerConnector connector, string objectName)
        {
            var setting = await connector.GetActiveSettingName(objectName, CurrentlySelectedGridIsAlwaysReloaded);
            ActiveSetting = setting;
        }

        #endregion
    }
}
