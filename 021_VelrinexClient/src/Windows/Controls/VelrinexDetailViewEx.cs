/*
 * A WPF user control that exposes plugin-facing events and raises them to request a detail view
 * for an object. Each event's add and remove accessors go through two shared generic helpers that
 * update the backing delegate field without locks. DoShowDetailView is the raising side for
 * ShowDetailView. SetButtonBarItemImage turns one canvas into both the small and large glyphs of a
 * toolbar button.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using DevExpress.Xpf.Bars;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Velrinex.Client.Common.PluginAttribute;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Controls.Classes;
    using Velrinex.Types;

    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, IDisposable
    {
        [UsedByPluginsAttribute]
        public event EventHandler CloseThis
        {
            add { AddEventHandler(ref this.closeHandler, value); }
            remove { RemoveEventHandler(ref this.closeHandler, value); }
        }

        [UsedByPluginsAttribute]
        public event CloseMeEventHandler CloseMe
        {
            add { AddEventHandler(ref this.closeMeHandler, value); }
            remove { RemoveEventHandler(ref this.closeMeHandler, value); }
        }

        [UsedByPluginsAttribute]
        public event EventHandler OnSetDesignMode
        {
            add { AddEventHandler(ref this.selectionHandler, value); }
            remove { RemoveEventHandler(ref this.selectionHandler, value); }
        }

        [UsedByPluginsAttribute]
        public event DetailViewEventHandler ShowDetailView
        {
            add { AddEventHandler(ref this.detailViewHandler, value); }
            remove { RemoveEventHandler(ref this.detailViewHandler, value); }
        }

        [UsedByPluginsAttribute]
        public event DetailViewSelectionChanged SelectionChanged
        {
            add { AddEventHandler(ref this.selectionChangedHandler, value); }
            remove { RemoveEventHandler(ref this.selectionChangedHandler, value); }
        }

        [UsedByPluginsAttribute]
        public event RoutedEventHandler AfterRecordSaved
        {
            add { AddEventHandler(ref this.afterRecordSavedHandler, value); }
            remove { RemoveEventHandler(ref this.afterRecordSavedHandler, value); }
        }

        /// <summary>
        /// Lock-free subscribe: snapshot the field, build the combined delegate, and store it only
        /// if the field still holds the snapshot. If another thread changed the field in between,
        /// the loop retries from the newer value, so no concurrent subscription is lost. When the
        /// field is null, Combine returns the new handler itself.
        /// </summary>
        private static void AddEventHandler<T>(ref T handlerField, T value) where T : Delegate
        {
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                T combined = (T)Delegate.Combine(previous, value);
                // CompareExchange returns the value the field held before the call. If that equals
                // the snapshot, the swap happened and the loop ends.
                current = Interlocked.CompareExchange(ref handlerField, combined, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Same retry loop as AddEventHandler. Delegate.Remove drops the last matching occurrence.
        /// Removing a handler that was never added leaves the list unchanged, and removing the only
        /// handler leaves null.
        /// </summary>
        private static void RemoveEventHandler<T>(ref T handlerField, T value) where T : Delegate
        {
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                T reduced = (T)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref handlerField, reduced, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        public void DoShowDetailView(VelrinexObject bo, bool addNew, bool newTab)
        {
            // Reading the field into a local once means a handler removed on another thread after
            // the null check cannot make the invocation below hit null.
            DetailViewEventHandler detailViewEventHandler = this.detailViewHandler;
            if (detailViewEventHandler == null)
            {
                return;
            }
            // The arguments are built only when someone is subscribed, and they carry the object
            // and both flags unchanged.
            DetailViewEventArgs e = new DetailViewEventArgs(bo, addNew, newTab);
            detailViewEventHandler(this, e);
        }

        /// <summary>
        /// Sets the button bar item image.
        /// </summary>
        /// <param name="bbi">The BBI.</param>
        /// <param name="c">The c.</param>
        private void SetButtonBarItemImage(BarButtonItem bbi, Canvas c)
        {
            // The same canvas is converted twice, at 40 by 40 for the normal glyph and at 100 by
            // 100 for the large one.
            bbi.SetValue(BarButtonItem.GlyphProperty, this.ConvertToBitmapSource(c, 40, 40));
            bbi.SetValue(BarButtonItem.LargeGlyphProperty, this.ConvertToBitmapSource(c, 100, 100));
        }
    }
}
