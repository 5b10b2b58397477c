using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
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
    
        /// <summary>
        /// Lays the window out again once the dock operation is through (the dispatcher runs it
        /// after the operation, at Render priority).
        /// </summary>
        private async Task UpdateDockLayoutAsync()
        {
            await Dispatcher.InvokeAsync(UpdateLayout, DispatcherPriority.Render);
        }

        /// <summary>
        /// A floating group is docked onto a target: each of its document panels is docked into
        /// the target's group (the documents group when the target has none).
        /// </summary>
        private void DockFloatGroup(FloatGroup group, LayoutGroup target)
        {
            BaseLayoutItem dockTarget = (BaseLayoutItem)target ?? dockControl.ActivateDocumentGroup();
            foreach (DocumentPanel panel in GetDocumentPanels(group).ToList())
            {
                dockControl.Dock(panel, dockTarget);
            }
        }

        /// <summary>
        /// The document panels of a floating group get their tab header, as the window's own tabs
        /// have it (AddTabHeaders: closable, title kept).
        /// </summary>
        private void AttachFloatGroupHeader(FloatGroup group)
        {
            foreach (DocumentPanel panel in GetDocumentPanels(group))
            {
                AddTabHeaders(panel.Content, null);
            }
        }

        /// <summary>
        /// The document panels in a group and in the groups it holds.
        /// </summary>
        private static IEnumerable<DocumentPanel> GetDocumentPanels(LayoutGroup group)
        {
            foreach (BaseLayoutItem item in group.Items)
            {
                if (item is DocumentPanel panel)
                    yield return panel;
                else if (item is LayoutGroup inner)
                    foreach (DocumentPanel innerPanel in GetDocumentPanels(inner))
                        yield return innerPanel;
            }
        }
    }
}
