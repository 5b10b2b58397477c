/*
 * Report tile that has a caption and a path geometry as dependency properties, so its own XAML can
 * bind to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    ///     Interaction logic for ReportControl.xaml
    /// </summary>
    public partial class ReportControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Registered without metadata, so Caption and PathData default to null.
        /// </summary>
        private static readonly DependencyProperty
            CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ReportControl));


        private static readonly DependencyProperty
            PathDataProperty = DependencyProperty.Register("PathData", typeof(System.Windows.Media.Geometry), typeof(ReportControl));

        #endregion

        public ReportControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates GridRoot; binding the inner grid to
            // the control lets its XAML read Caption and PathData, while the control's own
            // DataContext still comes from its parent.
            this.GridRoot.DataContext = this;
        }

        #region Properties

        public System.Windows.Media.Geometry PathData
        {
            get { return (System.Windows.Media.Geometry)this.GetValue(PathDataProperty); }
            set { this.SetValue(PathDataProperty, value); }
        }


        public string Caption
        {
            get { return (string)this.GetValue(CaptionProperty); }
            set { this.SetValue(CaptionProperty, value); }
        }

        #endregion
    }
}
