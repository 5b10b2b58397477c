namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The HTTP method of a call to the server's web API.
    /// </summary>
    public enum PerformMethod
    {
        GET,
        POST
    }
}
