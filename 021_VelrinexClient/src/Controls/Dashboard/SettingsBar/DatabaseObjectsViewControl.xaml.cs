/*
 * Loads database object records through a server connector and keeps them as a full list and a
 * name-filtered list. Setting Connector starts a load, which reads the rows, builds models and
 * replaces both lists on the UI thread. Changing FilterText rebuilds the filtered list from the
 * full list. Loads from every instance share one static semaphore, so they run one at a time.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
	/// <summary>
	/// Interaction logic for DatabaseObjectsViewControl.xaml
	/// </summary>
	public partial class DatabaseObjectsViewControl : UserControl
	{
		/// <summary>
		/// Static, so loads are serialized across all instances of this control, not per control.
		/// </summary>
		private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public event SelectionChangedEventHandler SelectionChanged;

      /// <summary>
      /// Re-raises the selection change as this control's own event, with the control as sender and
      /// the original arguments.
      /// </summary>
      private   void TreeViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);


        }

       


        #region Database Objects DependencyProperty
        static readonly DependencyProperty DatabaseObjectsProperty =
            DependencyProperty.Register("FilteredDatabaseObjects", typeof(ObservableCollection<DatabaseObjectModel>),
            typeof(DatabaseObjectsViewControl));

        public ObservableCollection<DatabaseObjectModel>? FilteredDatabaseObjects
        {
            get { return (ObservableCollection<DatabaseObjectModel>?)GetValue(DatabaseObjectsProperty); }
            set { SetValue(DatabaseObjectsProperty, value); }
        }
        #endregion

        public DatabaseObjectModel? SelectedDatabaseObject { get => (DatabaseObjectModel?)GetValue(SelectedDatabaseObjectProperty); set => SetValue(SelectedDatabaseObjectProperty, value); }

        #region Selected Databaseobject DependencyProperty
        static readonly DependencyProperty SelectedDatabaseObjectProperty =
            DependencyProperty.Register("SelectedDatabaseObject", typeof(DatabaseObjectModel),
            typeof(DatabaseObjectsViewControl));


        #endregion

        public ObservableCollection<DatabaseObjectModel>? AllDatabaseObjects { get => (ObservableCollection<DatabaseObjectModel>?)GetValue(AllDatabaseObjectsProperty); set => SetValue(AllDatabaseObjectsProperty, value); }

        #region Database Objects DependencyProperty
        static readonly DependencyProperty AllDatabaseObjectsProperty =
            DependencyProperty.Register("AllDatabaseObjects", typeof(ObservableCollection<DatabaseObjectModel>),
            typeof(DatabaseObjectsViewControl));


        #endregion


        #region FilterText DependencyProperty
        /// <summary>
        /// The change callback hands the event args to ConnectorChanged, which does the filtering
        /// with the new text.
        /// </summary>
        static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register("FilterText", typeof(string),
            typeof(DatabaseObjectsViewControl), new PropertyMetadata(
                (a, b) => ((DatabaseObjectsViewControl)a).ConnectorChanged(b)));
        
        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }        


		public IServerConnector Connector { get => (ServerConnector)GetValue(ConnectorProperty); set => SetValue(ConnectorProperty, value); }


		#region Connector DependencyProperty
		static readonly DependencyProperty ConnectorProperty =
			DependencyProperty.Register("Connector", typeof(ServerConnector),
			typeof(DatabaseObjectsViewControl), new PropertyMetadata(ConnectorChangedEh));


		#endregion

		/// <summary>
		/// Being async void, nobody awaits this handler; the semaphore makes a second connector
		/// change wait until the running load has finished.
		/// </summary>
		private static async void ConnectorChangedEh(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			await semaphore.WaitAsync();
			try
			{
				// Clearing the connector skips the load and keeps the current lists.
				if (e.NewValue != null)
				{
					await ((DatabaseObjectsViewControl)d).LoadDatabaseObjects();
				}
			}
			catch (Exception)
			{
				// A failed load leaves the lists from the last load as they are.
			}
			finally
			{
				semaphore.Release();
			}
		}
		
		/// <summary>
		/// Case-insensitive substring match on Name: filter "Cust" becomes "cust", so "Customers"
		/// and "CUSTVIEW" match while "Orders" does not. Before the first load AllDatabaseObjects
		/// is null and nothing is filtered.
		/// </summary>
		private void ConnectorChanged(DependencyPropertyChangedEventArgs e)
        {
            if (AllDatabaseObjects == null)
                return;
            // A null filter becomes empty, and every name contains the empty string, so all
            // objects are kept.
            string filter = ((string)e.NewValue ?? string.Empty).ToLower();
            FilteredDatabaseObjects = new ObservableCollection<DatabaseObjectModel>(AllDatabaseObjects.Where(o =>
            o.Name.ToLower().Contains(filter)));
        }

        #endregion
        

		public async Task LoadDatabaseObjects()
		{
			ServerConnectorDataTable dataTable = new ServerConnectorDataTable(Connector, "tableviewassignments",
				new cFieldNames() { "objectname", "targettable", "definition"});
			// A null filter opens the table without narrowing it.
			await dataTable.Open((cFilter)null);

			List<DatabaseObjectModel> models = dataTable.Cast<IDataRow>().Select(row => new DatabaseObjectModel()
			{
				Name = row["objectname"].ToString(),
				TargetTable = row["targettable"].ToString(),
				Definition = row["definition"].ToString()
			}).ToList();

			// Awaiting the dispatcher operation makes the task finish only after the UI thread has
			// set the lists, so the semaphore stays held until then.
			await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				AllDatabaseObjects = new ObservableCollection<DatabaseObjectModel>(models);
				// Both lists are separate collections over the same models; the filtered list
				// shows every loaded object until FilterText next changes.
				FilteredDatabaseObjects = new ObservableCollection<DatabaseObjectModel>(models);
			}));
		}

    }
}
