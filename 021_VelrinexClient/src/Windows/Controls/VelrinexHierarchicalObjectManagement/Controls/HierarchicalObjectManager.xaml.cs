/*
 * Pairs a hierarchical tree view with a detail area on a VelrinexDesktop. Tree selections become
 * detail controls, and the control keeps a back/forward history of what was shown. Setting Desktop
 * hooks the desktop's detail-opened, back, forward and refresh events. Setting SelectedRecord
 * builds a control and assigns it to RightSideController. Each RightSideController change pushes a
 * snapshot of the tree and selection into the history manager, then hands the control to the
 * desktop to show. Back, Forward and closing a detail view pop a snapshot and restore it, setting
 * a flag so the next SelectedRecord change does not build a new control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CloneUtilities;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.HistoryManager;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Extensions;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Controls;

/// <summary>
/// Interaction logic for HierarchicalObjectManager.xaml
/// </summary>
public partial class HierarchicalObjectManager : UserControl, IPluginObject, IDesktopUserControl, IDisposable, ISelfHistoryManagedControl {
	/// <summary>
	/// Stores the history snapshots, constructed with 20. Push adds an entry on every
	/// RightSideController change. GoBack and GoForward return an entry, or null when there is none
	/// in that direction, as the null checks below handle.
	/// </summary>
	readonly HistoryManager<VentureManagementHistoryModel> _databaseObjectManagerRefreshHistoryManager = new(20);
	/// <summary>
	/// Set just before RestoreHistory. HandleSelectedRecordChanged clears it and skips that one
	/// call, so the restored control is kept.
	/// </summary>
	bool _databaseObjectManagerRefreshing;
	public static readonly DependencyProperty DatabaseObjectNameProperty = DependencyProperty.Register( nameof( DatabaseObjectName ), typeof( string ), typeof( HierarchicalObjectManager ) );
	public static readonly DependencyProperty ConnectorProperty = DependencyProperty.Register( nameof( Connector ), typeof( ServerConnector ), typeof( HierarchicalObjectManager ) );
	/// <summary>
	/// Each change moves the event subscriptions from the old desktop to the new one in
	/// DesktopChanged.
	/// </summary>
	public static readonly DependencyProperty DesktopProperty = DependencyProperty.Register( nameof( Desktop ), typeof( VelrinexDesktop ), typeof( HierarchicalObjectManager ), new PropertyMetadata( OnDesktopChanged ) );

	public static readonly DependencyProperty RightSideControllerProperty = DependencyProperty.Register( nameof( RightSideController ), typeof( FrameworkElement ),
	                                                                                                     typeof( HierarchicalObjectManager ),
	                                                                                                     new PropertyMetadata( OnRightSideControllerChanged ) );

	/// <summary>
	/// Each change runs HandleSelectedRecordChanged, which may replace RightSideController.
	/// </summary>
	public static readonly DependencyProperty SelectedRecordProperty = DependencyProperty.Register( nameof( SelectedRecord ), typeof( ISelectedTreeViewItem ),
	                                                                                                typeof( HierarchicalObjectManager ),
	                                                                                                new PropertyMetadata( OnSelectedRecordOrDesktopChanged ) );

	IEvents? _events;

	bool _default = false;

	public ISelectedTreeViewItem SelectedRecord {
		get => (ISelectedTreeViewItem)GetValue( SelectedRecordProperty );
		set => SetValue( SelectedRecordProperty, value );
	}

	public FrameworkElement RightSideController {
		get => (FrameworkElement)GetValue( RightSideControllerProperty );
		set => SetValue( RightSideControllerProperty, value );
	}

	public string DatabaseObjectName {
		get => (string)GetValue( DatabaseObjectNameProperty );
		set => SetValue( DatabaseObjectNameProperty, value );
	}


	public HierarchicalObjectManager() {
		InitializeComponent();
		// Bindings inside the grid resolve against this control's own properties.
		GridLayout.DataContext = this;
	}


	#region Event Handling

	/// <summary>
	/// <see cref="DesktopProperty"/>
	/// </summary>
	static void OnDesktopChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) => ((HierarchicalObjectManager)d).DesktopChanged( e );

	/// <summary>
	/// <see cref="DesktopProperty"/>
	/// </summary>
	void DesktopChanged( DependencyPropertyChangedEventArgs e ) {
		// Unhook from the previous desktop first so its events no longer reach this control.
		if ( e.OldValue is VelrinexDesktop oldValue ) {
			oldValue.DetailViewOpened -= DesktopOnDetailViewOpened;
			oldValue.GoBackEmbedded -= Back;
			oldValue.GoForwardEmbedded -= Forward;

			oldValue.RefreshButtonClicked -= DesktopOnRefreshButtonClicked;
		}

		var value = e.NewValue as VelrinexDesktop;

		// A null desktop leaves this control with no desktop subscriptions at all.
		if ( value == null ) {
			return;
		}

		value.DetailViewOpened += DesktopOnDetailViewOpened;
		value.GoBackEmbedded += Back;
		value.GoForwardEmbedded += Forward;

		value.RefreshButtonClicked += DesktopOnRefreshButtonClicked;

		// Registers this control with the desktop as the one managing its own history, which
		// exposes CanGoBack.
		value.SetSelfHistoryManagedControl( this );
	}

	/// <summary>
	/// This is an async void handler that no caller awaits, so exceptions are caught and logged
	/// here.
	/// </summary>
	async void DesktopOnRefreshButtonClicked( object sender, RoutedEventArgs routedEventArgs ) {
		try {
			await HierarchicalTreeView.LoadChildrenAsync( null );
		} catch ( Exception e ) {
			this.LogError( e, "HierarchicalTreeView, DesktopOnRefreshButtonClicked" );
		}
	}

	void Forward( object sender, RoutedEventArgs routedEventArgs ) {
		var record = _databaseObjectManagerRefreshHistoryManager.GoForward();
		// With nothing to go forward to, the current view stays as it is.
		if ( record == null ) {
			return;
		}

		// Set before restoring so the selection change caused by RestoreHistory is skipped.
		_databaseObjectManagerRefreshing = true;

		RestoreHistory( record );
	}

	void Back( object sender, RoutedEventArgs routedEventArgs ) {
		var record = _databaseObjectManagerRefreshHistoryManager.GoBack();
		if ( record == null ) {
			return;
		}

		_databaseObjectManagerRefreshing = true;

		RestoreHistory( record );
	}


	void DesktopOnDetailViewOpened( object sender, RoutedEventArgs routedEventArgs ) {
		// A sender that is not a FrameworkElement gives null, which clears the detail area.
		RightSideController = sender as FrameworkElement;
	}


	/// <summary>
	/// <see cref="RightSideControllerProperty"/>
	/// </summary>
	static async void OnRightSideControllerChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) => await ((HierarchicalObjectManager)d).RightSideControllerChanged( e );

	/// <summary>
	/// <see cref="RightSideControllerProperty"/>
	/// </summary>
	async Task RightSideControllerChanged( DependencyPropertyChangedEventArgs e ) {
		// The save and close subscriptions move from the outgoing detail view to the incoming one.
		// Other control types get no subscriptions.
		if ( e.OldValue is VelrinexDetailViewEx oldValue ) {
			oldValue.AfterRecordSaved -= DetailViewOnAfterRecordSaved;
			oldValue.CloseMe -= DetailViewOnCloseMe;
		}

		if ( e.NewValue is VelrinexDetailViewEx value ) {
			value.AfterRecordSaved += DetailViewOnAfterRecordSaved;
			value.CloseMe += DetailViewOnCloseMe;
		}

		// The snapshot holds the new control, the root items copied through CloneAll into a new
		// list by ToList, and the tree's selection.
		var model = new VentureManagementHistoryModel();
		model.RightSideControl = RightSideController;
		model.TreeViewRootItems = CloneExtensions.CloneAll<RecordTreeViewItemViewModel>( HierarchicalTreeView.TreeViewRootItems ).ToList();
		model.SelectedRecord = HierarchicalTreeView.SelectedRecord;
		_databaseObjectManagerRefreshHistoryManager.Push( model );

		// The desktop's detail view is set even when the new value is null, so clearing
		// RightSideController empties the area. Only a non-null control is then shown and focused.
		await Desktop.SetDetailViewAsync( e.NewValue as UIElement );

		if ( e.NewValue == null ) {
			return;
		}

		await Desktop.ShowDetailViewAsync();

		RightSideController.Focus();
	}

	/// <summary>
	/// <see cref="SelectedRecordProperty"/>
	/// </summary>
	static async void OnSelectedRecordOrDesktopChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) => await ((HierarchicalObjectManager)d).HandleSelectedRecordChanged( e );

	/// <summary>
	/// <see cref="SelectedRecordProperty"/>
	/// </summary>
	async Task HandleSelectedRecordChanged( DependencyPropertyChangedEventArgs e ) {
		// This change comes from RestoreHistory, so consume the flag and keep the restored
		// control.
		if ( _databaseObjectManagerRefreshing ) {
			_databaseObjectManagerRefreshing = false;

			return;
		}

		var selectedRecord = e.NewValue as SelectedRecordModel;
		var oldRecord = e.OldValue as SelectedRecordModel;

		// A new SelectedRecordModel creates its control unless it equals the previous one. An
		// equal one falls through to the child-object check, so reselecting the same record
		// creates nothing unless it is also a SelectedChildObjectModel.
		if ( selectedRecord != null && ( oldRecord == null || !oldRecord.Equals( selectedRecord ) ) ) {
			RightSideController = await selectedRecord.CreateControl( Connector, Desktop, this, this );

			return;
		}

		if ( e.NewValue is not SelectedChildObjectModel childObjectModel ) {
			return;
		}

		// Child objects build their control from the connector and desktop alone.
		RightSideController = await childObjectModel.CreateControl( Connector, Desktop );
	}

	void DetailViewOnCloseMe( object sender, CloseMeEventArgs closeMeEventArgs ) {
		// Detach from the closing view before history may replace it.
		if ( RightSideController is VelrinexDetailViewEx municontrol ) {
			municontrol.AfterRecordSaved -= DetailViewOnAfterRecordSaved;
			municontrol.CloseMe -= DetailViewOnCloseMe;
		}

		// Closing steps back one history entry. With none left, the detail area is cleared.
		var record = _databaseObjectManagerRefreshHistoryManager.GoBack();

		if ( record == null ) {
			RightSideController = null;
		} else {
			_databaseObjectManagerRefreshing = true;

			RestoreHistory( record );
		}

		// A grid that comes back into view after closing is refreshed, passing true.
		if ( RightSideController is not VelrinexGrid grid ) {
			return;
		}

		grid.Refresh( true );
	}

	/// <summary>
	/// After the open detail view saves, this refreshes the current tree item. Exceptions are
	/// logged because nothing awaits this handler.
	/// </summary>
	async void DetailViewOnAfterRecordSaved( object sender, RoutedEventArgs routedEventArgs ) {
		try {
			await HierarchicalTreeView.RefreshActualTreeViewItem();
		} catch ( Exception exception ) {
			this.LogError( exception, "HierarchicalObjectManager, DetailViewOnAfterRecordSaved" );
		}
	}


	async void HierarchicalTreeViewOnAddNewDetailRecord( object sender, GridDetailObjectEventArgs e ) {
		// Opens a new-record detail view for the object and record GUID from the event args. The
		// result may be null.
		var detailView = await Desktop.ShowDetailAsync( e.Object, e.RecordGUID, "Neuer Datensatz", this, true, null, false );

		var muni = detailView;

		if ( muni != null ) {
			// When that view saves, AfterRecordSaved loads the new record's children into the
			// tree.
			muni.AfterRecordSaved += AfterRecordSaved;
		}

		// Setting this also pushes a history entry and shows the view through
		// RightSideControllerChanged. A result that is not a VelrinexDetailViewEx becomes null and
		// clears the detail area.
		RightSideController = muni;
	}

	async void AfterRecordSaved( object sender, RoutedEventArgs routedEventArgs ) {
		try {
			// Only a ServerConnectorDataTable sender is handled, and only if it has a field with
			// the same key as the caption passed to ShowDetailAsync. Any other sender is ignored.
			if ( sender is not ServerConnectorDataTable dataTable || !dataTable.Fields.ContainsKey( "Neuer Datensatz" ) ) {
				return;
			}

			string id = dataTable.Fields["Neuer Datensatz"].ToString();

			await HierarchicalTreeView.LoadChildrenAsync( id );
		} catch ( Exception exception ) {
			this.LogError( exception, "Descriptions, AfterRecordSaved" );
		}
	}

	/// <summary>
	/// Re-attaches the current RightSideController to the desktop and shows it, and does nothing
	/// when none is set. Unlike a property change, this pushes no history entry.
	/// </summary>
	internal async Task LoadAsync() {
		if ( RightSideController == null ) {
			return;
		}

		await Desktop.SetDetailViewAsync( RightSideController );

		await Desktop.ShowDetailViewAsync();

		RightSideController.Focus();
	}

	void RestoreHistory( VentureManagementHistoryModel history ) {
		// Setting this runs RightSideControllerChanged, which also pushes a history entry and
		// shows the control. The tree's root items are then replaced wholesale with the snapshot's
		// items, and its selection is reapplied.
		RightSideController = history.RightSideControl;

		this.HierarchicalTreeView.TreeViewRootItems.Clear();

		ObservableCollectionExtensions.AddRange( this.HierarchicalTreeView.TreeViewRootItems, history.TreeViewRootItems );

		this.HierarchicalTreeView.SelectedRecord = history.SelectedRecord;
	}
	#endregion

	#region Interface Implementations

	public IEvents Events { get => _events; set => _events = value; }
	public bool Default { get => _default; set => _default = value; }

	public void Init( IServerConnector connector ) {

	}
	/// <summary>
	/// Events are not acted on, and the call completes at once.
	/// </summary>
	public Task DoEvent( IEvent @event ) => Task.CompletedTask;
	/// <summary>
	/// This parameterless Focus hides UIElement.Focus when called through this type. Calls through
	/// a UIElement reference still reach the base method.
	/// </summary>
	public void Focus() {
	}

	#endregion

	#region Data

	/// <summary>
	/// The dependency property is registered as ServerConnector, so any value stored must be a
	/// ServerConnector, and the getter casts to that type.
	/// </summary>
	public IServerConnector Connector {
		get => (ServerConnector)GetValue( ConnectorProperty );
		set => SetValue( ConnectorProperty, value );
	}

	public VelrinexDesktop Desktop {
		get => (VelrinexDesktop)GetValue( DesktopProperty );
		set => SetValue( DesktopProperty, value );
	}

	#endregion

	public void Dispose(  ) {
	}
	#region Implementation of ISelfHistoryManagedControl

	/// <inheritdoc />
	public bool CanGoBack() => _databaseObjectManagerRefreshHistoryManager.CanGoBack();

	#endregion
}
