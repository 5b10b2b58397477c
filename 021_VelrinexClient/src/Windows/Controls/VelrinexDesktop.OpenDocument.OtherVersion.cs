/*
 * Finds or opens document windows among the children of GridDesktop. OpenDocument reuses the
 * VelrinexDetailViewEx whose data object holds the given plugin control; otherwise it creates and
 * binds a new one, links the control to it, then sets the content, title and margin. GetDocument
 * and SearchDocument take the same steps: they match documents by the bound object's TIMESTAMP,
 * skip documents that are closing or being edited, and move the match to CurrentZIndex.
 */
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Basics;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, ISpinningWheelContainer
    {

        [UsedByPluginsAttribute]
        public async Task<object> OpenDocument(IPluginObject userControl)
        {
            // With a null control the search is skipped and a new document is created without
            // assigning hash codes or the control API.
            if (userControl != null)
                foreach (UIElement item in GridDesktop.Children)
                    if (item is VelrinexDetailViewEx)
                    {
                        VelrinexDetailViewEx detailViewEx = item as VelrinexDetailViewEx;

                        // The null check means a document with no control can never match, even if
                        // no control is passed in.
                        if (detailViewEx.dataObject.Control != null && detailViewEx.dataObject.Control == userControl)
                        {
                            Desktop_EnableDisableUserControl(detailViewEx, true);
                            detailViewEx.Show();
                            return detailViewEx;
                        }
                    }

            // nothing found, so create a new document
            VelrinexDetailViewEx documentContent = await CreateAndBindDocument(this, false);
            // The new document's hash codes are copied onto the control so it can refer back to
            // the document that hosts it.
            if (userControl != null)
            {
                ((IPluginObject)userControl).ParentSelectedHashCode = documentContent.selectedHashCode;
                ((IPluginObject)userControl).ParentBindingHashCode = documentContent.hashCode;
                ((IVelrinexDependencyObject)userControl).GetControlAPI = Basics.Container.GetControlAPI; // add API for each document userControl
            }

            // This runs even when userControl is null, so a document is created and shown in every
            // case.
            SetContentAndTitel(this, userControl, documentContent);

            this.SetMarginOfUserControl(documentContent);

            return documentContent;
        }


        [UsedByPluginsAttribute]
        public async Task<VelrinexDetailViewEx> GetDocument(VelrinexObject @object, bool bBringToFront, bool bOnlyCheck = false)
        {
            foreach (VelrinexDetailViewEx content in GridDesktop.Children.OfType<VelrinexDetailViewEx>())
            {
                // TIMESTAMP serves as the object's identity here. A document that is closing is
                // passed over, so a window that is going away is never handed back.
                if (content.bindingObject.TIMESTAMP == @object.TIMESTAMP && !content.IsClosing)
                {
                    // A document in any edit mode is skipped and the search goes on. If every
                    // match is being edited, the method returns null.
                    if (content.getEditState() != Types.eDataSetEditMode.None)
                        continue;

                    // With bOnlyCheck the match is returned before its z-order, margin or enabled
                    // state is changed.
                    if (bOnlyCheck)
                        return content;

                    // The host and the content both get CurrentZIndex so the window is drawn above
                    // the others.
                    GetDocumentHost(content).ZIndex = CurrentZIndex;
                    content.ZIndex = CurrentZIndex;
                    this.SetMarginOfUserControl(content);

                    if (bBringToFront)
                        await Desktop_EnableDisableUserControl(content, false);

                    return content;
                }
            }

            // Null means no usable document exists, and callers then have to create one.
            return null;
        }

        /// <summary>
        /// Takes the same steps as GetDocument; showElement plays the part of bBringToFront.
        /// </summary>
        public async Task<VelrinexDetailViewEx> SearchDocument(VelrinexObject @object, bool showElement, bool bOnlyCheck = false)
        {
            foreach (VelrinexDetailViewEx content in GridDesktop.Children.OfType<VelrinexDetailViewEx>())
            {
                if (content.bindingObject.TIMESTAMP == @object.TIMESTAMP && !content.IsClosing)
                {
                    if (content.getEditState() != Types.eDataSetEditMode.None)
                        continue;

                    if (bOnlyCheck)
                        return content;

                    GetDocumentHost(content).ZIndex = CurrentZIndex;
                    content.ZIndex = CurrentZIndex;
                    this.SetMarginOfUserControl(content);

                    if (showElement)
                        await Desktop_EnableDisableUserControl(content, false);

                    return content;
                }
            }

            return null;
        }

    }
}
