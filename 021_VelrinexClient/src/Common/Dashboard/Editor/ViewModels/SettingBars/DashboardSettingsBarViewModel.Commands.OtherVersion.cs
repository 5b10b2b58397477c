/*
 * Exposes the settings bar's commands and the handlers behind a few of them. Most command
 * properties create their RelayCommand on first read, cache it in a backing field and return that
 * same instance afterwards, with a can-execute check that always returns true. Two properties
 * never create a command: they return whatever was last assigned and raise a change notification
 * whose property name is looked up in SingletonHolder635. The private handlers either remove an
 * entry group from ServerConnector.UserSettings or await a modal VelrinexSettingsEditor for a
 * given setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Formatting = System.Xml.Formatting;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class DashboardSettingsBarViewModel : ModelBase
    {
        #region Properties
        /// <summary>
        /// Has no lazy creation, so the getter returns null until something assigns a command
        /// through the setter.
        /// </summary>
        public RelayCommand RefreshDashboardsSettingNamesCommand
        {
            get { return Y305C66Col; }
            set
            {
                Y305C66Col = value;
                // The notification name comes from SingletonHolder635 by index, so bindings are
                // refreshed only when the command is replaced through this setter.
                OnPropertyChanged(SingletonHolder635.GetString(21230));
            }
        }

        public RelayCommand RefreshTilesSettingNamesCommand
        {
            get { return deleteVariableCommand; }
            set
            {
                deleteVariableCommand = value;
                OnPropertyChanged(SingletonHolder635.GetString(21306));
            }
        }

        public RelayCommand NewDashboardCommand
        {
            // Combines lazy creation with a setter. Assigning a command replaces the cached one.
            // Assigning null makes the next read build a fresh command bound to
            // InitializeTileLayout.
            get { return deleteTileCommand ?? (deleteTileCommand = new RelayCommand(InitializeTileLayout, () => true)); }
            set
            {
                deleteTileCommand = value;
                OnPropertyChanged(SingletonHolder635.GetString(21372));
            }
        }

        public RelayCommand NewTileCommand
        {
            // Read-only: the first read creates the command, and every later read and binding
            // shares that instance.
            get { return deleteDashboardCommand ?? (deleteDashboardCommand = new RelayCommand(ClearSelectedSetting, () => true)); }
        }

        public RelayCommand SaveCommand
        {
            get { return openVariableSettingsCommand ?? (openVariableSettingsCommand = new RelayCommand(SaveClicked, () => true)); }
        }

        public RelayCommand CreateReportCommand
        {
            get { return createReport ?? (createReport = new RelayCommand(RefreshDashboardAsync, () => true)); }
        }

        public RelayCommand NewVariableCommand
        {
            get { return backToMainMenuCommand ?? (backToMainMenuCommand = new RelayCommand(OpenVariableEditor, () => true)); }
        }

        public RelayCommand VariableDeletedCommand
        {
            // The Action<object> wrapper lets the command forward its execution parameter to the
            // handler.
            get { return closeCommand ?? (closeCommand = new RelayCommand(new Action<object>(RemoveSettingFromGroup), () => true)); }
        }

        public RelayCommand OpenReportEditorCommand
        {
            get { return createTileCommand ?? (createTileCommand = new RelayCommand(new Action<object>(SaveSettingsAsync), () => true)); }
        }

        public RelayCommand OpenVariablesEditorCommand
        {
            get { return createVariableCommand ?? (createVariableCommand = new RelayCommand(new Action<object>(HandleSettingChanged), () => true)); }
        }

        public RelayCommand OpenTilesEditorCommand
        {
            get { return openDashboardSettingsCommand ?? (openDashboardSettingsCommand = new RelayCommand(new Action<object>(RefreshSettingsAsync), () => true)); }
        }

        public RelayCommand OpenDashboardEditorCommand
        {
            get { return openDashboardEditor ?? (openDashboardEditor = new RelayCommand(new Action<object>(PersistSettingsAsync), () => true)); }
        }

        public RelayCommand SetAsDefaultCommand
        {
            get { return createDashboardCommand ?? (createDashboardCommand = new RelayCommand(SetAsDefaultDesignClicked, () => true)); }
        }

        public RelayCommand BackToMainMenuCommand
        {
            get { return backToMainMenu ?? (backToMainMenu = new RelayCommand(GoToMainMenu, () => true)); }
        }

        public RelayCommand AddTileToLayoutCommand
        {
            get { return addTileToLayout ?? (addTileToLayout = new RelayCommand(new Action<object>(HandleSettingSelected), () => true)); }
        }

        public RelayCommand AddVariableToLayoutCommand
        {
            get { return addVariableToLayout ?? (addVariableToLayout = new RelayCommand(new Action<object>(ApplySettingAsync), () => true)); }
        }

        public RelayCommand ChangeLayoutCommand
        {
            get { return changeLayout ?? (changeLayout = new RelayCommand(new Action<object>(NotifySettingAsync), () => true)); }
        }
        #endregion

        #region Methods
        #region Private
        private void RemoveSettingFromGroup(object parameter)
        {
            // A null parameter, or one of another type, returns without touching the stored
            // settings. The check only gates the call: every argument to the removal comes from
            // SingletonHolder635, not from the parameter.
            if (!(parameter is SettingObjectModel))
                return;
            // The type arguments string, string and List<SettingObjectModel> set the key types and
            // the group type the removal works on.
            ServerConnector.UserSettings.RemoveFromDictionaryGroup<string, string, List<SettingObjectModel>>(
                (object)SingletonHolder635.GetString(21414),
                SingletonHolder635.GetString(21458),
                SingletonHolder635.GetString(21534));
        }

        private async Task ApplySettingAsync(SettingObjectModel setting)
        {
            // The dialog's bool? result is discarded, so the task ends when the editor closes,
            // whatever the user chose.
            await new VelrinexSettingsEditor(
                setting,
                DecryptString("QnqNinUoXy48pR7R6C8=\n")).ShowDialog<bool?>();
        }

        private async Task ProcessSettingAsync(SettingObjectModel report)
        {
            // Both refreshes run before the dialog opens. Each one does nothing when Desktop is
            // not a VelrinexDesktop.
            this.RefreshBackgroundPicture();
            // Both refreshes run synchronously, so the dialog below always opens after them.
            this.RefreshChangeInterval();
            // Unlike ApplySettingAsync, this passes WindowSize.MAX, so the same editor opens at a
            // different size for this path. The result is again ignored.
            await new VelrinexSettingsEditor(
                report,
                DecryptString("Ds4+V5A8Hy6vmNW+gfk104MIorWH\n"), WindowSize.MAX).ShowDialog<bool?>();
        }
        #endregion
        #region Public
        #endregion
        #endregion
    }
}
