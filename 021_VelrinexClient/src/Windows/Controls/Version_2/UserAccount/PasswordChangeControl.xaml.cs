using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount
{
	/// <summary>
	/// Asks for the new password twice, and for the old one when it has to be verified, and hands
	/// them to the server, which changes the password of the signed-in user.
	/// </summary>
	public partial class PasswordChangeControl : UserControl
	{
		private IServerConnector connector;
		private bool passwordExpired;

		/// <summary>
		/// Raised when a password box changes, so that the host can show its save buttons.
		/// </summary>
		public event EventHandler ShowSaveButton;

		public PasswordChangeControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Shows an empty form for the user the filter selects. The old password is asked for only
		/// when verifyOldPassword is set; after an expiry the form stands alone, so changes raise
		/// no ShowSaveButton.
		/// </summary>
		public Task ShowAsync(IServerConnector connector, cFilter userFilter, bool verifyOldPassword, bool passwordExpired)
		{
			this.connector = connector;
			this.passwordExpired = passwordExpired;
			this.lblOldPassword.Visibility = this.tbOldPassword.Visibility = verifyOldPassword ? Visibility.Visible : Visibility.Collapsed;
			this.tbOldPassword.Clear();
			this.tbNewPassword.Clear();
			this.tbRepeatPassword.Clear();
			return Task.CompletedTask;
		}

		/// <summary>
		/// False, with a message, when the new password is empty or its repetition differs; the
		/// server's refusal is thrown to the caller.
		/// </summary>
		public async Task<bool> SaveChangesAsync()
		{
			if (string.IsNullOrEmpty(this.tbNewPassword.Password) || this.tbNewPassword.Password != this.tbRepeatPassword.Password)
			{
				MessageBox.Show("The new password is empty or its repetition differs.", string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			await this.connector.UpdateUserAccountSettings(this.tbOldPassword.Password, this.tbNewPassword.Password);
			return true;
		}

		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			if (!this.passwordExpired)
				this.ShowSaveButton?.Invoke(this, EventArgs.Empty);
		}
	}
}
