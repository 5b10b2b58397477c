using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Remembers, for the running session, what the user typed into the named text boxes of a
    /// control and the names that belong to e-mail addresses, so that a control shown again
    /// offers them. IsLoading is set while a view fills its controls: no typed text is remembered
    /// then, so that the view's own filling is not taken for input.
    /// </summary>
    public static class RememberControl
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly ConditionalWeakTable<TextBox, string> watched = new ConditionalWeakTable<TextBox, string>();

        /// <summary>
        /// Set while a view fills its controls (VelrinexEMail.Start).
        /// </summary>
        public static bool IsLoading { get; set; }

        /// <summary>
        /// Puts the texts remembered for the named text boxes of element (the element itself and
        /// its logical children) back and remembers what is typed into them from now on. A box is
        /// known by the element's type and its own name.
        /// </summary>
        public static void LoadSave(FrameworkElement element)
        {
            if (element == null)
                return;
            foreach (var textBox in NamedTextBoxes(element))
            {
                var key = element.GetType().Name + "." + textBox.Name;
                lock (texts)
                {
                    if (texts.TryGetValue(key, out var text))
                        textBox.Text = text;
                }
                if (watched.TryGetValue(textBox, out _))
                    continue;
                watched.Add(textBox, key);
                textBox.TextChanged += (sender, e) =>
                {
                    if (IsLoading)
                        return;
                    lock (texts)
                        texts[key] = textBox.Text;
                };
            }
        }

        /// <summary>
        /// Remembers the name of an address (names come from the records, so also while loading);
        /// an empty address or name remembers nothing.
        /// </summary>
        public static void SaveName(string eMail, string name)
        {
            if (string.IsNullOrWhiteSpace(eMail) || string.IsNullOrWhiteSpace(name))
                return;
            lock (names)
                names[eMail.Trim()] = name;
        }

        /// <summary>
        /// The name remembered for an address, or null.
        /// </summary>
        public static string LoadName(string eMail)
        {
            if (string.IsNullOrWhiteSpace(eMail))
                return null;
            lock (names)
                return names.TryGetValue(eMail.Trim(), out var name) ? name : null;
        }

        private static IEnumerable<TextBox> NamedTextBoxes(DependencyObject parent)
        {
            if (parent is TextBox textBox && !string.IsNullOrEmpty(textBox.Name))
                yield return textBox;
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                foreach (var box in NamedTextBoxes(child))
                    yield return box;
            }
        }
    }
}
