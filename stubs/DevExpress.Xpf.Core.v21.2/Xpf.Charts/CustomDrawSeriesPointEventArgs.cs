// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what the handler of
// ChartControl.CustomDrawSeriesPoint gets: the point and the options it is drawn with.
using System;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    public class DrawOptions
    {
        public Color Color { get; set; }
    }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public CustomDrawSeriesPointEventArgs(Series series, SeriesPoint seriesPoint, DrawOptions drawOptions)
        {
            Series = series;
            SeriesPoint = seriesPoint;
            DrawOptions = drawOptions;
        }

        public Series Series { get; }

        public SeriesPoint SeriesPoint { get; }

        /// <summary>
        /// The options the point is drawn with.
        /// </summary>
        public DrawOptions DrawOptions { get; }

        /// <summary>
        /// The same options, under the name the point's own drawing uses.
        /// </summary>
        public DrawOptions SeriesPointDrawOptions => DrawOptions;
    }
}
