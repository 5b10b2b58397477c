/*
 * Backs the background picture settings panel, whose button handlers act on the
 * BackgroundPictureSettingsViewModel taken from DataContext: choosing a file, clearing or removing
 * pictures, and setting the picture folder either from the server connector's settings or to an
 * empty string. Three further handlers take incoming routed events and re-raise them as this
 * control's own BackgroundChanged, ChangeIntervalChanged and TabWidthChanged events, with this
 * control as sender and the original event arguments.
 */
namespace Velrinex.Client.Controls.Dashboard.SettingsBar.BackgroundPictureSettings
{
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using Microsoft.Win32;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
    using String = System.String;

    /// <summary>
    /// Interaction logic for BackgroundPictureSettings.xaml
    /// </summary>
    public partial class BackgroundPictureSettings : UserControl
    {
        private static readonly DependencyProperty ConnectorProperty;

        public BackgroundPictureSettingsViewModel ViewModel => this.DataContext as BackgroundPictureSettingsViewModel;

        public IServerConnector Connector
        {
            get => (ServerConnector) GetValue(ConnectorProperty);
            set => SetValue(ConnectorProperty, value);
        }

        /// <summary>
        /// These are plain CLR events, not registered routed events, so listeners must subscribe on
        /// this control itself; the invokers below do nothing when no handler is attached.
        /// </summary>
        public event RoutedEventHandler BackgroundChanged;
        public event RoutedEventHandler ChangeIntervalChanged;
        public event RoutedEventHandler TabWidthChanged;


        protected virtual void OnBackgroundChanged(RoutedEventArgs e)
        {
            this.BackgroundChanged?.Invoke(this, e);
        }
        protected virtual void OnChangeInvervalChanged(RoutedEventArgs e)
        {
            this.ChangeIntervalChanged?.Invoke(this, e);
        }
        private void OnTabWidthChanged(RoutedEventArgs e)
        {
            this.TabWidthChanged?.Invoke(this, e);
        }

        #region Methods

        #region Methods

        /// <summary>
        /// Open a new Dialog to select an image to add
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPictureOnClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select picture";
            // ShowDialog returns a nullable bool, and any result other than true (false or null)
            // ends the handler without touching the view model.
            var fileDialogResult = openFileDialog.ShowDialog();
            if (fileDialogResult != true)
                return;

            var viewModel = this.ViewModel;
            if (viewModel == null)
                return;


            // Only the selected file's path is handed to the view model; reading or storing the
            // file is left to SaveBackground.
            viewModel.SaveBackground(openFileDialog.FileName);
        }


        /// <summary>
        /// removes all existing images
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearPicturesOnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = this.ViewModel;
            if (viewModel == null)
                return;

            viewModel.ClearPictures();
        }

        /// <summary>
        /// Unlike the add and clear handlers, this handler and the ones below use ViewModel without
        /// a null check, so they require the DataContext to be set.
        /// </summary>
        private void RemovePictureOnClick(object sender, RoutedEventArgs e)
        {
            this.ViewModel.UnregisterFromCollection();
        }

        private void UseServerPictureFolderOnClick(object sender, RoutedEventArgs e)
        {
            // Copies the folder from the connector's server settings, so Connector must be
            // assigned before this button is used.
            var pictureFolder = this.Connector.Settings.PictureFolder;
            this.ViewModel.PictureFolder = pictureFolder;
        }

        private void ResetPictureFolderOnClick(object sender, RoutedEventArgs e)
        {
            this.ViewModel.PictureFolder = string.Empty;
        }

        /// <summary>
        /// Each of these three handlers turns an incoming event into this control's matching public
        /// event and passes the same RoutedEventArgs on, so the original source stays visible in e.
        /// </summary>
        private void BackgroundChangedHandler(object sender, RoutedEventArgs e)
        {
            this.OnBackgroundChanged(e);
        }

        private void ChangeIntervalChangedHandler(object sender, RoutedEventArgs e)
        {
            this.OnChangeInvervalChanged(e);
        }

        private void TabWidthChangedHandler(object sender, RoutedEventArgs e)
        {
            this.OnTabWidthChanged(e);
        }

        #endregion Methods
        #endregion
    }
}
