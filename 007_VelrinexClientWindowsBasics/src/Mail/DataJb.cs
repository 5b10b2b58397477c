namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The data of a mail job; EMail.SetMailAdress makes one and fills nothing in.
    /// </summary>
    public class DataJb
    {
    }
}
