/*
 * A WPF dialog that asks whether to store a login and under what name; the caller builds it with a
 * mode and name, shows it, then reads InputText, IsChecked and DontSaveCredentials. OK copies the
 * trimmed name and checkbox state only while the choice is still Save, then returns true. The
 * close button and the menu items return false, and a menu item first records its choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls;


namespace Velrinex.Client.Version_2.Login.CredentialManager
{
	/// <summary>
	/// Interaktionslogik für SaveLoginDialog.xaml
	/// </summary>
	public partial class SaveLoginDialog : Window
	{
		private string inputText;

		private bool isChecked = false;

		/// <summary>
		/// Stays Save unless a menu item replaces it, so a false result with Save means the dialog
		/// was closed without choosing from the menu.
		/// </summary>
		private DontSaveCredentials dontSaveCredentials = DontSaveCredentials.Save;

		private SaveLoginDialogMode mode;

		private ContextMenu menu = null;

		public string InputText
		{
			get { return inputText; }
			set
			{
				inputText = value;
			}
		}

		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
			}
		}

		public DontSaveCredentials DontSaveCredentials
		{
			get { return this.dontSaveCredentials; }
			set
			{
				this.dontSaveCredentials = value;
			}
		}

		private SaveLoginDialogMode Mode
		{
			get { return this.mode; }
			set
			{
				this.mode = value;
			}
		}

		public SaveLoginDialog()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Asks to save a login under a name (Save, the name box shows the given name) or to
		/// overwrite the saved one (Overwrite, no name box); the menu button offers the choices
		/// not to save, each closing the dialog with false.
		/// </summary>
		public SaveLoginDialog(SaveLoginDialogMode mode, string loginName) : this()
		{
			this.Mode = mode;
			// Holds the passed name until OK overwrites it, so a false result leaves it unchanged.
			this.InputText = loginName;
			this.textBoxInput.Text = loginName ?? string.Empty;

			// Any mode other than Save hides both the name box and the default checkbox.
			Visibility nameVisibility = mode == SaveLoginDialogMode.Save ? Visibility.Visible : Visibility.Collapsed;
			this.textBoxInput.Visibility = nameVisibility;
			this.setDefault.Visibility = nameVisibility;

			this.menu = new ContextMenu { PlacementTarget = this.btnShowContextMenu };
			foreach (DontSaveCredentials choice in new[] { DontSaveCredentials.DontSave, DontSaveCredentials.DontSaveForUser, DontSaveCredentials.TurnOffPasswordManager })
			{
				// The handler reads the choice back from Tag; the header only shows the enum name.
				MenuItem item = new MenuItem { Header = choice.ToString(), Tag = choice };
				item.Click += this.On_ContextMenuItemClick;
				this.menu.Items.Add(item);
			}
		}

		private void buttonOk_OnClick(object sender, RoutedEventArgs e)
		{
			if (this.DontSaveCredentials == DontSaveCredentials.Save)
			{
				this.InputText = this.textBoxInput.Text.Trim();
				// An indeterminate checkbox (null) counts as not checked.
				this.IsChecked = this.setDefault.IsChecked ?? false;
			}

			this.DialogResult = true;
		}

		private void On_CloseButtonOnClick(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void On_ContextMenuButtonClick(object sender, RoutedEventArgs rea)
		{
			this.menu.IsOpen = !this.menu.IsOpen;
		}

		private void On_ContextMenuItemClick(object sender, RoutedEventArgs rea)
		{
			// A menu item without an enum Tag still closes with false but leaves the choice as it
			// was.
			if ((sender as MenuItem).Tag is DontSaveCredentials dsc)
			{
				this.DontSaveCredentials = dsc;
			}

			this.DialogResult = false;
			this.Close();
		}
	}
}
