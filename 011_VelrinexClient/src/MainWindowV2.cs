/*
 * Drives part of the main window: hover behaviour for document tabs, plus the login settings panel
 * with its language and authentication-mode choices. Tab hover wiring is attached per tab when it
 * loads, and then toggles the app-wide cursor and activates the dock's document group.
 * LoadLanguages fills the shared languages field, which PopulateLanguageCombo later reads, so it
 * must run first. PopulateAuthenticationModes fills the combo before SetAuthenticationType
 * searches it for a saved key.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Git;
using Velrinex.Client.Windows.ServerCommunicator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Velrinex.Client
{
   public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
   {

      #region Event Handler

      private void OnSplashLoaded(object sender, RoutedEventArgs e)
      {
         // Only tab items get the hover wiring; any other sender returns without subscribing
         // anything.
         if (sender is not DXTabItem tab)
            return;

         // Both entering and leaving the tab call ActivateDocumentGroup, so the document group is
         // activated whenever the pointer crosses the tab's edge.
         tab.MouseEnter += new MouseEventHandler(OnDocumentMouseEnter);
         tab.MouseLeave += new MouseEventHandler(OnDocumentMouseDown);

         // A header that is not a FrameworkElement gets no cursor handling, only the tab-level
         // handlers above.
         if (tab.Header is FrameworkElement header)
         {
            header.Cursor = Cursors.Hand;
            // Mouse.OverrideCursor applies to the whole application, so the leave handler that
            // clears it is needed, or the hand would stay everywhere.
            header.MouseEnter += new MouseEventHandler(OnDocumentMouseUp);
            header.MouseLeave += new MouseEventHandler(OnTabItemMouseDown);
         }
      }

      private void OnTabItemMouseDown(object sender, MouseEventArgs e)
      {
         Mouse.OverrideCursor = null;
      }

      private void OnDocumentMouseUp(object sender, MouseEventArgs e)
      {
         Mouse.OverrideCursor = Cursors.Hand;
      }

      private void OnDocumentMouseDown(object sender, MouseEventArgs e)
      {
         dockControl.ActivateDocumentGroup();
      }

      private void OnDocumentMouseEnter(object sender, MouseEventArgs e)
      {
         dockControl.ActivateDocumentGroup();
      }

      private async void OnStartApp(object sender, StartAppEventArgs e)
      {
         var overviewClientAction = PlatformService.ClientActionFactory.ServerOpenTaskAction(1);
      }

      private void OnSettingsSaveClick(object sender, RoutedEventArgs e)
      {
         Mouse.OverrideCursor = Cursors.Hand;
      }

      private void OnSettingsCancelClick(object sender, RoutedEventArgs e)
      {
         Mouse.OverrideCursor = null;
      }

      #endregion Event Handler

      #region Private methods

      private async Task BuildSolutionThis()
      {
      }

      #endregion Private methods

      #region Login Handling

      private void LoadLanguages()
      {
         // Init Languages
         languages = new List<Language>();
         // The order of these adds is the order shown in the combo, because PopulateLanguageCombo
         // walks the list in sequence.
         languages.Add(LanguageHelper.English);
         languages.Add(LanguageHelper.German);
         languages.Add(LanguageHelper.Spanish);
         languages.Add(LanguageHelper.Dutch);

         // The debug language is enabled in the helper before it is appended, and it only appears
         // when the developer setting is on.
         if (DevSettingsManager.Instance.Settings.EnableDebugLanguage)
         {
            LanguageHelper.EnableDebugLanguage();
            languages.Add(LanguageHelper.Klingon);
         }
      }

      internal void ShowSettings()
      {
         // The visibility from before the change shows whether the panel is only now being opened.
         var visibility = GridSettings.Visibility;

         DesktopSettings.Visibility = Visibility.Collapsed;
         GridSettings.Visibility = Visibility.Visible;
         SettingsGridSplitter.Visibility = Visibility.Visible;

         colSettings.Width = GridLength.Auto;

         // The settings panel starts with the user name and password currently typed in the login
         // window.
         TextBoxUsernameSettings.Text = loginWindow.TextBoxUsername.Text;
         TextBoxPasswordSettings.Password = loginWindow.TextBoxPassword.Password;

         StackPanelLogin.SetValue(ThemeManager.ThemeNameProperty, ThemeNames.MetropolisLight);
         ComboBoxLanguage.ItemsSource = ResourceHelper.GetResource("");
         ComboBoxAuthentication.ItemsSource = ResourceHelper.GetResource("");

         // The window is resized only on the call that opens the panel. For example, a width of
         // 300, a splitter of 5, grid margins of 10 and 10 and splitter margins of 0 give 325.
         // Later calls while it is open keep the current width.
         if (visibility != GridSettings.Visibility)
         {
            Width = GridSettings.Width + SettingsGridSplitter.Width + GridSettings.Margin.Left + GridSettings.Margin.Right + SettingsGridSplitter.Margin.Left + SettingsGridSplitter.Margin.Right ;
         }

         // Forcing a layout pass applies the new sizes before the cursor is reset.
         UpdateLayout();
         CursorHelper.Default(this);
      }

   /// <summary>
   /// Fills the combobox with available languages
   /// </summary>
   private void PopulateLanguageCombo()
      {
         // Clearing first keeps repeated calls from duplicating entries. If LoadLanguages has not
         // run, languages is null and the foreach throws.
         ComboBoxLanguage.Items.Clear();

         foreach (var language in languages)
         {
            ComboBoxLanguage.Items.Add(language.LocalizedName);
         }
      }
      /// <summary>
      /// Sets the AuthenticationMode Selection for ADFS and Windows Authentication
      /// </summary>
      private void PopulateAuthenticationModes()
      {
         ComboBoxAuthentication.Items.Clear();
         // The additions are batched between BeginUpdate and EndUpdate.
         ComboBoxAuthentication.Items.BeginUpdate();

         ComboBoxAuthentication.Items.Add(new AuthModeWrapper(AuthModeWrapper.AuthModeVelrinex, Properties.Resources.AuthModeVelrinex, AuthMode.UserNameAndPassword));
         // With ADFS off there are two entries and Windows authentication sits at index 1; with it
         // on there are three.
         if (Helper.AdfsOn) ComboBoxAuthentication.Items.Add(new AuthModeWrapper(AuthModeWrapper.AuthModeAdUsername, Properties.Resources.AuthModeAdfs, AuthMode.UserNameAndPassword));
         ComboBoxAuthentication.Items.Add(new AuthModeWrapper(AuthModeWrapper.AuthModeAdWindows, Properties.Resources.AuthModeActiveDirectory, AuthMode.WindowsAuthentication));

         ComboBoxAuthentication.Items.EndUpdate();

         // The saved mode can only be selected once all items have been added; without a saved
         // login (first start) the first mode is selected.
         SetAuthenticationType(LoginInfoHandler.Selected?.AuthenticationType);
      }

      public void SetAuthenticationType(string authenticationType)
      {
         var itemFound = false;

         foreach (var item in ComboBoxAuthentication.Items)
         {
            // Keys are compared with string equality, so a null or unknown type matches no wrapper
            // whose Key is set and falls through to index 0.
            if (item is AuthModeWrapper wrapper && wrapper.Key == authenticationType)
            {
               ComboBoxAuthentication.SelectedItem = item;
               itemFound = true;
               // Stopping at the first match means that, with duplicate keys, the earliest entry
               // is selected.
               break;
            }
         }

         // If no item matches, the first item is selected. After PopulateAuthenticationModes this
         // is always the Velrinex user name and password mode, because it is added first.
         if (!itemFound)
            ComboBoxAuthentication.SelectedIndex = 0;
      }

      #endregion Login Handling
   }
}
