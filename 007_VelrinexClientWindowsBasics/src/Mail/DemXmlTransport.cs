using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The text form in which a mail goes to the server's mail transport.
    /// </summary>
    public static class DemXmlTransport
    {
        public static string Create(EMailXmlJson mail)
        {
            return JsonConvert.SerializeObject(mail);
        }
    }
}
