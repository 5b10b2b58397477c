namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    /// <summary>
    /// A user whose calendar can be shown: the calendar's user list holds these, and the selected
    /// ones give the user ids the appointments are loaded for.
    /// </summary>
    public class UserViewModel
    {
        public long Id { get; set; }

        public string FullName { get; set; }

        public override string ToString()
        {
            return FullName;
        }
    }
}
