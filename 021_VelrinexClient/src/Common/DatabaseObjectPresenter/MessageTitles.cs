namespace Velrinex.Client.Common.DatabaseObjectPresenter
{
    /// <summary>
    /// Titles of the messages the presenter shows after a document action.
    /// </summary>
    public static class MessageTitles
    {
        public const string CheckOutTitle = "Check out";
        public const string CheckInTitle = "Check in";
    }
}
