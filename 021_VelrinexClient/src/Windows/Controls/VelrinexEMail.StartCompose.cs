/*
 * Prepares the mail compose view for one object. It raises the shared RememberControl.IsLoading
 * flag, builds the XAML controls and restores remembered settings, then stores the mail and
 * connector and reads the active client and user data. It creates one recipient box each for To,
 * CC and BCC, pre-fills To from the mail's address string and sets up the rich-text body. The
 * finally block clears the loading flag whether or not setup throws.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Types;
using RememberControl = Velrinex.Client.Windows.Controls.RememberControl;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : UserControl
    {
        public void Start(VelrinexDesktop desktop, string objectName, List<string> guids, Common.DataLayer.ServerClasses.IServerConnector connector, EMail eMail)
        {
            using (Trace.StartMethodTrace("metObjectName : " + objectName + "; metConnector.Name : " + connector?.BaseUrl))
            {
                SaveNames = true;
                // IsLoading is static on RememberControl and stays true until the finally block,
                // so every restore step below runs while it is set.
                RememberControl.IsLoading = true;
                try
                {
                    #region prepare all Controls
                    // InitializeComponent runs before anything else because the grids, labels and
                    // text box used below are declared in the XAML it loads.
                    InitializeComponent();
                    LoadSaveRememberControl();
                    LoadSaveRememberControlAndSaveNames(desktop);
                    #endregion

                    email = eMail;
                    Connector = connector;

                    bodyText = objectName;
                    activeClientInfo = connector.GetActiveClientData();
                    activeUserInfo = connector.GetActiveUserData();

                    TextBoxSubject.Text = string.Empty;
                    LoadSaveNames();
                    toBox = new VelrinexEMailBox(connector);
                    GridSendTo.Children.Add(toBox);
                    Grid.SetColumn(toBox, 1);
                    LabelSendTo.Visibility = Visibility.Collapsed;
                    toBox.Margin = new Thickness(2);
                    // A blank or whitespace-only address string skips pre-filling, so To stays
                    // empty.
                    if (email.MailAdress.Trim() != string.Empty)
                    {
                        // Splitting "x; y" gives two parts, trimmed to "x" and "y", and each is
                        // passed to SetEMails on its own with objectName as its display name; an
                        // empty part, as from "x;", becomes an entry with an empty address.
                        foreach (var mailSendTO in email.MailAdress.Split(';'))
                        {
                            var mailto = mailSendTO.Trim();

                            var lMailList = new List<VelrinexMailReceipent>()
                                            {
                                                new VelrinexMailReceipent()
                                                {
                                                    Name = objectName,
                                                    EMail = mailto
                                                }
                                            };
                            // Only the first GUID is used, and it is attached to every address
                            // from the split.
                            if (guids != null && guids.Count > 0)
                            {
                                lMailList[0].GUID = guids[0];
                            }
                            toBox.SetEMails(lMailList);
                        }
                    }

                    // The sender shown is the Username from the active client data, not from the
                    // user data read above.
                    LabelSendFrom.Text = activeClientInfo.Username;
                    LabelSendCC.Text = "";

                    ccBox = new VelrinexEMailBox(connector);
                    GridCC.Children.Add(ccBox);
                    Grid.SetColumn(ccBox, 1);
                    ccBox.Margin = new Thickness(2);

                    LabelSendBCC.Text = "";

                    bccBox = new VelrinexEMailBox(connector);
                    GridBCC.Children.Add(bccBox);
                    Grid.SetColumn(bccBox, 1);
                    bccBox.Margin = new Thickness(2);

                    toBox.LoadSaveRememberControlAndSaveNames();

                    InitializeRtfBox(connector);
                    bodyBox.LoadSaveRememberControlAndSaveNames();
                    bodyBox.ShowHeader = false;

                    LoadSaveRememberControlAndSaveNames();
                }
                finally
                {
                    RememberControl.IsLoading = false;
                }
            }
        }
    }
}
