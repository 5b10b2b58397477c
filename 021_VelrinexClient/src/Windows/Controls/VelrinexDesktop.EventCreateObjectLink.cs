using System;
using System.Linq;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
    #region shared events

    /// <summary>
    /// shared event create links
    /// </summary>
    public partial class EventCreateObjectLink
    {
        #region properties

        /// <summary>
        /// target detail view
        /// </summary>
        public VelrinexDetailViewEx DetailView { get; set; }

        /// <summary>
        /// object guid
        /// </summary>
        public string FromGUID { get; set; }

        /// <summary>
        /// object name
        /// </summary>
        public string FromObjectName { get; set; }

        /// <summary>
        /// target object name
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// event was handled
        /// </summary>
        public bool Handled { get; set; }

        #endregion
    }

    #endregion


    #region methods (detail view)

    /// <summary>
    /// activate the detail view of this desktop
    /// </summary>
    private void ActivateDetailView()
    {
        var detailView = this.FindVisualChildren<VelrinexDetailViewEx>().FirstOrDefault();
        // A desktop without a nested detail view is left unchanged.
        if (detailView is null)
            return;

        detailView.Focus();
    }

    #endregion

    #region BreadCrumb

    private bool IsSelectedTag(TagViewModel carrier)
    {
        // A breadcrumb entry counts as selected only when its Identifier equals _backAndForwardIndex.
        return carrier.Identifier == _backAndForwardIndex;
    }

    #endregion
}
