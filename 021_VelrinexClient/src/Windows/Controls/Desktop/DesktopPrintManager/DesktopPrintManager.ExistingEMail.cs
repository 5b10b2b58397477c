/*
 * Reuses an email view already on the desktop grid when one equals the requested mail, making it
 * the main content, and otherwise shows and returns the requested mail itself.
 */
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task<VelrinexEMail> GetExistingEMail(VelrinexEMail eMail, string caption)
        {
            // The query is lazy and yields nothing when eMail is null; grid children that are
            // VelrinexEMail are matched through Equals.
            var l_Elements = _parent.GridDesktop.Children.Cast<UIElement>().Where(s => eMail != null && s is VelrinexEMail).Select(s => new {element = s, mail = s as VelrinexEMail}).Where(s => Equals(s.mail, eMail)).Select(s => s.element);
            // The loop returns on its first pass, so only the first matching child is used.
            foreach (var l_Element in l_Elements)
            {
                // The open view is shown again as the desktop's content.
                await _parent.SetMainContent(l_Element);
                return l_Element as VelrinexEMail;
            }

            // Reached when no child matched, including a null eMail, which is passed on and
            // returned as is.
            await _parent.SetMainContent(eMail);
            return eMail;
        }
    }
}
