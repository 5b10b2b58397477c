/*
 * Loads one person record for a dashboard tile and shows that person's picture in grayscale and
 * their full name. LoadData reads the table's field list through the connector, opens a data table
 * filtered to the tile's record and fills a PageLoadContext. It then passes the context to the UI
 * thread, where UpdatePageView sets FullImage and Text and so raises property-change
 * notifications. ClickTile gets startup data from the connector, builds a VelrinexObject for the
 * same record and opens its detail view on the parent desktop. Both paths read Connector and
 * TileModel, so these must be set first.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public class ContactPersonViewModel : QueryableTileViewModel
    {
        private IServerConnector _connector;
        private System.Windows.Media.ImageSource _FullImage;
        private string _Text;

        /// <summary>
        /// Carries the loaded results from the async load to the UI-thread callback, and owner must
        /// be set before UpdatePageView runs.
        /// </summary>
        private sealed class PageLoadContext
        {
            public ContactPersonViewModel owner;
            public string pageTitle;
            public ServerConnectorDataTable data;

            internal void UpdatePageView()
            {
                // pageTitle holds the Base64 picture text, and when it is null or empty, FullImage
                // becomes null.
                owner.FullImage = ConvertStringToImageSource(pageTitle);
                // Joins the two field values with one space, so "Anna" and "Berg" give "Anna
                // Berg".
                owner.Text = String.Format("{0} {1}", data.Fields["FirstName"].ToString(), data.Fields["LastName"].ToString());
            }
        }


        public IServerConnector Connector
        {
            get { return _connector; }
            set
            {
                _connector = value;
                OnPropertyChanged("Connector");
            }
        }


        public System.Windows.Media.ImageSource FullImage
        {
            get { return _FullImage; }
            set
            {
                _FullImage = value;
                OnPropertyChanged("FullImage");
            }
        }

        public string Text
        {
            get { return _Text; }
            set
            {
                // Text raises a change notification only when the value differs, while FullImage
                // and Connector always raise one.
                if (_Text != value)
                {
                    _Text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public new ContactPersonModel TileModel
        {
            // Returns null when the base model is not a ContactPersonModel.
            get { return base.TileModel as ContactPersonModel; }
            set
            {
                base.TileModel = value;
                OnPropertyChanged("TileModel");
            }
        }

        /// <summary>
        /// Decodes the Base64 text to bytes, loads them as a bitmap from memory and converts that
        /// bitmap to 8-bit grayscale, and text that is not valid Base64 makes
        /// Convert.FromBase64String throw.
        /// </summary>
        public static System.Windows.Media.ImageSource ConvertStringToImageSource(string imageBase64)
        {
            
            System.Windows.Media.ImageSource imgSrc = null;

            if (String.IsNullOrEmpty(imageBase64))
                return imgSrc;

            var Logo = new System.Windows.Media.Imaging.BitmapImage();
            Logo.BeginInit();
            Logo.StreamSource = new System.IO.MemoryStream(Convert.FromBase64String(imageBase64));
            Logo.EndInit();

            System.Windows.Media.Imaging.FormatConvertedBitmap newFormatedBitmapSource = new System.Windows.Media.Imaging.FormatConvertedBitmap();
            newFormatedBitmapSource.BeginInit();
            newFormatedBitmapSource.Source = Logo;
            newFormatedBitmapSource.DestinationFormat = System.Windows.Media.PixelFormats.Gray8;
            newFormatedBitmapSource.EndInit();

            imgSrc = newFormatedBitmapSource;

            return imgSrc;

        }

        public override async Task<object> LoadData(bool force = false)
        {
            PageLoadContext context = new PageLoadContext();
            context.owner = this;
            // The shared login token is checked only once, before any query starts.
            System.Threading.CancellationToken cancellationToken = Velrinex.Client.Windows.Basics.LoginManager.TokenSource.Token;
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                IServerConnector connector = Connector;
                // The record's ObjectGuid is used as the DocNr value in the filter below.
                string personId = TileModel.ObjectGuid;
                string tableName = TileModel.SelectedDatabaseObject.Name;

                cFieldNames fNames = new cFieldNames();
                fNames.Add("DocNr");
                fNames.Add("FirstName");
                fNames.Add("LastName");

                cFields tableFields = await connector.GetObjectFields(tableName);
                // Pic is requested only when the table has that field, so the read below never
                // asks for a column the table lacks.
                if (tableFields.ContainsKey("Pic"))
                    fNames.Add("Pic");

                cFilter fl = new cFilter();
                fl.Comparisons.Add(new cFilterComparison("DocNr", eFieldComparison.Equal, personId));
                context.data = new ServerConnectorDataTable(connector, tableName, fNames);
                await context.data.Open(fl);

                context.pageTitle = null;
                // Fetches the field list a second time to decide whether to read Pic from the
                // opened row.
                tableFields = await connector.GetObjectFields(tableName);
                if (tableFields.ContainsKey("Pic"))
                    context.pageTitle = context.data.Fields["Pic"].ToString();

                // The bound properties are set on the UI thread, after all data has arrived.
                UIThread.Invoke(context.UpdatePageView, false);
                return context.data;
            }
            catch (Exception ex)
            {
                // Any failure in the load, including a null TileModel, ends up here and is logged
                // with the type name.
                string message = Environment.NewLine + GetType().Name + " - " + ex.Message;
                this.LogException(ex, message, true, LogLevel.Error, "Error in lock_loadDataThread");
                // Callers get either the opened data table or a boxed false.
                return false;
            }
        }


        public override async void ClickTile()
        {


            string DocNr = String.Empty;
            string Startup = String.Empty;
            string KreisSegment = String.Empty;
            string LogoName = String.Empty;
            ContactPersonViewModel viewModel = this;

            // Fills the four strings by reference, and only DocNr is used after this call.
            viewModel.Connector.LoadStartupData(viewModel.TileModel.SelectedDatabaseObject.Name, ref DocNr, ref Startup, ref KreisSegment, ref LogoName);

            // The table name is passed for both name arguments, along with the fetched DocNr and
            // the tile's ObjectGuid.
            VelrinexObject obj = new VelrinexObject(viewModel.TileModel.SelectedDatabaseObject.Name, viewModel.TileModel.SelectedDatabaseObject.Name, DocNr, true, viewModel.TileModel.ObjectGuid);
            // The record opens only when the DataContext is a VelrinexDesktop; otherwise the click
            // does nothing.
            VelrinexDesktop parentWindow = viewModel.Parent as VelrinexDesktop;
            if (parentWindow != null)
            {
                await parentWindow.ShowDetail(obj);
            }
        }

        public override bool CanClickTile()
        {
            // The tile is always clickable.
            return true;
        }
    }
}
