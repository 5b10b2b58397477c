using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        private async void ChangeValueGuid(DependencyPropertyChangedEventArgs args)
        {
            // Only string values are applied; a null or non-string new value is ignored here.
            if (args.NewValue is string)
            {
                // Skipping an unchanged value keeps a binding round trip from setting the same
                // value again.
                if (args.NewValue.ToString() != this.ValueGuid)
                {
                    await this.WildcardFilterSearchWithParameters(args.NewValue.ToString(), true);
                }
            }
        }

        private async Task ClearGridSettings(string currentSetting)
        {
            if (this.ContentGrid != null)
            {
                this.ContentGrid.SettingIdentifier = currentSetting;
                cFieldNames SetColumnheader = new cFieldNames();
                // The column headers are loaded before the settings are cleared.
                SetColumnheader = (await this.ContentGrid.GetEntityModel(this.ContentGrid.ModuleName, this.ContentGrid.TableView.SettingName, SetColumnheader)).Item2;
                this.HeaderView.SetColumnHeader(SetColumnheader);
                this.ContentGrid.ClearSettings();
            }
        }

        private async Task Initialize()
        {
            this.SelectedValue = null;
            await this.WildcardFilterSearchWithParameters(null, false);
            this.SelectedItem = null;
            this.SetFilterMode(false);
        }

        private async Task ClearTyping()
        {
            // Clears the bound value only when the user emptied the filter box after editing it
            // while a selection was shown; an empty box without a filter change keeps the value.
            if (string.IsNullOrEmpty(this.FiltertextBox.Text) && !string.IsNullOrEmpty(this.SelectedText) && this.filterChanged)
            {
                await this.WildcardFilterSearchWithParameters(null, true);
            }
            this.SetTypingMode(true);
            this.isDropdownOpen = false;
            this.isFilterActive = false;
            this.isSelectionChanged = false;
            this.IsDropDownOpen = false;
            this.SelectedText = null;
            this.filterChanged = false;
            this.PendingFilterText = null;
            // Search state follows keyboard focus, so a box that still has focus stays searchable
            // after the reset.
            this.isSearching = this.FiltertextBox.IsKeyboardFocused;
        }
    }
}
