/*
 * Lets the user reorder a WrapPanel's children by dragging them with the mouse. Only children that
 * implement IDragWrapPanel can be dragged, and only by pressing on their Element. A press makes a
 * translucent snapshot of the child in a popup and captures the mouse. Each later move places the
 * popup at the pointer, moves the child to the slot of the item under the pointer, and refreshes
 * the snapshot. Releasing the button closes the popup and ends the drag.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using DragEventHandler = System.Windows.DragEventHandler;
using QueryContinueDragEventArgs = System.Windows.QueryContinueDragEventArgs;
using QueryContinueDragEventHandler = System.Windows.QueryContinueDragEventHandler;
using UIElement = System.Windows.UIElement;

// ReSharper disable ArrangeThisQualifier

namespace Velrinex.Client.Windows.Controls;

public class DragWrapPanel : WrapPanel
{
    /// <summary>
    /// The child being reordered, which stays set after release.
    /// </summary>
    private FrameworkElement _dragged;
    private Image _feedback;
    private bool _isDragging;
    /// <summary>
    /// Pointer offset inside the grabbed child at press time, so the snapshot keeps the same grab
    /// point under the pointer.
    /// </summary>
    private Point _mouseStart;
    /// <summary>
    /// Non-null from press until release; while it is null, moves only update the cursor.
    /// </summary>
    private Popup _popup;

    /// <summary>
    /// The width the children need when they are placed by their margins: the right edge of the
    /// rightmost child.
    /// </summary>
    public double CalculateDimensions()
    {
        // Takes the largest left margin plus width plus right margin over the children; widths
        // 10+50+10 and 0+80+5 give 85, and no children give 0.
        return Children.OfType<FrameworkElement>().Select(c => c.Margin.Left + c.ActualWidth + c.Margin.Right).DefaultIfEmpty(0).Max();
    }

    public DragWrapPanel()
    {
        MouseUp += DragWrapPanel_MouseUp;
        MouseMove += DragWrapPanel_MouseMove;
        MouseDown += DragWrapPanel_MouseDown;
    }

    private void DragWrapPanel_MouseDown(object s, MouseButtonEventArgs e)
    {
        var source = e.Source as FrameworkElement;
        if (source == null) return;
        if (!IsClickDragAllowed(source)) return;

        var dragged = FindItemRepresentation(source);

        // The popup is built here but only opened on the first move, so a plain click never shows
        // it.
        _popup = new Popup();
        _mouseStart = Mouse.GetPosition(dragged);
        _popup.AllowsTransparency = true;

        var panel = new Grid();
        panel.Background = Brushes.Transparent;
        panel.Opacity = 0.7;

        _feedback = new Image { Stretch = Stretch.None };
        _feedback.Source = ClientMethods.RenderToBitmap(dragged);
        _feedback.Margin = new Thickness(2);
        panel.Children.Add(_feedback);

        _popup.Child = panel;
        _feedback.Opacity = 0.7;

        _isDragging = true;
        _dragged = dragged;
        CaptureMouse();
    }

    private void DragWrapPanel_MouseUp(object s, MouseButtonEventArgs e)
    {
        if (_popup != null)
        {
            _isDragging = false;
            ReleaseMouseCapture();
            _popup.Child = null;
            _popup.IsOpen = false;
            this.Cursor = null;
        }

        _popup = null;
    }

    private bool IsClickDragAllowed(FrameworkElement fe)
    {
        // Draggable only when the element is itself the Element of an IDragWrapPanel child, not
        // something nested inside it.
        return Children.OfType<IDragWrapPanel>().Any(control => control.Element == fe);
    }

    private FrameworkElement FindItemRepresentation(FrameworkElement fe)
    {
        var element = Children.OfType<FrameworkElement>()
            .FirstOrDefault(control => control is IDragWrapPanel item && item.Element == fe);
        return element;
    }

    private void DragWrapPanel_MouseMove(object s, MouseEventArgs e)
    {
        if (_popup == null)
        {
            this.Cursor = IsClickDragAllowed(e.Source as FrameworkElement) ? Cursors.Hand : null;
        }

        if (!_isDragging) return;
        if (_popup == null) return;

        // Nothing happens while the pointer is still over the dragged item's own element.
        if (FindItemRepresentation(e.Source as FrameworkElement) == _dragged) return;

        var position = PointToScreen(Mouse.GetPosition(this));
        _popup.HorizontalOffset = position.X - _mouseStart.X;
        _popup.VerticalOffset = position.Y - _mouseStart.Y;
        _popup.IsOpen = true;

        MoveDraggedItem(e);

        // Re-rendered after each move so the snapshot follows any change in the child's size or
        // look.
        _feedback.Source = ClientMethods.RenderToBitmap(_dragged);
        _popup.Height = _dragged.RenderSize.Height + 2;
        _popup.Width = _dragged.RenderSize.Width + 2;
    }

    private void MoveDraggedItem(System.EventArgs e)
    {
        var target = HitTestElement(e as MouseEventArgs);
        target = FindItemRepresentation(target);

        if (target == null) return;
        if (target == _dragged) return;

        var targetIndex = IndexOfChild(target);
        var draggedIndex = IndexOfChild(_dragged);

        // Removal comes first, so the target's old index places the item after it when dragging
        // forward and before it when dragging back: A,B,C,D with A over C gives B,C,A,D.
        Children.Remove(_dragged);
        Children.Insert(targetIndex, _dragged);
    }

    private int IndexOfChild(FrameworkElement dragged)
    {
        var idx = -1;

        foreach (FrameworkElement fe in Children)
        {
            idx++;

            if (fe == dragged)
            {
                return idx;
            }
        }

        // When the element is not found, this is the last index, or -1 for an empty panel.
        return idx;
    }

    private FrameworkElement HitTestElement(MouseEventArgs ev)
    {
        // Hit-tests the panel at the pointer, giving the topmost visual, or null when nothing is
        // hit or it is not a FrameworkElement.
        var res = VisualTreeHelper.HitTest(this, ev.GetPosition(this));

        if (res == null)
        {
            return null;
        }

        var dep = res.VisualHit;

        return dep as FrameworkElement;
    }
}
