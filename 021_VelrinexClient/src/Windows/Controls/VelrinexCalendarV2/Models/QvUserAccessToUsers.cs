using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models
{
    /// <summary>
    /// The view of the users whose calendars a user may see, and its fields.
    /// </summary>
    public static class QvUserAccessToUsers
    {
        public const string ViewName = cDatabaseObjectNames.UserAccessToUsers;

        public static class Fields
        {
            public const string UserId = nameof(UserId);
            public const string UserToUserId = nameof(UserToUserId);
            public const string CalendarName = nameof(CalendarName);
            public const string CalendarFirstName = nameof(CalendarFirstName);
            public const string CalendarLastName = nameof(CalendarLastName);
            public const string IsRedundant = nameof(IsRedundant);
        }
    }

    /// <summary>
    /// The fields of the user view that the calendar reads.
    /// </summary>
    public static class QvUsers
    {
        public static class Fields
        {
            public const string UserId = nameof(UserId);
        }
    }
}
