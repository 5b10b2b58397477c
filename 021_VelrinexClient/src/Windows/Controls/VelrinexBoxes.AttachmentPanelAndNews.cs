using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Unterstützt die Velrinex Boxen
    /// </summary>
    public partial class VelrinexBoxes : System.Windows.Controls.UserControl, IDatabaseObjectContainer
    {
        /// <summary>
        /// Ein einzelner Anhang
        /// </summary>
        public sealed partial class Attachment : Border
        {
            /// <summary>
            /// Ist aktiv?
            /// </summary>
            public bool Active
            {
                get
                {
                    return isActive;
                }
                set
                {
                    // The flag is stored before the brushes change, so reading Active reflects the
                    // new state even while the resources are being resolved.
                    isActive = value;

                    if (value == true)
                    {
                        // SetResourceReference looks the brush up dynamically, so a theme or
                        // resource dictionary that is swapped later restyles the tile without it
                        // being set again.
                        this.SetResourceReference(Border.BackgroundProperty, "AttachmentActiveBrush");
                        // The active state uses one brush for both background and border, so the
                        // border merges with the fill.
                        this.SetResourceReference(Border.BorderBrushProperty, "AttachmentActiveBrush");
                    }
                    else
                    {
                        // An inactive tile takes separate background and border brushes.
                        this.SetResourceReference(Border.BackgroundProperty, "AttachmentBackgroundBrush");
                        this.SetResourceReference(Border.BorderBrushProperty, "AttachmentBorderBrush");
                    }
                }
            }

            /// <summary>
            /// Wird beim Klicken ausgelöst
            /// </summary>
            public event RoutedEventHandler Click
            {
                add
                {
                    clickHandler += value;
                }
                remove
                {
                    clickHandler -= value;
                }
            }

            /// <summary>
            /// Der Maus ist gedrückt worden
            /// </summary>
            /// <param name="sender">Eigenschaft "sender"</param>
            /// <param name="e">Eigenschaft "e"</param>
            private void RaiseClick(object sender, MouseButtonEventArgs e)
            {
                // A click on the tile that is already active is ignored: the event stays unhandled
                // and Click is not raised a second time.
                if (this.Active == false)
                {
                    // Only a click on an inactive tile does anything. Clearing the whole panel
                    // first and then activating this tile leaves exactly one active tile;
                    // reversing the order would switch this tile off again.
                    panel.ClearActive();

                    this.Active = true;

                    // Marking the mouse event as handled stops it from bubbling further once the
                    // selection has changed.
                    e.Handled = true;

                    // The handler is copied to a local first, so that a subscriber removed between
                    // the null check and the call cannot cause a NullReferenceException.
                    RoutedEventHandler handler = clickHandler;

                    if (handler != null)
                    {
                        // The event is raised with a fresh RoutedEventArgs that carries no routed
                        // event, so it goes straight to the subscribers and never travels through
                        // the visual tree.
                        handler(this, new RoutedEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Panel für die Anhänge
        /// </summary>
        public class AttachmentPanel : ScrollViewer
        {
            /// <summary>
            /// Das Panel, in welchem die Anhänge angezeigt werden
            /// </summary>
            private readonly WrapPanel wrapPanel = new WrapPanel();

            /// <summary>
            /// Die Kinder
            /// </summary>
            public UIElementCollection Children
            {
                get
                {
                    // The wrap panel's own collection is exposed, so anything added through it
                    // bypasses AddAttachment and its margin.
                    return wrapPanel.Children;
                }
            }

            /// <summary>
            /// Aktive Attachments
            /// </summary>
            public Attachment ActiveAttachment
            {
                get
                {
                    // This returns the first active tile, or null when the panel is empty or
                    // nothing is active. The Cast throws if a child other than an Attachment was
                    // added through Children.
                    return (from d in this.Children.Cast<Attachment>() where d.Active == true select d).FirstOrDefault();
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public AttachmentPanel()
            {
                // The strip only scrolls sideways; with the vertical bar hidden, tiles that wrap
                // past the visible height are clipped instead of scrolled.
                this.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                this.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

                wrapPanel.Orientation = Orientation.Horizontal;

                // A dynamic resource reference, so the panel follows theme changes just like the
                // tiles do.
                this.SetResourceReference(Control.BackgroundProperty, "AttachmentPanelBackgroundBrush");

                this.Content = wrapPanel;
            }

            /// <summary>
            /// Fügt ein Attachment hinzu
            /// </summary>
            /// <param name="databaseObjectName">Der Name des Datenbankobjekts</param>
            /// <param name="count">Die Anzahl der Anhänge</param>
            /// <param name="active">Gibt an, ob der Anhang aktiv ist oder nicht</param>
            /// <returns>Gibt das erstellte Attachment zurück</returns>
            public Attachment AddAttachment(VelrinexDesktop desktop, IServerConnector connector, string databaseObjectName, int count, bool active)
            {
                // The tile gets this panel, so a click on it can clear the active state of its
                // siblings.
                Attachment attachment = new Attachment(connector, this, databaseObjectName, count, active);
                // The 4-unit margin on each side leaves an 8-unit gap between neighbouring tiles.
                attachment.Margin = new Thickness(4D);

                // Tiles appear in the order they are added. Nothing here checks for duplicates or
                // for more than one tile being created as active.
                this.wrapPanel.Children.Add(attachment);

                return attachment;
            }

            /// <summary>
            /// Löscht die aktiven Attachments
            /// </summary>
            public void ClearActive()
            {
                // OfType skips children that are not Attachments, unlike the Cast in
                // ActiveAttachment.
                foreach (var attachment in this.wrapPanel.Children.OfType<Attachment>())
                {
                    attachment.Active = false;
                }
            }

            /// <summary>
            /// Löscht die Attachments
            /// </summary>
            public void Clear()
            {
                // Removing the tiles does not remove their Click subscribers, and no event reports
                // that the active tile has gone.
                wrapPanel.Children.Clear();
            }
        }

        /// <summary>
        /// Eine einzelne News
        /// </summary>
        public sealed partial class News : Border
        {
            /// <summary>
            /// Das zugehörige News-Panel
            /// </summary>
            private readonly NewsPanel newsPanel;

            /// <summary>
            /// Objekt der Verbindung zum Server
            /// </summary>
            private readonly IServerConnector connector;

            /// <summary>
            /// News: Das jeweils zugehörige Desktop
            /// </summary>
            private readonly VelrinexDesktop desktop;

            /// <summary>
            /// News: Das Grid mit dem Inhalt der News
            /// </summary>
            private readonly Grid contentGrid;

            /// <summary>
            /// News: Das Textfeld
            /// </summary>
            private TextBox searchBox;

            /// <summary>
            /// News: Die GUID des Datensatzes der News
            /// </summary>
            private string guid;

            /// <summary>
            /// News: Die GUID der Box
            /// </summary>
            private string boxGuid;

            /// <summary>
            /// News: Der Timestamp
            /// </summary>
            private DateTime dateTime;

            /// <summary>
            /// News: Der Text der News
            /// </summary>
            private string text;

            /// <summary>
            /// News: Die Verbindung zum Datensatz
            /// </summary>
            private string linkRecordGuid;

            /// <summary>
            /// News: Der Name des Element Datenbankobjekts
            /// </summary>
            private string databaseObjectName;

            /// <summary>
            /// News: Wird beim Klicken ausgelöst
            /// </summary>
            private RoutedEventHandler clickHandler;

            /// <summary>
            /// News: Die GUID des Datensatzes
            /// </summary>
            public string GUID
            {
                get
                {
                    return guid;
                }
                set
                {
                    // These properties only store and return their values. Setting them does not
                    // refresh any displayed content, and none of them is checked for null.
                    guid = value;
                }
            }

            /// <summary>
            /// News: Die GUID des Datensatzes der Box
            /// </summary>
            public string BoxGUID
            {
                get
                {
                    return boxGuid;
                }
                set
                {
                    boxGuid = value;
                }
            }

            /// <summary>
            /// News: Der Timestamp
            /// </summary>
            public DateTime DateTime
            {
                get
                {
                    return dateTime;
                }
                set
                {
                    // The timestamp is kept exactly as given, with no time-zone conversion.
                    dateTime = value;
                }
            }

            /// <summary>
            /// News: Der Text
            /// </summary>
            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }

            /// <summary>
            /// News: Die GUID des verknüpften Datensatzes
            /// </summary>
            public string LinkRecordGUID
            {
                get
                {
                    return linkRecordGuid;
                }
                set
                {
                    linkRecordGuid = value;
                }
            }

            /// <summary>
            /// News: Der Name des Datenbankobjektes des link
            /// </summary>
            public string DatabaseObjectName
            {
                get
                {
                    return databaseObjectName;
                }
                set
                {
                    databaseObjectName = value;
                }
            }
        }
    }
}
