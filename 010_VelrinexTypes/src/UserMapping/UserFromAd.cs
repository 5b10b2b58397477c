namespace Velrinex.Types.UserMapping
{
    /// <summary>
    /// An application user that also carries the directory Sid it came from.
    /// </summary>
    public class UserFromAd : User
    {
        public string Sid { get; set; }
    }
}
