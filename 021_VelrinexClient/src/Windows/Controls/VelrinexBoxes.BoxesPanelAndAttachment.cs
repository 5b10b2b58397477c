/*
 * Nested WPF elements for the boxes control. BoxesPanel is a scroll viewer whose wrap panel holds
 * Box tiles; it creates them, passing itself as their owner, and finds or resets the active one.
 * Attachment is a bordered tile that shows an object's plural caption with an attachment count and
 * handles left mouse-button release.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

using global::Velrinex.Client.Common.DataLayer.ServerClasses;
using global::Velrinex.Client.Common.ServerConnector;
using global::Velrinex.Forms;

public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable
{
    public class BoxesPanel : ScrollViewer
    {
        /// <summary>
        /// The wrap panel holding the tiles; Children exposes its collection directly, so elements
        /// added there bypass AddBox and its margin.
        /// </summary>
        private readonly WrapPanel hostPanel;

        public int Level { get; set; }

        public UIElementCollection Children => this.hostPanel.Children;

        /// <summary>
        /// Cast expects every child to be a Box, unlike OfType in ClearActive; if several are
        /// active the first in the collection is returned, and null when none is.
        /// </summary>
        public Box? ActiveBox => this.hostPanel.Children.Cast<Box>().FirstOrDefault(b => b.Active);

        public Box AddBox(VelrinexDesktop? desktop, IServerConnector? connector, string guid, string header, bool active, object? imgBase64)
        {
            // The panel passes itself so the new Box can reach its owner; the margin of 4 spaces
            // tiles apart in the wrap layout.
            var b = new Box(desktop, connector, this, guid, header, active, imgBase64)
            {
                Margin = new Thickness(4)
            };
            this.hostPanel.Children.Add(b);
            return b;

        }

        public void ClearActive()
        {
            // OfType skips any child that is not a Box.
            foreach (var b in this.hostPanel.Children.OfType<Box>())
            {
                b.Active = false;
            }
        }

        public void Clear()
        {
            this.hostPanel.Children.Clear();
        }
    }

    public sealed partial class Attachment : Border
    {
        private bool isActive;
        private readonly AttachmentPanel panel;
        private string databaseObjectName;
        private int count;
        private string boxGuid;
        private RoutedEventHandler clickHandler;

        public string DatabaseObjectName
        {
            get
            {
                return this.databaseObjectName;
            }
            set
            {
                this.databaseObjectName = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        public string BoxGUID
        {
            get
            {
                return this.boxGuid;
            }
            set
            {
                this.boxGuid = value;
            }
        }

        /// <summary>
        /// The tile of panel for the attachments of databaseObjectName: the object's caption and
        /// the number of attachments; a click makes it the panel's active tile.
        /// </summary>
        public Attachment(IServerConnector connector, AttachmentPanel panel, string databaseObjectName, int count, bool active)
        {
            this.panel = panel;
            this.DatabaseObjectName = databaseObjectName;
            this.Count = count;
            this.BorderThickness = new Thickness(1);
            this.Padding = new Thickness(4);
            // The text is built once, so for caption "Orders" and count 3 it shows "Orders (3)";
            // later changes to Count do not refresh it.
            this.Child = new TextBlock { Text = string.Format("{0} ({1})", connector.GetDatabaseObjectCaptionPlural(databaseObjectName), count) };
            this.MouseLeftButtonUp += this.RaiseClick;
            // Active is set last, after the child text and the mouse handler are in place.
            this.Active = active;
        }
    }
}
