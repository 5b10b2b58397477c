using DevExpress.Xpf.Core;
using Velrinex.Client.Common.App;

namespace Velrinex.Client.Windows.Basics.Mail
{
    internal static class Tools
    {
        /// <summary>
        /// Tells the user that no mail program is installed to take the mail.
        /// </summary>
        public static void NoMailInstalled()
        {
            VelrinexDialog.Show(App.Instance.GetServerLocalizedText("Es ist kein E-Mail-Programm installiert."), DialogButtons.Ok);
        }
    }
}
