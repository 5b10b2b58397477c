/*
 * Exposes the grid columns and filter controls of the VelrinexBI control as fields, removes the
 * data grid, adds tree-list nodes and starts its asynchronous work. Each async entry point builds
 * an IAsyncStateMachine struct with state -1, gives it the owning control and calls the builder's
 * Start. Start runs the struct's MoveNext on the current thread until the first await that has not
 * completed. The Task-returning methods then return the builder's Task. Both GetAdditionalFields
 * and the grid removal do nothing when dataGrid is null.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using static Velrinex.Client.Windows.Controls.VelrinexBIObject;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexBI : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl, IDisposable, IComponentConnector
{
	public cFields GetAdditionalFields()
	{
		cFields fields = new cFields();
		// Without a grid the result is empty; filter controls are then skipped as well, not just
		// the columns.
		if (dataGrid == null)
		{
			return fields;
		}
		foreach (GridColumn columns in dataGrid.Columns)
		{
			// Every grid column becomes a Text field whose FCorrespondentColumn points at the
			// GridColumn.
			cField field = new cField(columns.Name, eFieldType.Text);
			field.Set(cFields.FCorrespondentColumn, columns);
			fields.Add(field.MExt.FSource, field);
		}

		cField filterField;
		foreach (VelrinexBIObject.CFilterField xControl in StackPanelFilterFields.GetChildrenOfType<VelrinexBIObject.CFilterField>())
		{
			// Each filter control yields two fields under the same display name: one typed with
			// the filter's FieldType that points at the input control, and one Text field that
			// points at the filter definition.
			filterField = new cField(xControl.MExt.FFilter!.DisplayName, xControl.MExt.FFilter!.FieldType);
			filterField.Set(cFields.FCorrespondentColumn, xControl.XControl);
			fields.Add(filterField.MExt.FSource, filterField);
			filterField = new cField(xControl.MExt.FFilter!.DisplayName, eFieldType.Text);
			filterField.Set(cFields.FCorrespondentColumn, xControl.MExt.FFilter);
			fields.Add(filterField.MExt.FSource, filterField);
		}

		return fields;
	}

	[AsyncStateMachine(typeof(EmptyTaskStateMachine))]
	private Task RunQuery()
	{
		EmptyTaskStateMachine stateMachine = new EmptyTaskStateMachine
		{
			builder = AsyncTaskMethodBuilder.Create(),
			Owner = this,
			state = -1
		};
		// Exceptions from the machine's body are stored in the returned Task rather than thrown
		// here.
		stateMachine.builder.Start(ref stateMachine);
		return stateMachine.builder.Task;
	}

	private void AttachGridHandlers()
	{
		if (dataGrid == null)
		{
			return;
		}
		// The focus handlers are unsubscribed before the grid is removed from GridContent and the
		// field is cleared, so the dropped grid no longer calls into this control.
		dataGrid.GotFocus -= DataGrid_GotFocus;
		dataGrid.LostFocus -= DataGrid_LostFocus;
		GridContent.Children.Remove(dataGrid);
		dataGrid = null;
	}

	[AsyncStateMachine(typeof(AsyncVoidStateMachine))]
	private void DataGrid_LostFocus(object sender, RoutedEventArgs e)
	{
		// With AsyncVoidMethodBuilder the handler returns to the event source at the first pending
		// await, and nothing can await or observe the rest of the work.
		AsyncVoidStateMachine stateMachine = new AsyncVoidStateMachine
		{
			Builder = AsyncVoidMethodBuilder.Create(),
			Owner = this,
			State = -1
		};
		stateMachine.Builder.Start(ref stateMachine);
	}

	[AsyncStateMachine(typeof(EventStateMachine))]
	private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
	{
		// Unlike the LostFocus handler, this machine receives the sender, so its body can act on
		// the grid that raised the event.
		EventStateMachine stateMachine = new EventStateMachine
		{
			Builder = AsyncVoidMethodBuilder.Create(),
			Owner = this,
			sender = sender,
			State = -1
		};
		stateMachine.Builder.Start(ref stateMachine);
	}

	[AsyncStateMachine(typeof(ErrorLoggingStateMachine))]
	public Task Start()
	{
		ErrorLoggingStateMachine stateMachine = new ErrorLoggingStateMachine
		{
			builder = AsyncTaskMethodBuilder.Create(),
			owner = this,
			state = -1
		};
		stateMachine.builder.Start(ref stateMachine);
		return stateMachine.builder.Task;
	}

	[AsyncStateMachine(typeof(BackgroundStateMachine))]
	private Task RefreshAsync()
	{
		BackgroundStateMachine stateMachine = new BackgroundStateMachine
		{
			builder = AsyncTaskMethodBuilder.Create(),
			owner = this,
			state = -1
		};
		stateMachine.builder.Start(ref stateMachine);
		return stateMachine.builder.Task;
	}

	private TreeListNode AddRootNode(object item)
	{
		// Root nodes go straight into treeListView1; AddChildNode attaches under a given node
		// instead.
		TreeListNode treeListNode = new TreeListNode(item);
		treeListView1.Nodes.Add(treeListNode);
		return treeListNode;
	}

	private TreeListNode AddChildNode(TreeListNode root, object item)
	{
		TreeListNode treeListNode = new TreeListNode(item);
		root.Nodes.Add(treeListNode);
		return treeListNode;
	}

	private partial struct LoadDataStateMachine : IAsyncStateMachine
	{
		public int State;

		public AsyncVoidMethodBuilder Builder;

		public CalculateRowEventArgs RowArgs;

		public VelrinexBI Owner;

		/// <summary>
		/// FilterText, Table and Awaiter are fields rather than locals so that their values outlive
		/// a suspension and are still there when MoveNext resumes after an await.
		/// </summary>
		private string FilterText;

		private ServerConnectorDataTable Table;

		private TaskAwaiter Awaiter;
	}
}
