/*
 * Shows log entries from a view model in a DevExpress grid and keeps the grid scrolled to its last
 * row while the view model's ScrollToBottom flag is set. The flag reaches this control through a
 * one-way binding, and the binding's change callback scrolls the view. Double-clicking a header or
 * cell clears the flag in the view model. A button exports the message of each visible log row to
 * a text file, and the plugin and desktop members hold settable references but do no work of their
 * own.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls.Version_2.LogViewer
{
    /// <summary>
    /// Interaction logic for LogViewer.xaml
    /// </summary>
    public partial class LogViewer : UserControl, IPluginObject, IDesktopUserControlV2
    {
        #region ScrollToBottom
        //***************************************
        public static readonly DependencyProperty ScrollToBottomProperty = DependencyProperty.Register("ScrollToBottom", typeof(bool), typeof(LogViewer), new PropertyMetadata(false, ScrollToBottomChanged));

        public bool ScrollToBottom
        {
            get { return (bool)GetValue(ScrollToBottomProperty); }
            set { SetValue(ScrollToBottomProperty, value); }
        }

        /// <summary>
        /// Runs on every change of the property, whether to true or false, and scrolls to the last
        /// visible row each time. When the grid has no visible rows, the list index passed is -1.
        /// </summary>
        private static void ScrollToBottomChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LogViewer? view = sender as LogViewer;
            if (view != null)
            {
                view.tableView.ScrollIntoView(view.gridControl.GetRowHandleByListIndex(view.gridControl.VisibleRowCount - 1));
            }
        }
        //***************************************
        #endregion

        #region LogViewerViewModel
        //***************************************
        private LogViewerViewModel? LogViewerViewModelDS;
        public LogViewerViewModel? LogViewerViewModel
        {
            get { return LogViewerViewModelDS; }
            set { LogViewerViewModelDS = value; }
        }
        //***************************************
        #endregion

        public LogViewer()
        {
            InitializeComponent();
            this.LogViewerViewModel = LogViewerViewModel.Create(this.Dispatcher);
            // The data context is the control itself, so the binding path below starts at the
            // LogViewerViewModel property.
            this.DataContext = this;

            Binding b = new Binding("LogViewerViewModel.ScrollToBottom");
            b.Mode = BindingMode.OneWay;
            // The binding source is the view model's ScrollToBottom flag, so ScrollToBottomChanged
            // fires when that flag notifies a change.
            this.SetBinding(ScrollToBottomProperty, b);
            // Setting the current value here keeps the one-way binding made just above.
            this.SetCurrentValue(ScrollToBottomProperty, true);
        }

        private void GridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TableViewHitInfo hit = ((TableView)(sender as GridControl)!.View).CalcHitInfo(e.OriginalSource as DependencyObject);
            // Only a double-click on the header panel, a column header or a data cell stops
            // auto-scroll. Clearing the view model flag flows back through the binding into
            // ScrollToBottomChanged.
            if (hit.HitTest == TableViewHitTest.ColumnHeaderPanel || hit.HitTest == TableViewHitTest.ColumnHeader || hit.HitTest == TableViewHitTest.RowCell)
            {
                LogViewerViewModel!.ScrollToBottom = false;
            }
        }


        public IServerConnector? Connector { get; set; }
        public IEvents? Events { get; set; }
        public bool Default { get; set; }
        public void Init(IServerConnector connector)
        {
        }

        public Task DoEvent(IEvent @event)
        {
            // Returns a task that is already complete, so callers awaiting events continue at
            // once.
            return Task.CompletedTask;
        }

        public void Focus()
        {
        }

        public VelrinexDesktop? Desktop { get; set; }
        public bool IsCloseable => true;

        private void VelrinexButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "txt|*.txt"; // Filter files by extension
            // The machine name is joined with no separator, so a machine named PC1 gets the file
            // name PC1Logview.txt.
            dialog.FileName = Environment.MachineName + "Logview.txt";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StringBuilder msgtext = new StringBuilder();
                // Walks the visible rows in display order. Rows that are not LogItem instances are
                // skipped, and only each Message is written, one per line.
                for (int i = 0; i < gridControl.VisibleRowCount; i++)
                {
                    var logItem = gridControl.GetRow(gridControl.GetRowHandleByListIndex(i)) as LogItem;
                    if (logItem != null)
                    {
                        msgtext.AppendLine(logItem.Message);
                    }
                }

                // Replaces any existing file at the chosen path.
                File.WriteAllText(dialog.FileName, msgtext.ToString());
            }
        }
    }
}
