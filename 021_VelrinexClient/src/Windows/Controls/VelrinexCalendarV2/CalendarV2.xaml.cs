/*
 * Hosts a DevExpress scheduler as a desktop tab and bridges it to the server's Appointment records
 * through a CalendarViewModel taken from the DataContext. Scheduler storage events feed the view
 * model: fetches pass the visible interval, changes save each appointment, and deletions ask for
 * confirmation before removing the matching server row. Edit requests never use the scheduler's
 * own form; they open the desktop's record detail view and copy resource, start and end into it. A
 * mouse drag over empty cells, AddNew and Edit all go through JournalCalendarHelper.AddNew, which
 * returns to ShowAppointmentForm. Refreshes are triggered by the desktop's refresh button and
 * after drags, and a flag keeps them from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel;
using Velrinex.Types;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2
{
    /// <summary>
    /// Interaction logic for CalendarV2.xaml
    /// </summary>
    public partial class CalendarV2 : System.Windows.Controls.UserControl, IPluginObject, IDesktopUserControlV2
    {
        private const string LabelFieldName = "Label";
        private const string TableName = "Appointment";
        private const string IdFieldName = "Id";
        private const string ResourceFieldName = "Resource";
        private const string StartFieldName = "Start";
        private const string EndFieldName = "End";
        private const string ObjectLinkEventName = "CreateObjectLink";
        private const string RefreshErrorMessage = "Refresh failed";
        private const string EditFormErrorMessage = "Opening the edit form failed";
        private const string DeleteErrorMessage = "Deleting the appointment failed";

        /// <summary>
        /// Name and record key of an object this calendar is attached to; when the name is set,
        /// newly created appointments are linked to that record.
        /// </summary>
        private string _attachedObjectName;
        private string _attachedRecordGuid;
        private bool _default;
        private IEvents _events;
        private VelrinexDesktop _velrinexDesktop;
        /// <summary>
        /// Pointer position at the left-button press, relative to the pressed element; kept until
        /// the button is released so a drag can be told apart from a click.
        /// </summary>
        private Point? _pressedPosition;
        /// <summary>
        /// Static, so one lock object is shared by every calendar instance, although the
        /// _isRefreshing flag it guards belongs to each instance.
        /// </summary>
        private static volatile object _syncLockObject = new object();
        private bool _isRefreshing;
        private bool _canDelete;
        private readonly bool _designMode;

        public CalendarV2()
        {
            _isRefreshing = false;

            InitializeComponent();
        }


        public string AttachedObjectName
        {
            get => _attachedObjectName;
            set => _attachedObjectName = value;
        }

        public string AttachedRecordGuid
        {
            get => _attachedRecordGuid;
            set => _attachedRecordGuid = value;
        }

        public CalendarViewModel ViewModel =>
            DataContext as CalendarViewModel;

        public IServerConnector Connector
        {
            get
            {
                // Yields null when the DataContext is not a CalendarViewModel, and the setter then
                // discards the value.
                if (ViewModel is CalendarViewModel viewModel == false)
                    return null;

                return viewModel.Connector;
            }
            set
            {
                if (ViewModel is CalendarViewModel viewModel)
                    viewModel.Connector = value;
            }
        }

        /// <summary>
        /// The caption the desktop shows on the tab of a calendar.
        /// </summary>
        public static string TabCaption => VelrinexCalendarV2.Resources.TabCaption;

        public bool Default
        {
            get => _default;
            set => _default = value;
        }

        public IEvents Events
        {
            get => _events;
            set => _events = value;
        }

        /// <summary>
        /// Copies the interval the scheduler is about to show into the view model, so later loads
        /// query only the visible date range.
        /// </summary>
        private void SchedulerStorageOnFetchAppointments(object sender, FetchAppointmentsEventArgs e)
        {
            ViewModel.StartDate = e.Interval.Start;
            ViewModel.EndDate = e.Interval.End;
        }

        /// <summary>
        /// Opens the record form for an appointment the calendar hands over itself
        /// (JournalCalendarHelper.AddNew), as the scheduler's edit form request does.
        /// </summary>
        internal void ShowAppointmentForm(object sender, EditAppointmentFormEventArgs e)
        {
            SchedulerControlOnEditAppointmentFormShowing(sender, e);
        }

        private async void SchedulerControlOnEditAppointmentFormShowing(object sender,
            EditAppointmentFormEventArgs e)
        {
            try
            {
                // Cancelling suppresses the scheduler's built-in edit form; the desktop detail
                // view below replaces it.
                e.Cancel = true;

                string caption = Desktop.Connector.GetDatabaseObjectCaptionSingular(TableName);
                // A null Id marks an appointment that has no server record yet, so the detail view
                // opens empty.
                string appointmentId = e.Appointment?.Id == null ? string.Empty : e.Appointment.Id.ToString();

                VelrinexDetailViewEx detailViewEx = await Desktop.ShowDetailAsync(
                    new VelrinexObject(TableName, TableName, caption, true, appointmentId), false, false);

                // Returns when no detail view was produced, or when there is no appointment to
                // copy values from.
                if (detailViewEx == null)
                    return;
                if (e.Appointment == null)
                    return;

                // Only a new appointment gets linked. It is attached and saved first so the record
                // exists before the CreateObjectLink plugin event is raised with the detail view.
                if (!string.IsNullOrWhiteSpace(AttachedObjectName) && e.Appointment.Id == null)
                {
                    detailViewEx.AttachObject(AttachedObjectName, AttachedRecordGuid);
                    await detailViewEx.SaveChangesAsync(false);

                    var objectLink = new VelrinexDesktop.EventCreateObjectLink(AttachedObjectName, AttachedRecordGuid, detailViewEx, TableName);
                    await Connector.DoPluginEvent(this, objectLink, ObjectLinkEventName);
                }

                // The placeholder EmptyResourceId is not written, so a record created outside any
                // resource row keeps its resource field untouched.
                if (e.Appointment.ResourceId != null && !Equals(e.Appointment.ResourceId, EmptyResourceId.Id))
                    await detailViewEx.SetFieldValueAsync(ResourceFieldName, e.Appointment.ResourceId);

                // An existing record is reloaded before the dragged or selected start and end are
                // written, so the scheduler's times override the loaded ones.
                if (e.Appointment.Id != null)
                    await detailViewEx.RefreshAsync();

                await detailViewEx.SetFieldValueAsync(StartFieldName, e.Appointment.Start);
                await detailViewEx.SetFieldValueAsync(EndFieldName, e.Appointment.End);
                await detailViewEx.ShowData(false, true);
            }
            catch (Exception exception)
            {
                this.LogException(exception, EditFormErrorMessage);
            }
        }

        private async void SchedulerStorageOnAppointmentsChanged(object sender, PersistentObjectsEventArgs e)
        {
            if (e.Objects == null)
                return;

            // Appointments are saved one after another, each awaited before the next begins.
            foreach (Appointment appointment in e.Objects.OfType<Appointment>())
            {
                await ViewModel.SaveAppointment(appointment);
            }
        }

        private async void SchedulerStorageOnAppointmentsDeleted(object sender, PersistentObjectsEventArgs e)
        {
            // The connector and each appointment Id are read through UIThread.Invoke instead of
            // directly from this handler.
            IServerConnector connector = null;
            UIThread.Invoke(new Action(() => connector = Connector), false);

            // The Where filter is lazy, so the confirmation box appears once per appointment as
            // the loop reaches it. Only a Yes answer deletes; No and Cancel both skip that
            // appointment.
            IEnumerable<Appointment> confirmedAppointments = e.Objects.Cast<Appointment>()
                .Where(deletedAppointment => ConfirmDelete());

            foreach (Appointment appointment in confirmedAppointments)
            {
                try
                {
                    object appointmentId = null;
                    UIThread.Invoke(new Action(() => appointmentId = appointment.Id), false);

                    var dataTable = new ServerConnectorDataTable(connector, TableName);
                    var filter = new cFilter();
                    // Looks up the server row by the appointment Id and deletes it only if the row
                    // exists, so an appointment without a stored record produces no error.
                    filter.Comparisons.Add(new cFilterComparison(IdFieldName, eFieldComparison.Equal, appointmentId));

                    await dataTable.Open(filter, null);

                    if (dataTable.Table.Rows.Count > 0)
                        await dataTable.Delete(Convert.ToString(dataTable.Item(IdFieldName)));
                }
                catch (Exception exception)
                {
                    // A failure is logged and reported but does not stop the loop; the remaining
                    // confirmed appointments are still processed.
                    this.LogException(exception, DeleteErrorMessage);
                    UIThread.Invoke(new Action(() => ShowDeleteError(exception)), false);
                }
            }
        }

        private static bool ConfirmDelete()
        {
            return VelrinexMessageBox.Show(Properties.Resources.CalendarDeleteQuestion, MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question, null, true) == MessageBoxResult.Yes;
        }

        private static void ShowDeleteError(Exception exception)
        {
            VelrinexMessageBox.Show(string.Concat(Properties.Resources.CalendarDeleteError, exception.Message), DialogButtons.Ok,
                null, MessageBoxImage.None, null, null, null, null, null, false);
        }

        /// <summary>
        /// Records where the press happened, relative to the scheduler, for comparison on release.
        /// </summary>
        private void SchedulerControlOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is IInputElement inputElement == false)
                return;

            _pressedPosition = e.GetPosition(inputElement);
        }

        /// <summary>
        /// A release over a cell creates a new appointment only when the pointer moved more than 3
        /// units on either axis since the press. Example: press at (10,10) and release at (14,11)
        /// gives an X difference of 4, which counts as a drag. The selection must also be empty and
        /// the selected interval must have positive length.
        /// </summary>
        private void SchedulerControlOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (sender is SchedulerControl schedulerControl && _pressedPosition.HasValue)
            {
                SchedulerControlHitInfo info = schedulerControl.ActiveView.CalcHitInfo(mouseButtonEventArgs);
                IInputElement element = (IInputElement)sender;

                if (info.HitTest == SchedulerHitTest.Cell)
                {
                    var position = _pressedPosition.Value;
                    bool moved = Math.Abs(position.X - mouseButtonEventArgs.GetPosition(element).X) > 3
                                 || Math.Abs(position.Y - mouseButtonEventArgs.GetPosition(element).Y) > 3;

                    if (moved
                        && ViewModel.SelectedAppointments.Count == 0
                        && SchedulerControl.SelectedInterval != null
                        && SchedulerControl.SelectedInterval.Start < SchedulerControl.SelectedInterval.End)
                    {
                        var appointment = SchedulerControl.Storage.CreateAppointment(AppointmentType.Normal,
                            SchedulerControl.SelectedInterval.Start, SchedulerControl.SelectedInterval.End);

                        appointment.ResourceId = SchedulerControl.SelectedResource.Id;

                        JournalCalendarHelper.AddNew(this, this, new EditRecurrentAppointmentFormEventArgs(appointment, true));
                    }
                }
            }

            // Cleared on every release, so a later release without a fresh press does nothing.
            _pressedPosition = null;
        }

        /// <summary>
        /// Runs only when the drag is allowed. The view model moves the appointment, and the
        /// calendar then reloads from the server.
        /// </summary>
        private async void SchedulerControlOnStartAppointmentDrag(object sender, AppointmentDragEventArgs e)
        {
            if (!e.Allow)
                return;

            await ViewModel.MoveAppointment(e.SourceAppointment);
            await Refresh();
        }

        private async void DesktopOnRefreshButtonClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            await Refresh();
        }

        /// <summary>
        /// Colours an appointment by its Label custom field. A missing field or an unknown name
        /// leaves the scheduler's default label in place.
        /// </summary>
        private void SchedulerControlOnAppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {
            if (e.ViewInfo.Appointment.CustomFields[LabelFieldName] == null) return;
            string colorName = e.ViewInfo.Appointment.CustomFields[LabelFieldName].ToString();
            Color? color = GetLabelColor(colorName);
            if (color == null) return;
            e.ViewInfo.Label = new AppointmentLabel(color.Value, string.Empty);
        }

        /// <summary>
        /// Matches the label name exactly, including case; any other name returns null.
        /// </summary>
        private Color? GetLabelColor(string name)
        {
            if (name == "Small Tasks")
                return Color.FromArgb(255, 139, 173, 211);

            if (name == "Construction Project")
                return Color.FromArgb(255, 91, 119, 96);

            if (name == "Marketing Project")
                return Color.FromArgb(255, 210, 113, 62);

            if (name == "Customer Support Voice")
                return Color.FromArgb(255, 128, 114, 150);

            if (name == "Critical Customer Issues")
                return Color.FromArgb(255, 224, 73, 82);

            if (name == "Deal with teh Support Issues")
                return Color.FromArgb(255, 243, 193, 44);

            return null;
        }

        #region IDesktopUserControlV2 Members

        public void Init(IServerConnector connector)
        {
            // Not implemented
        }

        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }

        public VelrinexDesktop Desktop
        {
            get => _velrinexDesktop;
            // Each assignment subscribes to the new desktop's refresh button, so clicking it
            // reloads this calendar.
            set
            {
                _velrinexDesktop = value;

                _velrinexDesktop.RefreshButtonClicked += DesktopOnRefreshButtonClicked;
            }
        }

        public void Focus()
        {
        }

        public bool IsCloseable => true;
        public bool CanAddNew => true;

        public bool CanEdit
        {
            get
            {
                // Editing is possible only while at least one appointment is selected.
                if (SchedulerControl.SelectedAppointments == null) return false;
                return SchedulerControl.SelectedAppointments.Count > 0;
            }
        }

        public bool CanDelete
        {
            get => _canDelete;
            private set { _canDelete = value; }
        }

        /// <summary>
        /// Creates a normal appointment covering the current selection in the selected resource row
        /// and opens it through the same form path as a mouse drag.
        /// </summary>
        public Task<bool> AddNew()
        {
            Appointment appointment = SchedulerControl.Storage.CreateAppointment(AppointmentType.Normal,
                SchedulerControl.SelectedInterval.Start, SchedulerControl.SelectedInterval.End);
            appointment.ResourceId = SchedulerControl.SelectedResource.Id;

            JournalCalendarHelper.AddNew(this, this, new EditRecurrentAppointmentFormEventArgs(appointment, true));

            return Task.FromResult(true);
        }

        public Task<bool> Edit(EditOptions editOptions = null)
        {
            // Only the first selected appointment is opened; with no selection nothing happens,
            // and the result is still true.
            if (SchedulerControl.SelectedAppointments != null && SchedulerControl.SelectedAppointments.Count > 0)
                JournalCalendarHelper.AddNew(this, this, new EditRecurrentAppointmentFormEventArgs(SchedulerControl.SelectedAppointments.First(), true));
            return Task.FromResult(true);
        }

        public Task<bool> Delete()
        {
            // Deletion is delegated entirely to the view model; DeleteAsync below does the same,
            // synchronously.
            return Task.FromResult(ViewModel.ProcessAppointments());
        }

        public async Task Refresh()
        {
            // The flag is checked and set under the lock, so a second call made while a load is
            // running returns at once without loading again.
            lock (_syncLockObject)
            {
                if (_isRefreshing)
                    return;

                _isRefreshing = true;
            }

            try
            {
                // Passing nulls leaves the date range to the view model, which FetchAppointments
                // keeps updated.
                await ViewModel.LoadAppointmentsAsync(null, null);
            }
            catch (Exception exception)
            {
                this.LogException(exception, RefreshErrorMessage);
            }
            finally
            {
                // Reset in finally, so a failed load still allows later refreshes.
                lock (_syncLockObject)
                {
                    _isRefreshing = false;
                }
            }
        }

        public bool DeleteAsync()
        {
            return ViewModel.ProcessAppointments();
        }

        public bool DesignMode => _designMode;

        public Task SetDesignMode(bool value)
        {
            // Not implemented
            return Task.CompletedTask;
        }

        private List<DatabaseObjectContainerSettingType> _settingTypes;

        public List<DatabaseObjectContainerSettingType> SettingTypes
        {
            get => _settingTypes;
            private set => _settingTypes = value;
        }

        #endregion
    }
}
