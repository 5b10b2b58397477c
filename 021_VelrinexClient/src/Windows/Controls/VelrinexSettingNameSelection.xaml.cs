/*
 * Declares the bindable surface of a settings-name selection control. It covers dependency
 * properties for the server connector, setting type, data source, selected item, filter text and
 * database-object identifiers, plus commands a host can bind for selection, deletion, refresh and
 * opening an editor. Each public property is a thin wrapper over GetValue and SetValue, so values
 * pass through the WPF property system and can be set from XAML bindings as well as from code.
 * Private fields hold a working list of setting objects, a filter string and handler delegates
 * alongside that bindable state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Windows.Controls {
	public partial class VelrinexSettingNameSelection : UserControl {
		#region Properties

		/// <summary>
		/// Registered for the concrete ServerConnector type with a null default, so the control
		/// holds no connector until one is assigned or bound.
		/// </summary>
		public static readonly DependencyProperty ConnectorProperty = DependencyProperty.Register("Connector", typeof(Common.ServerConnector.ServerConnector), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		public static readonly DependencyProperty LoadByDbNameProperty = DependencyProperty.Register("LoadByDbName", typeof(bool), typeof(VelrinexSettingNameSelection), new PropertyMetadata(false));

		/// <summary>
		/// The GUID defaults to an empty string, while CustomTypeName below defaults to null, so
		/// code reading them has to treat different values as unset.
		/// </summary>
		public static readonly DependencyProperty DatabaseObjectGUIDProperty = DependencyProperty.Register("DatabaseObjectGUID", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(string.Empty));
		public static readonly DependencyProperty CustomTypeNameProperty = DependencyProperty.Register("CustomTypeName", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		/// <summary>
		/// Registered without metadata, so until it is set it holds the SettingType value whose
		/// underlying number is zero.
		/// </summary>
		public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(SettingType), typeof(VelrinexSettingNameSelection));

		/// <summary>
		/// No metadata is given, so the collection is null until a host supplies one.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(ObservableCollection<SettingObjectModel>), typeof(VelrinexSettingNameSelection));

		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(VelrinexSettingNameSelection));

		public RelayCommand ItemSelectedCommand {
			get { return (RelayCommand)GetValue(ItemSelectedCommandProperty); }
			set { SetValue(ItemSelectedCommandProperty, value); }
		}

		public RelayCommand ItemDeletedCommand {
			get { return (RelayCommand)GetValue(ItemDeletedCommandProperty); }
			set { SetValue(ItemDeletedCommandProperty, value); }
		}

		public RelayCommand RefreshCommand {
			get { return (RelayCommand)GetValue(RefreshCommandProperty); }
			set { SetValue(RefreshCommandProperty, value); }
		}


		/// <summary>
		/// Each command property defaults to null, so the control has no command to invoke until a
		/// parent sets or binds one.
		/// </summary>
		public static readonly DependencyProperty ItemSelectedCommandProperty =
			DependencyProperty.Register("ItemSelectedCommand", typeof(RelayCommand), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		public static readonly DependencyProperty ItemDeletedCommandProperty =
			DependencyProperty.Register("ItemDeletedCommand", typeof(RelayCommand), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		public static readonly DependencyProperty RefreshCommandProperty =
			DependencyProperty.Register("RefreshCommand", typeof(RelayCommand), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		public static readonly DependencyProperty OpenEditorCommandProperty =
			DependencyProperty.Register("OpenEditorCommand", typeof(RelayCommand), typeof(VelrinexSettingNameSelection), new PropertyMetadata(null));

		public RelayCommand OpenEditorCommand {
			get { return (RelayCommand)GetValue(OpenEditorCommandProperty); }
			set { SetValue(OpenEditorCommandProperty, value); }
		}

		/// <summary>
		/// Registered with only a change callback, so its default value is null rather than an
		/// empty string.
		/// </summary>
		public static readonly DependencyProperty DatabaseObjectNameProperty = DependencyProperty
		.Register("DatabaseObjectName", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(OnDatabaseObjectNamePropertyChangedCallback));

		private static void OnDatabaseObjectNamePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
		}

		public string DatabaseObjectName {
			get => (string)GetValue(DatabaseObjectNameProperty);
			set => SetValue(DatabaseObjectNameProperty, value);
		}

		/// <summary>
		/// As with DatabaseObjectName, passing only a callback leaves the default value null.
		/// </summary>
		public static readonly DependencyProperty FilterTextProperty = DependencyProperty
		.Register("FilterText", typeof(string), typeof(VelrinexSettingNameSelection), new PropertyMetadata(OnFilterTextChanged));

		private static void OnFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
		}

		public string FilterText {
			get => (string)GetValue(FilterTextProperty);
			set => SetValue(FilterTextProperty, value);
		}

		public bool LoadByDbName {
			get => (bool)GetValue(LoadByDbNameProperty);
			set => SetValue(LoadByDbNameProperty, value);
		}

		public bool IconsEnabled {
			get { return (bool)GetValue(IconsEnabledProperty); }
			set {
				SetValue(IconsEnabledProperty, value);
			}
		}

		// define data property for use with data bindings
		public static readonly DependencyProperty IconsEnabledProperty =
				DependencyProperty.Register("IconsEnabled", typeof(bool), typeof(VelrinexSettingNameSelection), new PropertyMetadata(false));


		private object selectedItemTemp;
		/// <summary>
		/// A plain CLR property backed by selectedItemTemp rather than a dependency property, so it
		/// raises no change notification and cannot be a binding target.
		/// </summary>
		public object SelectedItemTmp {
			get { return selectedItemTemp; }
			set {
				selectedItemTemp = value;
			}
		}

		public object SelectedItem {
			get => GetValue(SelectedItemProperty);
			set {
				// This equality check only guards assignments made through the wrapper, because
				// WPF bindings and XAML call SetValue directly and bypass it. The static
				// object.Equals handles null on either side, so assigning null when the value is
				// already null skips the write.
				if (!Equals(value, SelectedItem)) {
					SetValue(SelectedItemProperty, value);
				}
			}
		}

		public ObservableCollection<SettingObjectModel> DataSource {
			get => (ObservableCollection<SettingObjectModel>)GetValue(DataSourceProperty);
			set => SetValue(DataSourceProperty, value);
		}

		/// <summary>
		/// The setter accepts any IServerConnector, while the getter reads the stored value as
		/// ServerConnector, the registered type, before returning it as the interface.
		/// </summary>
		public Common.DataLayer.ServerClasses.IServerConnector Connector {
			get => (Common.ServerConnector.ServerConnector)GetValue(ConnectorProperty);
			set => SetValue(ConnectorProperty, value);
		}

		public string DatabaseObjectGUID {
			get => (string)GetValue(DatabaseObjectGUIDProperty);
			set => SetValue(DatabaseObjectGUIDProperty, value);
		}

		public string CustomTypeName {
			get => (string)GetValue(CustomTypeNameProperty);
			set => SetValue(CustomTypeNameProperty, value);
		}

		public SettingType Type {
			get => (SettingType)GetValue(TypeProperty);
			set => SetValue(TypeProperty, value);
		}

		/// <summary>
		/// The readonly modifier fixes only the list reference, so items can still be added or
		/// removed while the same instance is kept.
		/// </summary>
		private readonly List<SettingObjectModel> settingObjects = new List<SettingObjectModel>();

		private string filterText;

		private ItemSelectionChangedDelegate TileSelectionHandler;

		private ItemSelectionChangedDelegate EditSelectionHandler;

		private RoutedEventHandler itemDeletedHandler;

		#endregion
	}
}
