/*
 * Disposes a WPF element tree recursively: each child is disposed, and when it is a Panel its
 * Children are walked in turn; other elements' content is not visited.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Helpers;

public class DisposeHelper
{
    public static void DisposeControlAndDescendants(UIElementCollection elementCollection)
    {
        foreach (var child in elementCollection)
        {
            // The direct cast throws for a child that is not a UIElement, so the null check below
            // only skips null entries.
            UIElement uiElement = (UIElement)child;

            if (uiElement == null)
            {
                continue;
            }

            DisposeElement(uiElement);

            if (uiElement is Panel panel)
            {
                DisposeControlAndDescendants(panel.Children);
            }
        }
    }

    public static void DisposeElement(UIElement uIElement)
    {
        if (uIElement is IDisposable disposable)
        {
            disposable.Dispose();
        }

        // VelrinexGrid and VelrinexDetailViewEx keep their Name; all other elements have it
        // cleared.
        if (uIElement is VelrinexGrid)
        {
            return;
        }

        if (uIElement is not VelrinexDetailViewEx)
        {
            uIElement.SetValue(FrameworkElement.NameProperty, string.Empty);
        }
    }
}
