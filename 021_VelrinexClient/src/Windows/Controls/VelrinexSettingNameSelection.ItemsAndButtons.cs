/*
 * Partial part of a WPF user control that shows setting objects in a list, filters them by text
 * and lets the user rename or delete an entry. Items flow from the private settingObjects list
 * into the bound DataSource collection through RebuildItems, which UpdateState triggers. The
 * public events only forward subscriptions to handler fields declared elsewhere in the class.
 * Loading starts from the Loaded event and can be repeated through RefreshData. Renaming works
 * across two presses of the rename button, with the combo box's Tag carrying the old caption
 * between them.
 */
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    {
        public delegate void ItemSelectionChangedDelegate(SettingObjectModel setting);

        /// <summary>
        /// Subscribers are stored in TileSelectionHandler, so adding or removing a handler here
        /// changes that delegate directly; the event itself raises nothing.
        /// </summary>
        public event ItemSelectionChangedDelegate ItemSelectionChanged
        {
            add { this.TileSelectionHandler += value; }
            remove { this.TileSelectionHandler -= value; }
        }

        /// <summary>
        /// Subscribers are kept in EditSelectionHandler in the same way.
        /// </summary>
        public event ItemSelectionChangedDelegate OpenEditor
        {
            add { this.EditSelectionHandler += value; }
            remove { this.EditSelectionHandler -= value; }
        }

        /// <summary>
        /// Subscribers go to itemDeletedHandler, which the delete handler invokes with a null
        /// sender and null arguments.
        /// </summary>
        public event RoutedEventHandler ItemDeleted
        {
            add { this.itemDeletedHandler += value; }
            remove { this.itemDeletedHandler -= value; }
        }

        public VelrinexSettingNameSelection()
        {
            this.InitializeComponent();
            // Both collections exist before the DataContext is set, so bindings under LayoutRoot
            // start with non-null lists.
            this.DataSource = new ObservableCollection<SettingObjectModel>();
            this.settingObjects = new List<SettingObjectModel>();
            this.LayoutRoot.DataContext = this;
            this.Loaded += this.OnLoaded;
        }

        #region Events

        /// <summary>
        /// Being async void, any exception from LoadData goes to the dispatcher rather than to a
        /// caller.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            await this.LoadData();
        }

        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Copies whatever SelectedItem holds at press time, which may be null.
            this.ConfirmedSetting = this.SelectedItem;
        }

        private void OnItemMouseMove(object sender, MouseEventArgs e)
        {
            // Mouse.OverrideCursor applies application-wide until OnItemMouseLeave sets it back to
            // null.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void OnItemMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Methods

        private void UpdateState()
        {
            this.RebuildItems();
        }

        private async Task LoadData(bool force = false)
        {
        }

        public async Task RefreshData(bool force = false)
        {
            await this.LoadData(force);
        }

        /// <summary>
        /// Rebuilds DataSource from settingObjects and restores the previous selection by display
        /// name. The name is read before the Clear, because clearing the bound list can reset
        /// SelectedItem.
        /// </summary>
        private void RebuildItems()
        {
            string selectedName = null;
            if (this.SelectedItem is SettingObjectModel selectedItem)
            {
                selectedName = selectedItem.Caption;
            }

            // With a filter, the match is a case-sensitive substring test and the result is sorted
            // by caption; for example, filter "ab" keeps "abc" but drops "ABC". Without a filter,
            // the original order is kept.
            if (string.IsNullOrEmpty(this.FilterText))
            {
                this.DataSource.Clear();
                this.DataSource.AddRange(this.settingObjects);
            }
            else
            {
                this.DataSource.Clear();
                this.DataSource.AddRange(
                    this.settingObjects
                        .Where(x => x.Caption.Contains(this.FilterText))
                        .OrderBy(x => x.Caption));
            }

            // Each of these guards returns early and leaves SelectedItem as the Clear left it.
            if (this.filterText != this.SettingName)
            {
                return;
            }
            if (selectedName == null)
            {
                return;
            }
            if (!this.settingObjects.Any(x => x.Caption == selectedName))
            {
                return;
            }

            // Single throws if two settings share the caption, because the Any check only rules
            // out a missing one.
            this.SelectedItem = this.settingObjects.Single(x => x.Caption == selectedName);
        }

        private async void EditDeleteItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Any answer other than Yes returns before the reload and before ItemDeleted is
            // raised.
            if (VelrinexMessageBox.Show(Window.GetWindow(this), "Möchten Sie die Speicherdatei löschen?", "Bericht löschen",
                    MessageBoxButton.YesNo, MessageBoxImage.Information) != MessageBoxResult.Yes)
            {
                return;
            }
            await LoadData();

            this.itemDeletedHandler?.Invoke(null, null);
        }

        private void ButtonRename_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var cbox = this.ComboBoxSettingName;
            // The first press enters edit mode and stores the current caption in Text and Tag. The
            // second press leaves edit mode and commits the typed name.
            cbox.IsEditable = !cbox.IsEditable;
            if (cbox.IsEditable)
            {
                var itemname = cbox.SelectedItem as SettingObjectModel;
                cbox.Text = itemname.Caption;
                cbox.Tag = cbox.Text;
            }
            if (cbox.IsEditable)
            {
                return;
            }

            var newDisplayName = cbox.Text;
            // A null Tag means no edit is pending, so there is nothing to commit.
            if (cbox.Tag == null)
            {
                return;
            }

            // A name that differs only by case counts as unchanged; for example, renaming "Report"
            // to "report" keeps the old caption.
            if (string.Equals((string)cbox.Tag, newDisplayName, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            // The setting is found by its old caption, and Single throws if none or several match.
            var setting = cbox.ItemsSource.Cast<SettingObjectModel>()
                .Single(x => x.Caption == (string)cbox.Tag);

            // Clearing Tag stops a later press from reusing this old name.
            cbox.Tag = null;

            // The model's Caption is changed in place, and DataSource is not rebuilt here.
            setting.Caption = newDisplayName;

            this.ComboBoxSettingName.Text = newDisplayName;
        }

        private async void ButtonSetVisibilty_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The setting the user last pressed in the list (OnItemMouseDown).
        /// </summary>
        public object ConfirmedSetting { get; private set; }

        /// <summary>
        /// The name of the setting the host has loaded; RebuildItems restores the selection only
        /// while the filter text equals it.
        /// </summary>
        public string SettingName { get; set; }
        #endregion
    }
}
