/*
 * Holds the state of a mail editing view: the Exchange credentials, the address lists and boxes,
 * the body editor, and values such as new, forwarded and the mail date. Both constructors take the
 * active client and user data from the current server connector and start with empty address lists
 * and MailDate at DateTime.MinValue. Only the bool constructor calls InitializeComponent; the
 * EMail one keeps the given mail instead. InitializeLayout orders the sender and recipient rows by
 * IsNewMail, clears the captions and hooks the key and Loaded handlers, while Dispose releases the
 * body editor and the from, CC and BCC boxes.
 */
using Limilabs.Mail;
using Limilabs.Mail.MIME;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Controls;
using System.Xaml;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : UserControl, IDisposable
    {
        /// <summary>
        /// The Exchange account values are stored exactly as their public properties receive them,
        /// with no checks or conversion.
        /// </summary>
        private string exchangeUsername;
        private string exchangePassword;
        private string exchangeUrl;

        public string ExchangeUsername
        {
            get { return exchangeUsername; }
            set { exchangeUsername = value; }
        }
        public string ExchangePassword
        {
            get { return exchangePassword; }
            set { exchangePassword = value; }
        }
        public string ExchangeUrl
        {
            get { return exchangeUrl; }
            set { exchangeUrl = value; }
        }

        private IActiveClientInfo activeClientInfo;
        private IActiveUserInfo activeUserInfo;
        private bool dragActive;

        private DesktopMenu desktopMenu = null;

        private IMail mailClient = null;

        private EMail email = null;

        /// <summary>
        /// These boxes stay null until they are assigned, so Dispose and LoadSaveNames test each
        /// one before using it.
        /// </summary>
        private VelrinexEMailBox bccBox = null;
        private VelrinexEMailBox ccBox = null;
        private VelrinexEMailBox fromBox = null;
        private VelrinexEMailBox toBox = null;
        private string onCloseDeleteFile = null;
        /// <summary>
        /// Both constructors set these three to empty strings, so they are not null once
        /// construction has finished.
        /// </summary>
        private string attachmentFolder = null;
        private string displayName = null;
        private string bodyText = null;

        private RTFBox bodyBox = null;

        /// <summary>
        /// These are public address lists, one per role, that both constructors create empty;
        /// callers add addresses to them directly.
        /// </summary>
        public List<EMailAdress> EmailAdressesBCC;
        public List<EMailAdress> EmailAdressesCC;
        public List<EMailAdress> EmailAdressesFrom;
        public List<EMailAdress> EmailAdressesTo;

        private string sendFolder;
        private string signatureText;

        private VelrinexEMail.EContentType contentType;
        /// <summary>
        /// This is typed as object, so any kind of identifier can be stored, and the property
        /// returns it unchanged.
        /// </summary>
        private object fromEmailGuid;
        private bool isForwarded;
        private DateTime mailDate;
        private bool isNewMail;
        private bool exchangeEnabled;
        private string lastError;


        private string GetSendFolder()
        {
            return sendFolder;
        }

        private void SetSendFolder(string value)
        {
            sendFolder = value;
        }

        private string GetSignatureText()
        {
            return signatureText;
        }

        private void SetSignatureText(string value)
        {
            signatureText = value;
        }

        public VelrinexEMailBox CC
        {
            get { return ccBox; }
            set
            {
                ccBox = value;
            }
        }
        public VelrinexEMailBox Bcc
        {
            get { return bccBox; }
            set
            {
                bccBox = value;
            }
        }

        private VelrinexDesktop desktop;
        
        public VelrinexDesktop Desktop
        {
            get { return desktop; }
            set
            {
                desktop = value;
            }
        }

        public string OnCloseDeleteFilename
        {
            get { return onCloseDeleteFile; }
            set
            {
                onCloseDeleteFile = value;
            }
        }

        public VelrinexEMail.EContentType ContentType
        {
            set
            {

                contentType = value;
            }
            get { return contentType; }
        }

        /// <summary>
        /// The path of the printed document sent with the mail; the body's {AttachmentPath}
        /// placeholder is filled with it.
        /// </summary>
        public string AttachmentPath { get; set; }

        /// <summary>
        /// The name under which the document at AttachmentPath is shown.
        /// </summary>
        public string AttachmentName { get; set; }

        /// <summary>
        /// The connection the view was started with (Start); the attachments open their documents
        /// through it.
        /// </summary>
        public IServerConnector Connector { get; private set; }

        /// <summary>
        /// This property works only after InitializeComponent has created TextBoxSubject, and only
        /// the bool constructor calls it.
        /// </summary>
        public string Subject
        {
            get { return TextBoxSubject.Text; }
            set { TextBoxSubject.Text = value; }
        }

        /// <summary>
        /// The sender's address: the e-mail address of the client's mail account, the one the SMTP
        /// send (EMail.SendMailSMTP) sends from.
        /// </summary>
        public string From
        {
            get { return activeClientInfo.EMail; }
        }

        public object FromEMailGUID
        {
            get { return fromEmailGuid; }
            set { fromEmailGuid = value; }
        }

        public bool IsForwarded
        {
            get { return isForwarded; }
            set { isForwarded = value; }
        }

        public DateTime MailDate
        {
            get { return mailDate; }
            set { mailDate = value; }
        }

        public bool IsNewMail
        {
            get { return isNewMail; }
            // The setter is private, so only the constructors decide whether the view is laid out
            // as a new mail.
            private set { isNewMail = value; }
        }

        public VelrinexEMail(EMail email)
        {
            // A view built from an existing EMail counts as an opened mail, so InitializeLayout
            // shows its sender row.
            IsNewMail = false;

            attachmentFolder = string.Empty;
            displayName = string.Empty;
            bodyText = string.Empty;

            // The client and user data are read once here; From and Account return this copy for
            // the life of the view.
            activeClientInfo = Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetActiveClientData();
            activeUserInfo = Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetActiveUserData();

            EmailAdressesBCC = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesCC = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesFrom = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesTo = new List<VelrinexEMail.EMailAdress>();

            // DateTime.MinValue stands as the unset date until MailDate is assigned.
            MailDate = DateTime.MinValue;

            // This constructor keeps the given mail but does not call InitializeComponent, so no
            // named controls are created here.
            this.email = email;
        }

        public VelrinexEMail(bool bNew)
        {
            attachmentFolder = string.Empty;
            displayName = string.Empty;
            bodyText = string.Empty;

            activeClientInfo = Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetActiveClientData();
            activeUserInfo = Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetActiveUserData();

            EmailAdressesBCC = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesCC = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesFrom = new List<VelrinexEMail.EMailAdress>();
            EmailAdressesTo = new List<VelrinexEMail.EMailAdress>();

            MailDate = DateTime.MinValue;

            IsNewMail = bNew;

            // The controls are created after all fields are set, so the view's data is ready when
            // they exist.
            InitializeComponent();
        }

        public void Dispose()
        {
            // The body editor is disposed and then set to null, so a second Dispose call skips it.
            if (bodyBox != null)
            {
                bodyBox.Dispose();
            }
            bodyBox = null;

            // These references are dropped so this view no longer holds the desktop, the mail
            // client or the mail.
            Desktop = null;
            mailClient = null;
            email = null;

            // Each box is disposed only if it is present and is then cleared, so a repeated
            // Dispose finds it null.
            if (fromBox != null)
            {
                fromBox.Dispose();
                fromBox = null;
            }

            if (ccBox != null)
            {
                ccBox.Dispose();
                ccBox = null;
            }

            if (bccBox != null)
            {
                bccBox.Dispose();
                bccBox = null;
            }
        }

        private void InitializeLayout()
        {
            // A new mail has no sender to show, so the To grid takes row 1 and the From grid moves
            // to row 0 and is collapsed. An opened mail puts To in row 0 and the visible From grid
            // in row 1 below it.
            if (IsNewMail)
            {
                GridSendTo.SetValue(Grid.RowProperty, 1);
                GridSendFrom.SetValue(Grid.RowProperty, 0);
                GridSendFrom.Visibility = Visibility.Collapsed;
            }
            else
            {
                GridSendFrom.SetValue(Grid.RowProperty, 1);
                GridSendTo.SetValue(Grid.RowProperty, 0);
                GridSendFrom.Visibility = Visibility.Visible;
            }

            LabelSendToCaption.Text = "";
            LabelSubject.Text = "";
            LabelSendFromCaption.Text = "";
            LabelSendCCCaption.Text = "";
            LabelSendBCCCaption.Text = "";

            // Each call adds these three handlers again, so running InitializeLayout twice makes
            // every one of them fire twice per event.
            TextBoxSubject.PreviewKeyDown += new KeyEventHandler(OnKeyDownAsync);
            KeyDown += new KeyEventHandler(OnEditorKeyDown);
            Loaded += new RoutedEventHandler(OnButtonClick);
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            // The key event is passed to the protected UserControl.OnKeyDown, which runs the base
            // handling or any override in this class.
            OnKeyDown(e);
        }

        /// <summary>
        /// The client account the mail is written from (the active client's data, as the form
        /// loads it); the desktop keeps it as its mail state while the mail is shown.
        /// </summary>
        public IActiveClientInfo Account
        {
            get { return activeClientInfo; }
        }

        /// <summary>
        /// Whether the names of the recipients are remembered for their addresses (Start sets it).
        /// </summary>
        public bool SaveNames { get; set; }

        /// <summary>
        /// Puts the texts remembered for the view's named boxes back and remembers what the user
        /// types into them (RememberControl).
        /// </summary>
        private void LoadSaveRememberControl()
        {
            RememberControl.LoadSave(this);
        }

        /// <summary>
        /// LoadSaveRememberControl, and the recipients' names of the address boxes (LoadSaveNames).
        /// The remembered texts are the session's, whichever desktop shows the view.
        /// </summary>
        private void LoadSaveRememberControlAndSaveNames(VelrinexDesktop desktop = null)
        {
            // The view's remembered texts are restored first, and then the recipients' names in
            // the address boxes.
            LoadSaveRememberControl();
            LoadSaveNames();
        }

        /// <summary>
        /// When SaveNames is set, the address boxes that exist so far name their recipients from
        /// the remembered names and remember the names they hold.
        /// </summary>
        private void LoadSaveNames()
        {
            if (!SaveNames)
            {
                return;
            }
            // The null-conditional calls skip boxes not yet created; when all three are null, the
            // method does nothing after the SaveNames check.
            toBox?.LoadSaveRememberControlAndSaveNames();
            ccBox?.LoadSaveRememberControlAndSaveNames();
            bccBox?.LoadSaveRememberControlAndSaveNames();
        }
    }
}
