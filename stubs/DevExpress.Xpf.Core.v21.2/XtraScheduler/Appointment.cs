// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): an entry of the
// calendar with its time span, its resource and the custom fields the storage maps.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class Appointment
    {
        public Appointment(AppointmentType type, DateTime start, DateTime end)
        {
            Type = type;
            Start = start;
            End = end;
        }

        public AppointmentType Type { get; }

        /// <summary>The key of the record the appointment stands for; null until it is stored.</summary>
        public object Id { get; set; }

        public object ResourceId { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        /// <summary>Values of the mapped custom fields by name; a name never set gives null.</summary>
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();

        /// <summary>
        /// Removes the appointment from the storage that holds it, which raises the storage's
        /// AppointmentsDeleted; the stand-in's storage holds no appointments, so nothing is removed.
        /// </summary>
        public void Delete()
        {
        }
    }

    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name]
        {
            get => values.TryGetValue(name, out var value) ? value : null;
            set => values[name] = value;
        }
    }
}
