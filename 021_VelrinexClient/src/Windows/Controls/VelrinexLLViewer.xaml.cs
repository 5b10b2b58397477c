/*
 * Hosts a report viewer inside a WPF user control and keeps the object name, selected GUIDs and
 * unique field values it was created with. The constructor builds the viewer, places it in
 * GridMain, and wires key handling plus a zoom reset to 1.0 whenever the viewer's file name
 * changes. Keys pressed without modifiers drive the viewer: Escape asks the desktop to close this
 * element, keypad plus and minus step the zoom by 0.1, and Page Up and Page Down move between
 * pages. Dispose removes the viewer from the grid and clears the viewer and desktop references.
 */
using evrilix.Reporting.Wpf;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexLLViewer.xaml
    /// </summary>
    public partial class VelrinexLLViewer : UserControl
    {
        private VelrinexDesktop desktop;
        private ListLabelViewerControl viewer;
        private string objectName;
        private List<string> selectedGuids;
        private List<UniqueFieldValues>? listUniqueFieldValues;

        public string ObjectName { get => objectName; set => objectName = value; }
        public List<string> SelectedGUIDS { get => selectedGuids; set => selectedGuids = value; }
        public List<UniqueFieldValues>? ListUniqueFieldValues { get => listUniqueFieldValues; set => listUniqueFieldValues = value; }

        public VelrinexLLViewer(VelrinexDesktop desktop, IServerConnector connector, string objectName, List<string> selectedGuids, List<UniqueFieldValues>? listUniqueFieldValues)
        {
            InitializeComponent();
            this.ObjectName = objectName;
            this.SelectedGUIDS = selectedGuids;
            this.ListUniqueFieldValues = listUniqueFieldValues;
            this.desktop = desktop;
            viewer = new ListLabelViewerControl();
            GridMain.Children.Add(viewer);
            viewer.AllowPanning = true;
            viewer.AllowZooming = true;
            viewer.DisplayIntractive3DEffects = false;
            this.KeyDown += VelrinexLLViewer_KeyDown;
            viewer.FileNameChanged += Viewer_FileOpened;

        }

        /// <summary>
        /// Subscribed to FileNameChanged, so each newly loaded report starts at 100% zoom whatever
        /// the zoom was before.
        /// </summary>
        private void Viewer_FileOpened(object sender, RoutedEventArgs e)
        {
            viewer.Zoom = 1.0;
        }

        public void Dispose()
        {
            if (viewer != null)
            {
                GridMain.Children.Remove(viewer);
                viewer = null;
            }
            desktop = null;
        }

        /// <summary>
        /// Passes straight through to the hosted viewer's FileName.
        /// </summary>
        public string? FileName { get { return viewer.FileName; } set { viewer.FileName = value; } }

        private async void VelrinexLLViewer_KeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier makes the handler ignore the key, so Ctrl+Add, for example, is
            // left to other handlers.
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }
            if (e.Key == Key.Escape)
            {
                // Handled is set only after the awaited close has finished, because the method
                // resumes there after the await.
                Task<bool> task = desktop.CloseElement(this, false, true);
                await task;
                e.Handled = true;
            }
            else if (e.Key == Key.Add)
            {
                viewer.Zoom = viewer.Zoom + 0.1;
                e.Handled = true;
            }
            else if (e.Key == Key.Subtract)
            {
                // Zoom drops only while above 0.1, so a value above 0.1 minus 0.1 stays positive
                // and zoom never reaches zero or below.
                if (viewer.Zoom > 0.1)
                {
                    viewer.Zoom = viewer.Zoom - 0.1;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.PageUp)
            {
                // Page numbers start at 1, so Page Up stops at the first page and Page Down at
                // PageCount.
                if (viewer.CurrentPage > 1)
                {
                    viewer.CurrentPage = viewer.CurrentPage - 1;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.PageDown)
            {
                // Handled is still set on the last page, so the key is consumed even when the page
                // does not change.
                if (viewer.CurrentPage < viewer.PageCount)
                {
                    viewer.CurrentPage = viewer.CurrentPage + 1;
                }
                e.Handled = true;
            }
        }
    }
}
