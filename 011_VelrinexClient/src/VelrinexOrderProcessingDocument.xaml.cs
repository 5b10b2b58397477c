/*
 * Shows one document as a clickable tile. The constructor reads the document's flags, looks up its
 * object name and caption through the server connector, and fills number, date and position from
 * the matching rows of that object's table. A press starts a one-second, one-shot timer. Either
 * the release or the timer opens the document's detail on the desktop through StartLoad and
 * LoadData, and the shared _heldOpen flag keeps the other one from opening it again. Hovering
 * swaps the icon and takes focus.
 */
using System;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Velrinex.Database;
using Velrinex.Types;
using System.Threading.Tasks;

using System.Timers;
using System.Windows;

namespace Velrinex.Client
{
    public partial class VelrinexOrderProcessingDocument : UserControl, IDisposable
    {
        private readonly IServerConnector _connector;
        private readonly VelrinexDesktop _desktop;
        /// <summary>
        /// Fires on a thread-pool thread, not the UI thread, so its handler must go through
        /// StartLoad to reach the UI.
        /// </summary>
        private System.Timers.Timer _imageTimer;
        /// <summary>
        /// Volatile because the timer thread writes it and the UI thread reads it in OnMouseUp.
        /// </summary>
        private volatile bool _heldOpen;

        public string DocumentGUID { get; set; }
        public string ObjectDocumentGUID { get; set; }
        public string ObjectDocument { get; set; }
        public bool IsOrder { get; set; }
        public bool CriticalChange { get; set; }
        public bool NoChangeAllowed { get; set; }

        public VelrinexOrderProcessingDocument(VelrinexDesktop desktop, IServerConnector connector, Document document)
        {
            // With AutoReset off, the timer fires only once, one second after OnMouseDown starts
            // it.
            _imageTimer = new Timer(1000);
            _imageTimer.AutoReset = false;
            _imageTimer.Interval = 1000;
            _imageTimer.Elapsed += OnImageTimerElapsed;

            InitializeComponent();

            _desktop = desktop;
            _connector = connector;

            DocumentGUID = document.DocumentGUID;
            ObjectDocumentGUID = document.ObjectGUID;
            // The document names its type by the object's GUID; the object's name is looked up
            // from it.
            string objectDocument = null, captionSingular = null, captionPlural = null, groupName = null, groupCaption = null;
            _connector.GetDatabaseObjectProperties(ObjectDocumentGUID, ref objectDocument, ref captionSingular, ref captionPlural, ref groupName, ref groupCaption);
            this.ObjectDocument = objectDocument;

            IsOrder = document.IsOrder;
            if (IsOrder)
                ImageDocument.Source = new BitmapImage(new Uri("/Resources/Images/key_document_icon.svg", UriKind.Relative));

            CriticalChange = document.CriticalChange;
            if (CriticalChange)
            {
                warningIcon.Visibility = Visibility.Visible;

                this.warningIconPath.Fill = (Brush)new BrushConverter().ConvertFromString("Orange");
            }

            // This is checked after CriticalChange, so a document with both flags ends up with the
            // red fill instead of the orange one.
            NoChangeAllowed = document.NoChangeAllowed;
            if (NoChangeAllowed)
            {
                warningIcon.Visibility = Visibility.Visible;

                this.warningIconPath.Fill = Brushes.Red;
            }

            txtDocumentType.Text = _connector.GetDatabaseObjectCaptionSingular(ObjectDocument);
            txtDocumentNumber.Text = document.DocumentNumber;
            // Cleared here so the date stays empty unless the table below supplies one.
            txtDocumentDate.Text = null;

            // A zero position leaves the position label and value as they are.
            if (document.Position != 0)
            {
                lblPosition.Visibility = Visibility.Visible;
                txtPosition.Visibility = Visibility.Visible;
                txtPosition.Text = document.Position.ToString();
            }

            var documentTypeTable = new ServerConnectorDataTable(_connector, ObjectDocument);
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("objectdocument", eFieldComparison.Equal, document.DocumentGUID));
            // Wait() blocks the constructor until the query finishes, because the fields below are
            // read right after it.
            documentTypeTable.Open(filter, null).Wait();

            if (documentTypeTable.RowCount > 0)
            {
                // The table's number is used only when the document itself carries none.
                if (document.DocumentNumber == null && documentTypeTable.Fields.ContainsKey("100clientid"))
                    txtDocumentNumber.Text = documentTypeTable.Fields["100clientid"].ValueString;

                // The "date" field wins over "documentdate"; when neither exists, the date stays
                // empty.
                if (documentTypeTable.Fields.ContainsKey("date"))
                    txtDocumentDate.Text = documentTypeTable.Fields["date"].ValueDateTime.ToShortDateString();
                else if (documentTypeTable.Fields.ContainsKey("documentdate"))
                    txtDocumentDate.Text = documentTypeTable.Fields["documentdate"].ValueDateTime.ToShortDateString();
            }

            MouseEnter += OnMouseEnter;
            MouseLeave += OnMouseLeave;
            MouseDown += OnMouseDown;
            MouseUp += OnMouseUp;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled)
                return;

            // Reset so that a hold from an earlier press cannot suppress this click's open.
            _heldOpen = false;
            _imageTimer.Start();
            e.Handled = true;
        }

        private async void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled)
                return;

            _imageTimer.Stop();
            e.Handled = true;
            // Read and cleared together. If the timer already opened the detail, this release does
            // nothing; otherwise a short click opens it here.
            bool held = _heldOpen;
            _heldOpen = false;
            if (!held)
                await StartLoad();
        }

        private async void OnImageTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Setting _heldOpen before loading tells the coming mouse-up that the detail has
            // already been opened.
            _imageTimer.Stop();
            _heldOpen = true;
            await StartLoad();
        }

        private async Task StartLoad()
        {
            // Invoke runs LoadData on the UI thread and returns its Task. Awaiting that Task means
            // StartLoad finishes only after ShowDetail does.
            await Application.Current.Dispatcher.Invoke<Task>(LoadData);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the icon the constructor chose, undoing the open-document icon set on mouse
            // enter.
            if (IsOrder)
                ImageDocument.Source = new BitmapImage(new Uri("/Resources/Images/key_document_icon.svg", UriKind.Relative));
            else
                ImageDocument.Source = new BitmapImage(new Uri("/Resources/Images/document_icon.svg", UriKind.Relative));
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            ImageDocument.Source = new BitmapImage(new Uri("/Resources/Images/doc_open_icon_.svg", UriKind.Relative));
            Focus();
        }

        public void Dispose()
        {
            // Stops the timer and detaches the handler before disposing it.
            _imageTimer.Stop();
            _imageTimer.Elapsed -= OnImageTimerElapsed;
            _imageTimer.Dispose();
            _imageTimer = null;
        }

        private async Task LoadData()
        {
            // Builds the desktop object from the document's object name, caption and GUID, so the
            // desktop can show this document's detail.
            var desktopObject = new VelrinexObject(ObjectDocument, ObjectDocument, _connector.GetDatabaseObjectCaptionSingular(ObjectDocument), true, DocumentGUID);
            await _desktop.ShowDetail(desktopObject);
        }
    }
}
