// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): a WPF control that keeps
// its storage, selection and active view and raises the scheduler's events; it lays out and draws
// no time cells, so the user selects and drags nothing.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerControl : Control
    {
        public SchedulerControl()
        {
            ActiveView = new SchedulerViewBase(this);
        }

        public SchedulerStorage Storage { get; set; }

        public TimeInterval SelectedInterval { get; set; }

        public Resource SelectedResource { get; set; }

        public List<Appointment> SelectedAppointments { get; } = new List<Appointment>();

        public SchedulerViewBase ActiveView { get; }

        public SchedulerGroupType GroupType { get; set; }

        public event AppointmentDragEventHandler StartAppointmentDrag;

        public event AppointmentViewInfoCustomizingEventHandler AppointmentViewInfoCustomizing;

        public event EditAppointmentFormEventHandler EditAppointmentFormShowing;
    }

    public class SchedulerViewBase
    {
        internal SchedulerViewBase(SchedulerControl control)
        {
            Control = control;
        }

        public SchedulerControl Control { get; }

        /// <summary>The stand-in lays out no cells, so a point hits nothing.</summary>
        public SchedulerControlHitInfo CalcHitInfo(MouseEventArgs e)
        {
            return new SchedulerControlHitInfo(SchedulerHitTest.None);
        }
    }

    public class SchedulerControlHitInfo
    {
        public SchedulerControlHitInfo(SchedulerHitTest hitTest)
        {
            HitTest = hitTest;
        }

        public SchedulerHitTest HitTest { get; }
    }
}
