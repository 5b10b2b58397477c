/*
 * Builds the list of users whose calendars the signed-in user can open, with the signed-in user
 * always first. GetActiveUser reads that user's id and names from the connector's cache and login
 * data. GetUserAccessToUsers calls it to filter a server view by that id, then maps each returned
 * row into a model. Models count as equal when their Id strings match ordinally, so they work as
 * list and dictionary keys.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models
{
    public class UserModel
    {
        public string Id { get; private set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }

        public static async Task<List<UserModel>> GetUserAccessToUsers(IServerConnector connector)
        {
            // A missing connector yields null rather than an empty list, so callers must check for
            // null.
            if (connector == null)
                return null;

            var d = new ServerConnectorDataTable(connector, QvUserAccessToUsers.ViewName, new cFieldNames
            {
                QvUsers.Fields.UserId, QvUserAccessToUsers.Fields.UserId,
                QvUserAccessToUsers.Fields.UserToUserId, QvUserAccessToUsers.Fields.CalendarName,
                QvUserAccessToUsers.Fields.CalendarFirstName, QvUserAccessToUsers.Fields.CalendarLastName,
            });

            var filter = new cFilter();
            // Keeps only access rows owned by the signed-in user.
            filter.Comparisons.Add(new cFilterComparison(QvUserAccessToUsers.Fields.UserId, Velrinex.Types.eFieldComparison.Equal, GetActiveUser(connector).Id));
            // Further keeps only rows whose IsRedundant flag equals true.
            filter.Comparisons.Add(new cFilterComparison(QvUserAccessToUsers.Fields.IsRedundant, Velrinex.Types.eFieldComparison.Equal, true));

            await d.Open(filter, (IServerConnectorDataTable)null);
            // This second call builds a new instance, but it still equals the one used in the
            // filter because equality uses Id only. The list is not de-duplicated against the rows
            // added after it.
            var result = new List<UserModel>() { GetActiveUser(connector) };
            result.AddRange(d.Rows.Cast<IDataRow>().Select(
                    row => new UserModel()
                    {
                        Id = Convert.ToString(row[QvUserAccessToUsers.Fields.UserToUserId]),
                        FirstName = Convert.ToString(row[QvUserAccessToUsers.Fields.CalendarFirstName]),
                        LastName = Convert.ToString(row[QvUserAccessToUsers.Fields.CalendarLastName]),
                        Name = Convert.ToString(row[QvUserAccessToUsers.Fields.CalendarName]),
                    }));
            return result;
        }
        public override bool Equals(object obj)
        {
            UserModel other = obj as UserModel;
            if (other == null)
                return false;

            // The comparison is case-sensitive, and two null Ids count as equal.
            return string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // Equal Ids give equal hashes, which keeps this in line with Equals. Id is
            // dereferenced here, so it must be set before hashing.
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            // Given FirstName "Ann" and LastName null, the joined "Ann " trims to "Ann". With
            // neither name present, Name is returned.
            if (FirstName?.Length > 0 || LastName?.Length > 0)
                return (FirstName + " " + LastName).Trim();
            else
                return Name;
        }

        public static UserModel GetActiveUser(IServerConnector connector)
        {
            // The connector's cache holds the signed-in user's id and data.
            var activeUser = ServerDataCacheManager.GetCache(connector);
            var user = new UserModel();
            user.Id = activeUser.ActiveUserId;
            user.FirstName = activeUser.ActiveUserInfo?.FirstName;
            user.LastName = activeUser.ActiveUserInfo?.LastName;
            // Name holds the login username, which ToString shows only when no first or last name
            // exists.
            user.Name = connector.LoginData?.Username;
            return user;
        }
    }
}
