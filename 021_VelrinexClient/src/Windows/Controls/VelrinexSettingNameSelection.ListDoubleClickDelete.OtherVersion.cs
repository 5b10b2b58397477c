/*
 * Handles a double-click on the settings list as a request to delete the selected setting, guarded
 * by several early returns and a confirmation box. The name provider deletes the setting by name.
 * The control then raises its item-deleted handler, resets a loaded target to an empty setting and
 * reloads the names. A separate refresh path wraps name loading in error logging and is used when
 * the create command is set up.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for SettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    {
        private async void ListBoxSettings_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.LogDebug("Delete setting requested", null, "ListBoxSettings");

            if (this.ListBoxSettings.SelectedItem == null)
            {
                return;
            }

            // Marked handled only after an item is confirmed selected, so a double-click on empty
            // space is left to bubble.
            e.Handled = true;

            SettingObjectModel selectedSetting = this.ListBoxSettings.SelectedItem as SettingObjectModel;

            if (selectedSetting == null)
            {
                return;
            }

            if (this.CurrentSetting == null)
            {
                return;
            }

            SettingType settingType = this.CurrentSettingType;

            // Folder and program settings require a context, and an empty context stops the delete
            // silently.
            if (settingType == SettingType.FolderSetting || settingType == SettingType.ProgramSetting)
            {
                if (string.Equals(this.SettingContext, string.Empty))
                {
                    return;
                }
            }

            // Only an explicit Yes continues; No, Cancel or closing the box all return.
            if (VelrinexMessageBox.Show(Properties.Resources.DeleteSettingQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                return;
            }

            await this.NameProvider.DeleteAsync(selectedSetting.Name);

            if (this.itemDeletedHandler != null)
            {
                this.itemDeletedHandler(this, new RoutedEventArgs());
            }

            // A loaded target receives a fresh model carrying only the deleted setting's context,
            // name and GUID in place of its values.
            if (this.SettingTarget != null && this.SettingTarget.IsSettingLoaded(null))
            {
                SettingObjectModel emptySetting = new SettingObjectModel();

                emptySetting.Context = this.SettingContext;
                emptySetting.Name = selectedSetting.Name;

                emptySetting.GUID = selectedSetting.GUID;

                this.SettingTarget.LoadSetting(emptySetting);
            }

            // Forced reload so the list reflects the deletion.
            await this.LoadNameProvider(true);
        }

        /// <summary>
        /// Failures are logged rather than rethrown, because the caller is async void and an
        /// exception there would surface on the synchronization context.
        /// </summary>
        private async Task RefreshAsync(bool force)
        {
            try
            {
                await this.LoadNameProvider(force);
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Loading the setting names failed");
            }
        }

        private async void InitializeCommand()
        {
            // The command can always execute.
            this.CreateCommand = new RelayCommand(this.LoadSettingsAsync, () => { return true; });

            await this.RefreshAsync(false);
        }
    }
}
