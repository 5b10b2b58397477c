/*
 * Code-behind for the desktop's info bar, search box and plugin-facing action menu. ShowInfo and
 * HideInfo show or collapse the info row, HighlightMatches rewrites the search text around the
 * caret, ShowActionMenuMethod adds items to the shared actionMenu, and RunOnDispatcher blocks
 * until queued UI work has run.
 */
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private void ShowInfo(string text, bool useRed)
        {
            // A height of 25 reveals the info row, and HideInfo collapses it again.
            RowDefinitionInfo.Height = new GridLength(25);

            var textBlock = new TextBlock();

            textBlock.Text = text;
            // Red text marks an error message, and white text is used otherwise.
            textBlock.Foreground = useRed ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.White;
            LabelInfo.Content = textBlock;
            LabelInfo.Foreground = useRed ? System.Windows.Media.Brushes.White : System.Windows.Media.Brushes.Black;
        }

        public void HideInfo()
        {
            // Only the row height changes, so the old label content stays in place until the next
            // ShowInfo.
            RowDefinitionInfo.Height = new GridLength(0);
        }

        private void HighlightMatches(string value)
        {
            const string separator = "";

            var textBox = SearchBox;

            int start;

            // At caret 0, CaretIndex - 1 would be negative, which LastIndexOf rejects, so the
            // search starts at the caret itself.
            if (textBox.CaretIndex <= 1)
            {
                start = textBox.Text.LastIndexOf(separator, textBox.CaretIndex, StringComparison.Ordinal);
            }
            else
            {
                start = textBox.Text.LastIndexOf(separator, textBox.CaretIndex - 1, StringComparison.Ordinal);
            }

            // When there is no earlier separator, the replaced span starts at the beginning of the
            // text.
            if (start == -1)
            {
                start = 0;
            }

            var end = textBox.Text.IndexOf(separator, textBox.CaretIndex, StringComparison.Ordinal);

            // When no later separator exists, everything from start to the end of the text is
            // dropped.
            textBox.Text = end == -1
                ? textBox.Text.Remove(start, textBox.Text.Length - start)
                : textBox.Text.Remove(start, end - start);

            // At the start of the text no leading separator is added.
            textBox.Text = start == 0
                ? textBox.Text.Insert(start, value)
                : textBox.Text.Insert(start, separator + value);

            textBox.CaretIndex = start + value.Length + 2;

            // When the caret lands at the end, a separator is appended and the caret moves after
            // it.
            if (textBox.CaretIndex == textBox.Text.Length)
            {
                textBox.Text = textBox.Text + separator;
                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        /// <summary>
        /// The desktop's action menu (a stand-in: see DesktopActionMenuHolder).
        /// </summary>
        private DesktopActionMenuHolder actionMenu;

        [UsedByPlugins]
        public void ShowActionMenuMethod(string groupName, string name, string caption, string tag)
        {
            // The menu group is looked up by groupName, and the new item is added to it.
            actionMenu.DoAddMenuItem(actionMenu.DoFindMenu(groupName), name, caption, tag);
        }

        private static void RunOnDispatcher()
        {
            if (Application.Current != null)
            {
                // Synchronously invoking an empty delegate at Background priority returns only
                // after the dispatcher has processed pending work of higher priority.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() => { }));
            }
        }
    }
}
