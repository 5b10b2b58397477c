namespace Velrinex.Types.UserMapping
{
    /// <summary>
    /// An application user taken from a directory; the Sid it came from stands in User.
    /// </summary>
    public class UserFromAd : User
    {
    }
}
