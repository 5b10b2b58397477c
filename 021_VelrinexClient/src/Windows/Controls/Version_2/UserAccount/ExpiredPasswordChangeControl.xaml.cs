/*
 * Lets a user with an expired password set a new one, then hands control back through the two
 * constructor callbacks: ShowAsync loads the embedded form for one user name, Save logs in with
 * the new password once saving succeeds, and Back returns to login.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount
{
	/// <summary>
	/// Interaction logic for ExpiredPasswordChangeControl.xaml
	/// </summary>
	public partial class ExpiredPasswordChangeControl
	{
		private readonly Action<ExpiredPasswordChangeControl> _backToLoginAction;
		private readonly Action<ExpiredPasswordChangeControl, string> _loginWithNewPassword;

		public ExpiredPasswordChangeControl(Action<ExpiredPasswordChangeControl> backToLoginAction,
			Action<ExpiredPasswordChangeControl, string> loginWithNewPassword)
		{
			this.InitializeComponent();
			_backToLoginAction = backToLoginAction;
			_loginWithNewPassword = loginWithNewPassword;
		}

		public Task ShowAsync(IServerConnector connector, string userName)
		{
			// Narrows the form to the account whose user-name field equals the given name.
			var filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison(cConstants.FIELD_Tuser_User_Name, eFieldComparison.Equal, userName));

			return this.pwChangeControl.ShowAsync(
				connector,
				filter,
				true,
				true);
		}

		private async void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A false result leaves this control open and attempts no login; the new password
				// is read only after saving succeeds.
				if (await this.pwChangeControl.SaveChangesAsync())
				{
					//worked fine
					//Login with New Password
					this._loginWithNewPassword.Invoke(this, this.pwChangeControl.tbNewPassword.Password);
				}
			}
			catch (Exception ex)
			{
				// The handler is async void, so exceptions must be caught here to be shown to the
				// user.
				ClientMethods.ShowException(this, ex);
			}
		}

		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			this._backToLoginAction.Invoke(this);
		}
	}
}
