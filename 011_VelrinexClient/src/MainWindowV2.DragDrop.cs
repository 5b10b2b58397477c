using System;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using System.Windows;

namespace Velrinex.Client
{
    public partial class MainWindowV2
    {
        /// <summary>
        /// Restore refreshes the layout only while isClosing is false; Resize returns without any
        /// layout refresh.
        /// </summary>
        private async void OnStartingDockDragAction(object sender, DockOperationStartingEventArgs e)
        {
            if (e.DockOperation == DockOperation.Restore && !isClosing)
            {
                await UpdateDockLayoutAsync();
                return;
            }

            if (e.DockOperation == DockOperation.Resize)
            {
                return;
            }

            if (e.DockOperation == DockOperation.Float)
            {
                // isClosing is set on Float and never reset here, so later Restore operations fall
                // through to the general path.
                isClosing = true;
            }

            if (e.DockOperation == DockOperation.Dock && e.Item is FloatGroup dockedGroup)
            {
                DockFloatGroup(dockedGroup, e.DockTarget.Parent);
            }

            var floatGroup = e.Item as FloatGroup;

            if (floatGroup != null)
            {
                AttachFloatGroupHeader(floatGroup);
            }

            await UpdateDockLayoutAsync();
        }
    }
}
