namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// A connection that answers without a server (LoginManager.IsExceptionSuppressed asks for it).
    /// The client itself makes none, so under it no exception is suppressed.
    /// </summary>
    public class MockServerConnection
    {
    }
}
