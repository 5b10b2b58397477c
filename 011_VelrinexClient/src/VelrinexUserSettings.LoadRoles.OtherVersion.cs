/*
 * Loads the active user's matching user records and each user's roles from the server, then fills
 * the user list and the user-source combo box and shows the role controls. RefreshAsync wraps the
 * load so any failure is handled and logged rather than thrown; userGroups and allUsers are shared
 * fields that the load appends to.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client
{
	public partial class VelrinexUserSettings : UserControl, IPluginObject, IDesktopUserControl
	{
		private async Task LoadRolesAsync()
		{
			IActiveUserInfo activeUser = Connector.GetActiveUserData();

			var filter = new cFilter();
			// The active user's id is matched with Contains here, while the per-user roles query
			// below uses Equal for an exact id.
			filter.Comparisons.Add( new cFilterComparison( DataFieldNames.UserId, eFieldComparison.Contains, activeUser.UserId ) );
			filter.Comparisons.Add( new cFilterComparison( DataFieldsUserInfo.Active, eFieldComparison.Set, true ) );

			var fieldNames = new cFieldNames
			{
				DataFieldNames.UserId,
				DataFieldNames.FirstName,
				DataFieldNames.LastName,
				DataFieldNames.Email,
				DataFieldsUserInfo.Group,
				DataFieldsUserInfo.DisplayName
			};

			var userTable = new ServerConnectorDataTable( Connector, DataOrigin.tblUserInfo.ToString(), fieldNames );
			await userTable.Open( filter, null );

			foreach( var user in userTable.Rows.Select( row => new SelectedUserItem( row ) ) )
			{
				// Rows without a user id are reported and skipped, so they never reach allUsers,
				// the list box or a roles query.
				if( string.IsNullOrEmpty( user.UserId ) )
				{
					VelrinexMessageBox.Show( string.Format( Strings.UserWithoutUserId, user.DisplayName ), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false );
					continue;
				}

				// Keeps userGroups free of duplicates, so each group is added once.
				if( !userGroups.Contains( user.Group ) )
				{
					userGroups.Add( user.Group );
				}

				// A new exact-id filter per user, so each user costs one awaited roles query.
				filter = new cFilter();
				filter.Comparisons.Add( new cFilterComparison( DataFieldNames.UserId, eFieldComparison.Equal, user.UserId ) );

				fieldNames = new cFieldNames
				{
					DataFieldNames.Roles
				};

				var rolesTable = new ServerConnectorDataTable( Connector, DataOrigin.tblRoleInfo.ToString(), fieldNames );
				await rolesTable.Open( filter, null );

				// Without a role row, Roles keeps the value SelectedUserItem gave it.
				if( rolesTable.Count > 0 )
				{
					user.Roles = rolesTable.Fields[DataFieldNames.Roles].Value;
				}

				allUsers.Add( user );
				ListBoxUsers.Items.Add( user );
			}

			// Bound after the loop, so the combo box sees the finished list.
			ComboBoxUserSource.ItemsSource = allUsers;
			ListBoxRoles.Visibility = Visibility.Visible;
			StackPanelButtons.Visibility = Visibility.Visible;
		}

		private async Task RefreshAsync()
		{
			try
			{
				await LoadRolesAsync();
			}
			catch( Exception ex )
			{
				ExceptionHandler.Handle( ex, LogManager.GetCurrentClassLogger(), true, this, LogLevel.Error, LogMessages.LoadingUserSettingsFailed );
			}
		}
	}
}
