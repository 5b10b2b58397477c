/*
 * A kiosk-style WPF panel for clocking employees in and out. It lists active employees and marks
 * those whose latest time record today is a check-in. Picking one shows their name and photo and
 * reveals the check-in/out grid. A button there posts a TimeEfforts record, clears the selection
 * and reloads the list. Two 15-second DispatcherTimers run on the UI thread: one started by the
 * constructor keeps the date and time text current, and one started by Start refreshes the list
 * while no employee is selected. Unloading stops both timers.
 */
namespace Velrinex.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using Velrinex.Client.Windows.Controls;
    using Velrinex.Database;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using System.Windows.Threading;
    using Velrinex.Client.Common.ServerConnector;

    /// <summary>
    /// Interaction logic for VelrinexTMTimePosting.xaml
    /// </summary>
    public partial class VelrinexTMTimePosting : UserControl, IPluginObject, IDesktopUserControl
    {
        private VelrinexDesktop mDesktop;

        /// <summary>
        /// Drives the date and time text; set to null once stopped.
        /// </summary>
        private DispatcherTimer mTimeTimer;
        /// <summary>
        /// Drives the periodic employee list refresh; created in Start and set to null once
        /// stopped.
        /// </summary>
        private DispatcherTimer mUpdateListTimer;

        private IServerConnector mConnector;

        private bool isDefault;

        private IEvents mEvents;

        public VelrinexTMTimePosting()
        {
            InitializeComponent();

            KeyDown += this.OnKeyDown;
            // Starting the timer and then calling SetTime fills the clock at once instead of after
            // the first 15-second tick.
            this.PrepareTimerForGetTime();
            this.SetTime();
            ListBoxEmployees.SelectionChanged += this.ListBoxEmployeesSelectionChanged;
        }

        private void PrepareTimerForGetTime()
        {
            this.mTimeTimer = new DispatcherTimer();
            this.mTimeTimer.Interval = new TimeSpan(0, 0, 15);
            this.mTimeTimer.Tick += this.TimeTimerElapsed;
            this.mTimeTimer.Start();
        }

        /// <summary>
        /// Unsubscribes and clears the field, so a second call finds null and does nothing.
        /// </summary>
        private void StopTimer()
        {
            if (this.mTimeTimer != null)
            {
                this.mTimeTimer.Stop();
                this.mTimeTimer.Tick -= this.TimeTimerElapsed;
                this.mTimeTimer = null;
            }
        }

        private void PrepareTimerForUpdateEmployeeList()
        {
            this.mUpdateListTimer = new DispatcherTimer();
            this.mUpdateListTimer.Interval = new TimeSpan(0, 0, 15);
            this.mUpdateListTimer.Tick += this.UpdateEmployeeListTimerElapsed;
            this.mUpdateListTimer.Start();
        }

        private void StopUpdateEmployeeListTimer()
        {
            if (this.mUpdateListTimer != null)
            {
                this.mUpdateListTimer.Stop();
                this.mUpdateListTimer.Tick -= this.UpdateEmployeeListTimerElapsed;
                this.mUpdateListTimer = null;
            }
        }

        public VelrinexDesktop Desktop
        {
            get
            {
                return this.mDesktop;
            }

            set
            {
                this.mDesktop = value;
            }
        }

        public void Focus()
        {
        }

        public IServerConnector Connector
        {
            get
            {
                return this.mConnector;
            }

            set
            {
                this.mConnector = value;
            }
        }
        
        public bool IsCloseable
        {
            get
            {
                return true;
            }
        }

        public bool Default
        {
            get
            {
                return this.isDefault;
            }

            set
            {
                this.isDefault = value;
            }
        }

        /// <summary>
        /// Every incoming event is ignored and reported as already completed.
        /// </summary>
        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public IEvents Events
        { 
            get
            {
                return this.mEvents;
            }

            set
            {
                this.mEvents = value;
            }
        }

        public void Init(IServerConnector connector)
        {

        }

        /// <summary>
        /// The refresh timer starts before the first load, so it keeps running even when that load
        /// throws and is only logged.
        /// </summary>
        public async Task Start()
        {
            try
            {
                this.PrepareTimerForUpdateEmployeeList();

                await this.UpdateEmployeeList();
            }
            catch (Exception ex)
            {
                this.Log(ex, Properties.Resources.LoadError, true, global::Common.Logging.LogLevel.Error, "Loading the employee list failed");
            }
        }

        private void ListBoxEmployeesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SetImage();
        }

        /// <summary>
        /// Runs on every selection change. It returns early when the selection is cleared (index -1
        /// after a posting), leaving the previous name and image in place until the grid is hidden.
        /// </summary>
        private void SetImage()
        {

            var employeeRowView = this.ListBoxEmployees.SelectedItem as System.Data.DataRowView;

            if (employeeRowView == null)
            {
                return;
            }

            this.TextBlockEmployeeName.Text = string.Concat(employeeRowView["FirstName"]?.ToString(), " ", employeeRowView["LastName"]?.ToString());

            // The photo is stored as Base64 text. A null, DBNull or empty value clears the image,
            // and anything else is decoded into a BitmapImage from memory.
            var currentImage = employeeRowView["EmployeeImage"];

            if (currentImage == null || currentImage == DBNull.Value || currentImage.ToString() == string.Empty)
            {
                ImageEmployee.Source = null;
            }
            else
            {
                var imageData = Convert.FromBase64String(currentImage.ToString());

                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new System.IO.MemoryStream(imageData);
                image.EndInit();

                ImageEmployee.Source = image;
            }

            // The grid is revealed only after a row was actually selected.
            this.GridCheckInOut.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds a TimeEfforts record and inserts it before touching the UI. If the insert throws,
        /// the selection and grid stay as they were and the caller reports the error.
        /// </summary>
        private async Task SetCheckInOut(string employeeGuid, bool checkIn)
        {
            var fields = new cFields();

            fields["EmployeeGuid"].Value = employeeGuid;

            var now = DateTime.Now;
            // Seconds and fractions are dropped, so 14:37:52.4 is stored as 14:37:00.
            fields["Date"].Value = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);

            // UpdateEmployeeList treats only "TimeGuard" as checked in, so a check-out written as
            // "TimeGuard-ST" clears the "In" mark on the next reload.
            fields["TimeType"].Value = checkIn ? "TimeGuard" : "TimeGuard-ST";
            
            await this.Connector.InsertRecord("TimeEfforts", fields);

            this.ListBoxEmployees.SelectedIndex = -1;

            this.GridCheckInOut.Visibility = Visibility.Collapsed;

            await this.UpdateEmployeeList();
        }

        /// <summary>
        /// Reads the key of the selected DataRowView and returns an empty string when nothing is
        /// selected.
        /// </summary>
        private string GetSelectedEmployeeGuid()
        {
            var employeeRowView = this.ListBoxEmployees.SelectedItem as System.Data.DataRowView;
            if (employeeRowView != null)
            {
                return employeeRowView["EmployeeGuid"].ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// The two buttons are told apart by Uid, and any other Uid does nothing. Failures are
        /// logged and shown in a message box that is not awaited.
        /// </summary>
        private async void ButtonSetValues_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                var button = sender as Button;
                if (button == null)
                {
                    return;
                }

                var buttonId = button.Uid;

                if (buttonId == "ButtonCheckIn")
                {
                    await this.SetCheckInOut(this.GetSelectedEmployeeGuid(), true);
                }
                else if (buttonId == "ButtonCheckOut")
                {
                    await this.SetCheckInOut(this.GetSelectedEmployeeGuid(), false);
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, "Posting the time failed");
                DevExpress.Xpf.Core.DXMessageBox.ShowAsync(string.Concat(Properties.Resources.ServerError, ex.Message), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return;
            }
        }

        /// <summary>
        /// Refreshing replaces ItemsSource and collapses the grid, so it is skipped while the grid
        /// is visible to keep a pending selection.
        /// </summary>
        private async void UpdateEmployeeListTimerElapsed(object sender, EventArgs e)
        {
            if (this.GridCheckInOut.Visibility == Visibility.Collapsed)
            {
                try
                {
                    await this.UpdateEmployeeList();
                }
                catch (Exception ex)
                {
                    this.LogException(ex, "Refreshing the employee list failed");
                }
            }
        }

        private void TimeTimerElapsed(object sender, EventArgs e)
        {
            this.SetTime();
        }

        /// <summary>
        /// Loads employees whose Inactive field equals 100, ordered by LastName, then adds a
        /// CheckedIn column. It sends one further TimeEfforts query per employee, one after
        /// another, so 30 employees mean 31 server round trips.
        /// </summary>
        private async Task UpdateEmployeeList()
        {
            var employeeTable = new ServerConnectorDataTable(this.Connector, "Employees");
            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison("Inactive", Velrinex.Types.eFieldComparison.Equal, 100));

            var orderby = new cOrderBy();
            orderby.OrderByFields.Add(new cOrderByField("LastName", true));

            await employeeTable.Open(filter, orderby, null);

            var employees = employeeTable.Table;
            // The column exists only on this freshly loaded table. Rows without a matching record
            // keep it null.
            employees.Columns.Add("CheckedIn", typeof(string));

            foreach (var employee in (IEnumerable<IDataRow>)employees.Rows)
            {
                var timeEffortTable = new ServerConnectorDataTable(this.Connector, "TimeEfforts");

                filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("EmployeeGuid", Velrinex.Types.eFieldComparison.Equal, employee["EmployeeGuid"]));
                // Covers today from 00:00 up to the last tick before midnight: Today plus one day
                // minus one tick.
                filter.Comparisons.Add(new cFilterComparison("Date", Velrinex.Types.eFieldComparison.Between, DateTime.Today, DateTime.Today.AddDays(1).AddTicks(-1)));

                orderby = new cOrderBy();
                orderby.OrderByFields.Add(new cOrderByField("Date", false));

                // Together with the Date ordering, only the single record that comes first in that
                // order is read for each employee.
                timeEffortTable.MaxRecords = 1;

                await timeEffortTable.Open(filter, orderby, null);

                // The employee counts as "In" only when that one record has the check-in type. No
                // record today, or a check-out, leaves the field empty.
                if (timeEffortTable.RowCount > 0 && timeEffortTable.Fields["TimeType"].ToString() == "TimeGuard")
                {
                    employee["CheckedIn"] = "In";
                }
            }

            // Binding the DefaultView makes each item a DataRowView, which SetImage and
            // GetSelectedEmployeeGuid rely on.
            this.ListBoxEmployees.ItemsSource = employeeTable.Table.DefaultView as System.Collections.IEnumerable;

            // The new list starts with no selection, so the grid is hidden after every reload.
            this.GridCheckInOut.Visibility = Visibility.Collapsed;
        }

        private void SetTime()
        {
            TextBlockDate.Text = DateTime.Now.ToShortDateString();
            TextBlockTime.Text = DateTime.Now.ToShortTimeString();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Desktop must be assigned before Escape is pressed, since it is dereferenced
                    // here without a check.
                    this.mDesktop.RemoveElement(this, false, true);
                    return;
            }
        }

        /// <summary>
        /// Stops both timers so their ticks no longer reach this control after it leaves the visual
        /// tree.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.StopTimer();
            this.StopUpdateEmployeeListTimer();
        }
    }
}
