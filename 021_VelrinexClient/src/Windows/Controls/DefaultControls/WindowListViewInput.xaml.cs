/*
 * A modal dialog that shows a list of strings and reports which one was picked. The constructor
 * wraps each string in a ListViewItemString, makes the window its own data context and preselects
 * the first row. The OK and Cancel handlers record an index and set DialogResult, which ends the
 * ShowDialog call started by DisplayWindow. Callers read the outcome through GetIndex after
 * DisplayWindow returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{

    public partial class WindowListViewInput : Window
    {

        private List<ListViewItemString> items;

        private int selectedItemIndex;


        public List<ListViewItemString> Items { get => items; set => items = value; }

        public int SelectedItemIndex { get => selectedItemIndex; set => selectedItemIndex = value; }

        public WindowListViewInput()
        {
            InitializeComponent();
        }

        public WindowListViewInput(string title, string message, IEnumerable<string> items)
        {
            InitializeComponent();
            this.labelTitle.Content = title;
            this.labelCaption.Content = message;
            DataContext = this;
            // Select keeps the input order, so a row's index matches the position of its string in
            // the sequence passed in.
            Items = items.Select(item => new ListViewItemString() { ValueString = item }).ToList();
            lvItems.SelectedIndex = 0;
            buttonOk.ButtonPathIconKey = ButtonPathIconKeys.CheckIconKey;
            buttonCancel.ButtonPathIconKey = ButtonPathIconKeys.CancelIconKey;
        }

        /// <summary>
        /// Wraps each string so the list can bind to a named ValueString property.
        /// </summary>
        public class ListViewItemString
        {
            public string ValueString { get; set; }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            SelectedItemIndex = this.lvItems.SelectedIndex;
            DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // -1 marks cancellation, so callers must check for it before using the index.
            SelectedItemIndex = -1;
            DialogResult = false;
        }

        /// <summary>
        /// Shows the window modally; true when the user chose an entry with OK.
        /// </summary>
        public bool? DisplayWindow()
        {
            return ShowDialog();
        }

        /// <summary>
        /// The index of the chosen entry, -1 when cancelled.
        /// </summary>
        public int GetIndex()
        {
            return SelectedItemIndex;
        }

    }

}
