using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The mail settings of the client, read from the global settings of the server the client is
    /// connected to, and the separator of address lists.
    /// </summary>
    public static class MainClass
    {
        public const string Separator = ";";

        /// <summary>
        /// The settings read last; null before the first read or without a connection.
        /// </summary>
        public static MailSettings Settings { get; private set; }

        public static async Task<MailSettings> GetSettings()
        {
            var connector = ServerConnector.CurrentConnector;
            if (connector == null)
                return Settings = null;

            Settings = new MailSettings
            {
                EMailCreateDocumentWithThreadOnly = VelrinexConvert.ToBoolean(await connector.GetGlobalSetting(nameof(MailSettings.EMailCreateDocumentWithThreadOnly))),
                EMailSentLinkname = await connector.GetGlobalSetting(nameof(MailSettings.EMailSentLinkname)),
                EMailTableName = await connector.GetGlobalSetting(nameof(MailSettings.EMailTableName))
            };
            return Settings;
        }
    }
}
