using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The report view's start, its query and its filter bar: the members that the built pieces of
    /// VelrinexBI call and no piece holds. The async methods of .2 are written as the compiler
    /// writes them (a state machine each); the machines below run their work.
    /// </summary>
    public partial class VelrinexBI
    {
        /// <summary>
        /// The report view of a desktop (DefaultPlugins: the BusinessIntelligence menu method).
        /// </summary>
        public VelrinexBI(VelrinexDesktop desktop, IServerConnector connector)
        {
            InitializeComponent();
            waitingDialog = new LoadingControl.WaitingDialog();
            Connector = connector;
            Desktop = desktop;
        }

        /// <summary>
        /// Lists the reports: the custom reports folder (BuildObjectFields), one row each.
        /// </summary>
        private Task StartReportsAsync()
        {
            BIObjects = new VelrinexBIObjects();
            BuildObjectFields(this);
            foreach (VelrinexBIObject biobject in BIObjects)
                AddRootNode(new ReportObject { Name = biobject.Name, Executor = biobject });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the selected report's query and shows its rows.
        /// </summary>
        private async Task RunQueryAsync()
        {
            VelrinexBIObject biobject = ActiveBIObject;
            if (biobject == null)
                return;
            biobject.Execute();
            await LoadReportAsync(biobject);
        }

        /// <summary>
        /// Reads the rows of the report from its object, with the filter its filter fields gave
        /// (Execute), its aggregates and its order, converts them to the presentation fields and
        /// shows them: in a new list, and in a pivot grid for a pivot report.
        /// </summary>
        private async Task LoadReportAsync(VelrinexBIObject biobject)
        {
            var table = new ServerConnectorDataTable(Connector, biobject.ObjectName);
            await table.Open(biobject.Filter ?? new cFilter(), biobject.AggregateFields, biobject.OrderBy, null);
            biobject.ConvertTable(table);
            biobject.Loaded = true;

            AttachGridHandlers();
            dataGrid = new VelrinexGrid(desktop);
            dataGrid.GotFocus += DataGrid_GotFocus;
            dataGrid.LostFocus += DataGrid_LostFocus;
            GridContent.Children.Add(dataGrid);
            dataGrid.ConnectorDataTable = table;
            dataGrid.DetailItemSource = table.Table?.DefaultView;

            if (biobject.IsPivotGrid)
            {
                if (pivotGrid != null)
                    GridContent.Children.Remove(pivotGrid);
                pivotGrid = new PivotGridControl { DataSource = table.Table };
                pivotGrid.Loaded += Pivotgrid_Loaded;
                GridContent.Children.Add(pivotGrid);
                ActiveControl = pivotGrid;
            }
            else
            {
                ActiveControl = biobject.IsChart ? chart : GridContent;
                fillFilterFields(biobject);
            }
        }

        /// <summary>
        /// The waiting dialog is done: the report it waited for is read and shown.
        /// </summary>
        private async void wait_OnDone(object sender, EventArgs e)
        {
            VelrinexBIObject biobject = ActiveBIObject;
            if (biobject == null || biobject.Loaded)
                return;
            await LoadReportAsync(biobject);
            waitingDialog.BIObjectNotComplete = false;
        }

        /// <summary>
        /// Shows one text box for each visible filter field of the report; what is typed becomes
        /// the field's value, which the report's next query filters by (CreateFilter).
        /// </summary>
        private void fillFilterFields(VelrinexBIObject biobject)
        {
            StackPanelFilterFields.Children.Clear();
            foreach (VelrinexBIObject.CFilterField filterField in biobject.FilterFields.Where(f => !f.Invisible))
            {
                var textBox = new TextBox { Tag = filterField, Text = Convert.ToString(filterField.Value) };
                textBox.TextChanged += (sender, e) => filterField.Value = textBox.Text;
                filterField.XControl = textBox;
                StackPanelFilterFields.Children.Add(new Label { Content = filterField.Caption });
                StackPanelFilterFields.Children.Add(textBox);
            }
        }

        /// <summary>
        /// One step of a task-returning state machine: starts the work, waits for it once, and ends
        /// the machine's task with the work's result or exception.
        /// </summary>
        private static void AwaitStep<TStateMachine>(ref int state, ref AsyncTaskMethodBuilder builder, ref TaskAwaiter awaiter, Func<Task> work, ref TStateMachine machine)
            where TStateMachine : IAsyncStateMachine
        {
            try
            {
                if (state != 0)
                {
                    awaiter = work().GetAwaiter();
                    if (!awaiter.IsCompleted)
                    {
                        state = 0;
                        builder.AwaitUnsafeOnCompleted(ref awaiter, ref machine);
                        return;
                    }
                }
                state = -2;
                awaiter.GetResult();
            }
            catch (Exception ex)
            {
                state = -2;
                builder.SetException(ex);
                return;
            }
            builder.SetResult();
        }

        private struct EmptyTaskStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncTaskMethodBuilder builder;
            public VelrinexBI Owner;
            private TaskAwaiter awaiter;

            public void MoveNext() => AwaitStep(ref state, ref builder, ref awaiter, Owner.RunQueryAsync, ref this);

            public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// The list lost the focus: the view's content is the active control again.
        /// </summary>
        private struct AsyncVoidStateMachine : IAsyncStateMachine
        {
            public int State;
            public AsyncVoidMethodBuilder Builder;
            public VelrinexBI Owner;

            public void MoveNext()
            {
                State = -2;
                Owner.ActiveControl = Owner.GridContent;
                Builder.SetResult();
            }

            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// The list got the focus: it is the active control.
        /// </summary>
        private struct EventStateMachine : IAsyncStateMachine
        {
            public int State;
            public AsyncVoidMethodBuilder Builder;
            public VelrinexBI Owner;
            public object sender;

            public void MoveNext()
            {
                State = -2;
                Owner.ActiveControl = sender as UIElement;
                Builder.SetResult();
            }

            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// Start: lists the reports; a failure is logged.
        /// </summary>
        private struct ErrorLoggingStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncTaskMethodBuilder builder;
            public VelrinexBI owner;

            public void MoveNext()
            {
                state = -2;
                try
                {
                    owner.StartReportsAsync().GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    owner.LogError(ex, "Start");
                }
                builder.SetResult();
            }

            public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// RefreshAsync: the selected report is read again.
        /// </summary>
        private struct BackgroundStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncTaskMethodBuilder builder;
            public VelrinexBI owner;
            private TaskAwaiter awaiter;

            public void MoveNext() => AwaitStep(ref state, ref builder, ref awaiter, owner.RunQuery, ref this);

            public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// No built piece starts this machine and its body is not carried: it ends at once.
        /// </summary>
        private partial struct LoadDataStateMachine
        {
            public void MoveNext()
            {
                State = -2;
                Builder.SetResult();
            }

            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }
    }

    internal static class VelrinexBIPanelExtensions
    {
        /// <summary>
        /// The items of type T that a panel holds, as children or as the Tag of a child (the filter
        /// fields of the report's filter bar), nested panels included.
        /// </summary>
        internal static IEnumerable<T> GetChildrenOfType<T>(this Panel panel)
        {
            foreach (FrameworkElement child in panel.Children.OfType<FrameworkElement>())
            {
                if (child is T item)
                    yield return item;
                else if (child.Tag is T tag)
                    yield return tag;
                if (child is Panel inner)
                    foreach (T nested in inner.GetChildrenOfType<T>())
                        yield return nested;
            }
        }
    }
}
