namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A yes/no answer of the server's web API.
    /// </summary>
    public class BooleanResult
    {
        public bool Result { get; set; }
    }
}
