/*
 * Shows a PDF in a desktop user control, loading it either from an in-memory stream or from a file
 * name given to the constructor. Both constructors route through a private InitializeComponent
 * overload that builds the XAML content, stores the desktop and the source, and hooks Loaded. The
 * PDF is only handed to the inner viewer when Loaded fires, with a non-null stream taking priority
 * over the file name. The remaining plugin members keep references or return fixed results.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.ControlsV2;
using DevExpress.Xpf.DocumentViewer;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// pdf viewer
    /// </summary>
    public partial class VelrinexPDFViewer : System.Windows.Controls.UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControlV2, IDisposable
    {
        /// <summary>
        /// Used as the document source only when _stream is null at load time.
        /// </summary>
        private string _location;
        /// <summary>
        /// When non-null, this wins over _location in the Loaded handler.
        /// </summary>
        private System.IO.MemoryStream _stream;
        private VelrinexDesktop _desktop;
        private IServerConnector _connector;
        private bool _default;
        private IEvents _events;

        /// <summary>
        /// get or set the deskstop
        /// </summary>
        public VelrinexDesktop Desktop
        {
            get
            {
                return this._desktop;
            }
            set
            {
                this._desktop = value;
            }
        }

        /// <summary>
        /// set focus
        /// </summary>
        public void Focus()
        {
            // Focus goes to the inner viewer rather than to the user control itself.
            this.PDFViewer.Focus();
        }

        /// <summary>
        /// can dispose
        /// </summary>
        public bool IsCloseable
        {
            get
            {
                // Fixed value, so the control always reports that it may be closed.
                return true;
            }
        }

        /// <summary>
        /// dispose
        /// </summary>
        public void Dispose()
        {
            // Only these three references are cleared; the stream and location fields keep their
            // values.
            this.Connector = null;
            this.Events = null;
            this.Desktop = null;
        }

        /// <summary>
        /// connector
        /// </summary>
        public IServerConnector Connector
        {
            get
            {
                return this._connector;
            }
            set
            {
                this._connector = value;
            }
        }

        /// <summary>
        /// is this a default table
        /// </summary>
        public bool Default
        {
            get
            {
                return this._default;
            }
            set
            {
                // Assignment happens only on change, but since nothing else follows, the result is
                // the same either way.
                if (this._default != value)
                {
                    this._default = value;
                }
            }
        }

        /// <summary>
        /// do an event
        /// </summary>
        /// <param name="event">the event</param>
        /// <returns>the task</returns>
        public Task DoEvent(IEvent @event)
        {
            // The event is ignored and an already completed task with result true is returned, so
            // awaiting callers continue at once.
            TaskCompletionSource<bool> TC = new TaskCompletionSource<bool>();
            TC.SetResult(true);
            return TC.Task;
        }

        /// <summary>
        /// Events
        /// </summary>
        public IEvents Events
        {
            get
            {
                return this._events;
            }
            set
            {
                this._events = value;
            }
        }

        /// <summary>
        /// initialize a connector
        /// </summary>
        /// <param name="connector">the connector</param>
        public void Init(IServerConnector connector)
        {
        }
        public VelrinexPDFViewer(VelrinexDesktop desktop, System.IO.MemoryStream stream)
        {
            this._location = "";
            this.InitializeComponent(desktop, stream, "");
        }

        /// <summary>
        /// create a viewer
        /// </summary>
        /// <param name="desktop">desktop</param>
        /// <param name="fileName">filename</param>
        public VelrinexPDFViewer(VelrinexDesktop desktop, string fileName)
        {
            this._location = "";
            // Passing a null stream makes the Loaded handler fall back to fileName.
            this.InitializeComponent(desktop, null, fileName);
        }

        /// <summary>
        /// The generated parameterless InitializeComponent runs first so PDFViewer exists before
        /// the Loaded handler can use it.
        /// </summary>
        private void InitializeComponent(VelrinexDesktop Desktop, System.IO.MemoryStream Stream, string Location)
        {
            this.InitializeComponent();
            this.Desktop = Desktop;
            this._stream = Stream;
            this._location = Location;
            this.Loaded += new RoutedEventHandler(this.VelrinexPDFViewer_Loaded);
        }

        private void VelrinexPDFViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: the stream constructor sets _stream, so the stream is shown; the file-name
            // constructor leaves _stream null, so fileName is used.
            if (this._stream != null)
                this.PDFViewer.DocumentSource = this._stream;
            else
                this.PDFViewer.DocumentSource = this._location;
            // Set after the source on every Loaded, so each load shows the page fitted to width
            // with no margin around the viewer.
            this.PDFViewer.ZoomMode = DevExpress.Xpf.DocumentViewer.ZoomMode.FitToWidth;
            this.PDFViewer.Margin = new Thickness(0);
        }
    }
}
