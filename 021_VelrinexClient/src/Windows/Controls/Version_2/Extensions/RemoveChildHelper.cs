/*
 * Extension methods that detach a child from, or attach one to, a WPF container. They pick the
 * container's child slot from its type: panel children, a decorator's single child, or presenter
 * or control content. Any other parent type is silently ignored, with no exception.
 */
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace Velrinex.Client.Windows.Controls.Version_2.Extensions
{
    /// <summary>
    /// Helper for removing a child element from parent container element.
    /// </summary>
    public static class RemoveChildHelper
    {
        public static void RemoveChild(this DependencyObject parent, UIElement child)
        {
            if (parent is Panel panel)
            {
                // Removal from a panel that does not contain the child has no effect.
                panel.Children.Remove(child);
                return;
            }

            if (parent is Decorator decorator)
            {
                // The slot is cleared only when it holds this exact child, so calling this with
                // some other element leaves the current content in place.
                if (decorator.Child == child)
                {
                    decorator.Child = null;
                }

                return;
            }

            if (parent is ContentPresenter presenter)
            {
                if (presenter.Content == child)
                {
                    presenter.Content = null;
                }

                return;
            }

            // ContentPresenter is checked before ContentControl, and each branch returns, so at
            // most one slot is touched per call.
            if (parent is ContentControl contentControl)
            {
                if (contentControl.Content == child)
                {
                    contentControl.Content = null;
                }

                return;
            }
        }
        
        public static void AddChildToHost(this DependencyObject parent, UIElement child)
        {
            if (parent is Panel panel)
            {
                panel.Children.Add(child);
                return;
            }

            if (parent is Decorator decorator)
            {
                // Assignment replaces any existing child, unlike the panel branch, which appends.
                decorator.Child = child;
                return;
            }

            if (parent is ContentPresenter presenter)
            {
                presenter.Content = child;
                return;
            }

            if (parent is ContentControl contentControl)
            {
                contentControl.Content = child;
                return;
            }
        }
    }
}
