using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Basics.Helpers
{
    public static class WpfHelpers
    {
        /// <summary>
        /// tree down all possible elements. take it to find all elements inside a root element.
        /// </summary>
        /// <param name="root">the root element</param>
        /// <param name="isBfs">use BFS or DFS while tree down.</param>
        /// <returns>all elements inside.</returns>
        public static IEnumerable<DependencyObject> EnumerateVisualTreeDownwards(this DependencyObject root, bool isBfs = false)
        {
            return root.EnumerateVisualTreeDownwards<DependencyObject>(isBfs);
        }

        /// <summary>
        /// Finds all children of the specified type from the parent object using a depth-first search algorithm
        /// </summary>
        /// <typeparam name="T">The type of the child object to search for. Must be a subclass of DependencyObject.</typeparam>
        /// <param name="depObj">The parent object to search from.</param>
        /// <returns>
        /// An enumerable collection of child objects of the specified type.
        /// </returns>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj)
            where T : DependencyObject
        {
            return depObj.EnumerateVisualTreeDownwards<T>(isBfs: false);
        }

        /// <summary>
        /// Takes object rather than DependencyObject so the public overloads reach this generic
        /// body without recursing into themselves; any argument that is not a DependencyObject
        /// fails the cast below.
        /// </summary>
        private static IEnumerable<T> EnumerateVisualTreeDownwards<T>(this object root, bool isBfs = false)
            where T : DependencyObject
        {
            // Because this is an iterator, a failing cast only throws when enumeration starts, not
            // when the method is called. A null root casts to null and yields nothing.
            var depObj = (DependencyObject)root;
            if (depObj == null)
            {
                yield break;
            }

            var childrenCount = VisualTreeHelper.GetChildrenCount(depObj);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T typedChild)
                {
                    yield return typedChild;
                }

                // Depth-first mode: each child's whole subtree is yielded right after the child,
                // before its next sibling.
                if (!isBfs)
                {
                    foreach (var descendant in child.FindVisualChildren<T>())
                    {
                        yield return descendant;
                    }
                }
            }

            // Breadth-first mode covers only the first level. All direct children are yielded
            // first, then each child's subtree is walked depth-first through FindVisualChildren.
            if (isBfs)
            {
                for (var i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    foreach (var descendant in child.FindVisualChildren<T>())
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Enumerates the visual tree upwards from the specified leaf element.
        /// </summary>
        /// <param name="leaf">The leaf element from which to start enumerating.</param>
        /// <param name="includingItself">A value indicating whether to include the leaf element itself in the enumeration.</param>
        /// <param name="maxLevel">The maximum level to enumerate up to. Default is int.MaxValue.</param>
        /// <returns>
        /// An enumerable collection of DependencyObject instances representing the visual elements in the visual tree, starting from the leaf element and moving upwards.
        /// </returns>
        public static IEnumerable<DependencyObject> EnumerateVisualTreeUpwards(this DependencyObject leaf, bool includingItself = false, int maxLevel = int.MaxValue)
        {
            if (leaf == null)
            {
                yield break;
            }

            if (includingItself)
            {
                yield return leaf;
            }

            // The leaf itself never counts as a level. With maxLevel 1 only the direct parent is
            // yielded; with 0 or less no ancestor is, though the leaf still is when
            // includingItself is set.
            var level = 1;
            var current = VisualTreeHelper.GetParent(leaf);
            // The walk stops at the first element without a visual parent, so the last element
            // yielded is the top of the tree.
            while (current != null && maxLevel >= level)
            {
                yield return current;
                current = VisualTreeHelper.GetParent(current);
                level++;
            }
        }

        /// <summary>
        /// Determines whether a child dependency object is a visual child of the specified parent dependency object.
        /// </summary>
        /// <param name="child">The child dependency object.</param>
        /// <param name="parent">The parent dependency object.</param>
        /// <param name="selfIsChild">Whether the child object itself should be considered a child of the parent object. Default is false.</param>
        /// <returns>
        /// true if the child dependency object is a visual child of the parent dependency object; otherwise, false.
        /// </returns>
        public static bool IsVisualChildOf(this DependencyObject child, DependencyObject parent, bool selfIsChild = false)
        {
            // The enumeration is lazy, so Contains stops at the first matching ancestor. A null
            // child, or a null parent, gives false. With selfIsChild set, an element counts as its
            // own child.
            return child.EnumerateVisualTreeUpwards(selfIsChild).Contains(parent);
        }

    }
}
