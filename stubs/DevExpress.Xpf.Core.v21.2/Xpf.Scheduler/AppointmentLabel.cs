// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): a coloured label an
// appointment is shown with.
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduler
{
    public class AppointmentLabel
    {
        public AppointmentLabel(Color color, string displayName)
        {
            Color = color;
            DisplayName = displayName;
        }

        public Color Color { get; }

        public string DisplayName { get; }
    }
}
