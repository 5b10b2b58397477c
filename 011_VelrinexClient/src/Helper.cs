namespace Velrinex.Client
{
    /// <summary>
    /// Switches of the client's start.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Whether sign-in through ADFS (an AD user name and password) is offered in the login's
        /// authentication box; off unless switched on.
        /// </summary>
        internal static bool AdfsOn { get; set; }
    }
}
