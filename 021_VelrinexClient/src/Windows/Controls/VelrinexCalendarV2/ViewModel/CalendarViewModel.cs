/*
 * Holds the state of a calendar view as WPF dependency properties, so the view can bind to dates,
 * views, groupings, users, settings and appointment collections. The static members register each
 * property once for the type, and several registrations name a change callback that runs when the
 * stored value changes. The instance constructor then fills in the starting values, and its
 * assignments can already fire those callbacks. Each CLR property only wraps GetValue or SetValue
 * on its registered field, so bindings and code read the same store.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    public partial class CalendarViewModel : DependencyObject
    {
        /// <summary>
        /// Field initializers run before the static constructor body, so these three are registered
        /// first. Register throws if the same name is registered twice for this owner type.
        /// </summary>
        private static readonly DependencyProperty AvailableUsersProperty = DependencyProperty.Register("AvailableUsers", typeof(List<UserViewModel>), typeof(CalendarViewModel), new PropertyMetadata());
        private static readonly DependencyProperty AvailableViewsProperty = DependencyProperty.Register("AvailableViews", typeof(List<ViewWrapper>), typeof(CalendarViewModel), new PropertyMetadata());
        /// <summary>
        /// Registered as object, so SelectedUsers accepts a value of any type. SelectedUsersChanged
        /// runs when the stored value changes.
        /// </summary>
        private static readonly DependencyProperty SelectedUsersProperty = DependencyProperty.Register("SelectedUsers", typeof(object), typeof(CalendarViewModel), new PropertyMetadata(SelectedUsersChanged));
        /// <summary>
        /// Fields without initializers are assigned in the static constructor, which completes
        /// before any instance is created or any of these fields is read.
        /// </summary>
        public static readonly DependencyProperty ConnectorProperty;
        public static readonly DependencyProperty StartDateProperty;
        public static readonly DependencyProperty EndDateProperty;
        private static readonly DependencyProperty AppointmentsProperty;
        public static readonly DependencyProperty SelectedViewProperty;
        public static readonly DependencyProperty SelectedAppointmentsProperty;
        public static readonly DependencyProperty ActualViewSettingsBarProperty;
        private static readonly DependencyProperty AvailableGroupingsProperty;
        public static readonly DependencyProperty SelectedGroupingProperty;
        public static readonly DependencyProperty VisibleResourcesProperty;
        private static readonly DependencyProperty DaySettingsProperty;
        private static readonly DependencyProperty WorkWeekSettingsProperty;

        /// <summary>
        /// The pair starts inverted, MaxValue before MinValue, so any real date is no later than
        /// earliestDate and no earlier than latestDate.
        /// </summary>
        private DateTime earliestDate = DateTime.MaxValue;
        private DateTime latestDate = DateTime.MinValue;
        private bool hasPendingChanges;

        /// <summary>
        /// The calendar view the model serves and the view that holds it: the constructor
        /// subscribes to the view's Loaded and the holder's Unloaded.
        /// </summary>
        public FrameworkElement View { get; set; }

        public FrameworkElement ParentView { get; set; }

        public CalendarViewModel()
        {
            // StartDate starts at its registered default, DateTime.MinValue, so setting it to
            // today changes the value and fires OnStatusChangedAsync. That call runs before the
            // lines below, so at that moment Appointments, the settings and the groupings are
            // still null.
            StartDate = DateTime.Today;
            Appointments = new ObservableCollection<AppointmentModel>();
            SelectedAppointments = new ObservableCollection<DevExpress.XtraScheduler.Appointment>();
            DaySettings = new DaySettingsViewModel();
            WorkWeekSettings = new WorkWeekSettingsViewModel();
            // Assigned before SelectedGrouping, so the list is in place when the next line fires
            // OnSelectionChangedAsync. The registered type is List<GroupWrapper>, so the value
            // must be a List or SetValue throws.
            AvailableGroupings = GroupWrapper.GetAvailableGroups();
            SelectedGrouping = new GroupWrapper();
            // ToList matches the registered type List<ViewWrapper>. SelectedView is not set here
            // and stays null.
            AvailableViews = ViewWrapper.GetAvailableViews().ToList();

            View.Loaded += OnLoaded;
            ParentView.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Runs once, before the first instance is created, and assigns every property field left
        /// without an initializer. The callbacks named in the metadata run synchronously inside
        /// SetValue when the effective value changes.
        /// </summary>
        static CalendarViewModel()
        {
            ConnectorProperty = DependencyProperty.Register("Connector", typeof(Velrinex.Client.Common.ServerConnector.ServerConnector), typeof(CalendarViewModel), new PropertyMetadata(OnViewModelChanged));
            StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime), typeof(CalendarViewModel), new PropertyMetadata(OnStatusChangedAsync));
            AppointmentsProperty = DependencyProperty.Register("Appointments", typeof(ObservableCollection<AppointmentModel>), typeof(CalendarViewModel), new PropertyMetadata());
            EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime), typeof(CalendarViewModel), new PropertyMetadata());
            SelectedViewProperty = DependencyProperty.Register("SelectedView", typeof(ViewWrapper), typeof(CalendarViewModel), new PropertyMetadata(SelectedViewChanged));
            SelectedAppointmentsProperty = DependencyProperty.Register("SelectedAppointments", typeof(ObservableCollection<DevExpress.XtraScheduler.Appointment>), typeof(CalendarViewModel), new PropertyMetadata());
            ActualViewSettingsBarProperty = DependencyProperty.Register("ActualViewSettingsBar", typeof(FrameworkElement), typeof(CalendarViewModel), new PropertyMetadata());
            DaySettingsProperty = DependencyProperty.Register("DaySettings", typeof(DaySettingsViewModel), typeof(CalendarViewModel), new PropertyMetadata());
            AvailableGroupingsProperty = DependencyProperty.Register("AvailableGroupings", typeof(List<GroupWrapper>), typeof(CalendarViewModel), new PropertyMetadata());
            SelectedGroupingProperty = DependencyProperty.Register("SelectedGrouping", typeof(GroupWrapper), typeof(CalendarViewModel), new PropertyMetadata(OnSelectionChangedAsync));
            WorkWeekSettingsProperty = DependencyProperty.Register("WorkWeekSettings", typeof(WorkWeekSettingsViewModel), typeof(CalendarViewModel), new PropertyMetadata());
            // An int property with no given default starts at 0, so a first assignment of 0 fires
            // no OnDataChangedAsync.
            VisibleResourcesProperty = DependencyProperty.Register("VisibleResources", typeof(int), typeof(CalendarViewModel), new PropertyMetadata(OnDataChangedAsync));
        }

        /// <summary>
        /// Like every wrapper here, it only forwards to GetValue or SetValue. Both must be called
        /// on the thread that created the object, because DependencyObject checks access.
        /// </summary>
        public int VisibleResources
        {
            get { return (int)GetValue(VisibleResourcesProperty); }
            set { SetValue(VisibleResourcesProperty, value); }
        }

        public GroupWrapper SelectedGrouping
        {
            get { return (GroupWrapper)GetValue(SelectedGroupingProperty); }
            set
            {
                SetValue(SelectedGroupingProperty, value);
            }
        }

        /// <summary>
        /// Exposed as IEnumerable but registered as List&lt;GroupWrapper&gt;, so only a List can be
        /// assigned.
        /// </summary>
        private IEnumerable<GroupWrapper> AvailableGroupings
        {
            get { return (IEnumerable<GroupWrapper>)GetValue(AvailableGroupingsProperty); }
            set { SetValue(AvailableGroupingsProperty, value); }
        }

        public DaySettingsViewModel DaySettings
        {
            get { return (DaySettingsViewModel)GetValue(DaySettingsProperty); }
            set { SetValue(DaySettingsProperty, value); }
        }

        public WorkWeekSettingsViewModel WorkWeekSettings
        {
            get { return (WorkWeekSettingsViewModel)GetValue(WorkWeekSettingsProperty); }
            set { SetValue(WorkWeekSettingsProperty, value); }
        }

        /// <summary>
        /// The private setter means only this class replaces the bar; outside code and bindings can
        /// only read it.
        /// </summary>
        public FrameworkElement ActualViewSettingsBar
        {
            get { return (FrameworkElement)GetValue(ActualViewSettingsBarProperty); }
            private set { SetValue(ActualViewSettingsBarProperty, value); }
        }

        public ObservableCollection<DevExpress.XtraScheduler.Appointment> SelectedAppointments
        {
            get { return (ObservableCollection<DevExpress.XtraScheduler.Appointment>)GetValue(SelectedAppointmentsProperty); }
            set { SetValue(SelectedAppointmentsProperty, value); }
        }

        private List<UserViewModel> AvailableUsers
        {
            get { return (List<UserViewModel>)GetValue(AvailableUsersProperty); }
            set { SetValue(AvailableUsersProperty, value); }
        }

        public ViewWrapper SelectedView
        {
            get { return (ViewWrapper)GetValue(SelectedViewProperty); }
            set
            {
                SetValue(SelectedViewProperty, value);
            }
        }

        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// The collection is set in the constructor, and only this class can swap it, so callers
        /// change its contents rather than the reference.
        /// </summary>
        public ObservableCollection<AppointmentModel> Appointments
        {
            get { return (ObservableCollection<AppointmentModel>)GetValue(AppointmentsProperty); }
            private set { SetValue(AppointmentsProperty, value); }
        }

        private List<ViewWrapper> AvailableViews
        {
            get { return (List<ViewWrapper>)GetValue(AvailableViewsProperty); }
            set { SetValue(AvailableViewsProperty, value); }
        }

        /// <summary>
        /// Reads return the raw object, so callers must cast to whatever type was stored.
        /// </summary>
        private object SelectedUsers
        {
            get { return GetValue(SelectedUsersProperty); }
            set
            {
                SetValue(SelectedUsersProperty, value);
            }
        }

        /// <summary>
        /// Changing it fires OnStatusChangedAsync. EndDate has no callback, so changing only the
        /// end date triggers nothing here.
        /// </summary>
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// The getter casts to the concrete ServerConnector, and the property is registered with
        /// that type, so assigning any other IServerConnector implementation makes SetValue throw.
        /// A change of value fires OnViewModelChanged.
        /// </summary>
        public IServerConnector Connector
        {
            get { return (Velrinex.Client.Common.ServerConnector.ServerConnector)GetValue(ConnectorProperty); }
            set
            {
                SetValue(ConnectorProperty, value);
            }
        }
    }
}
