using System.ComponentModel.Design;
using CommunityToolkit.Mvvm.DependencyInjection;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Parsing.Dependencies;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.IO;
using Velrinex.Client.Windows.IO.Compiler;
using Velrinex.Client.Windows.IO.Encryption;
using DataLayerFactory = Velrinex.Client.Common.DataLayer.Factory;
using IOFactory = Velrinex.Client.Common.IO.Factory;

namespace Velrinex.Client
{
    public static partial class Program
    {
        /// <summary>
        /// Hands the libraries the desktop handlers they create their objects through (files,
        /// bitmaps, compiler, encryption, data tables, parsed brushes) and loads the local and
        /// developer settings. Runs once, on the UI thread, before the main window is created.
        /// </summary>
        public static void Start()
        {
            IOFactory.Create(new File(), new Directory(), new FormatConvertedBitmap(), new BitmapImageDesktop(),
                new CompilerParametersDesktop(), new CodeDomProviderDesktop(), new DateTimeHelper(),
                new EncryptionHelperDesktop(), new FileInfoHandler(), new FileStreamHandler(), new ThreadHelper());
            DataLayerFactory.Create(new DataTableDesktop(), new DataColumnDesktop(), new DBNull());
            ParsingHelpers.Init(text => new ParsedSolidColorBrush(text), xml => new ParsedLinearGradientBrush(xml),
                (type, parameterTypes) => type.GetConstructor(parameterTypes));
            // DocumentManager (021) takes its file handler and connector from the toolkit's service
            // locator; the login adds its connector to the same container.
            var services = new ServiceContainer();
            services.AddService(typeof(IFile), IOFactory.CreateFileHandler());
            Ioc.Default.ConfigureServices(services);

            // Both are read on first use; reading them here creates the local settings file on a
            // first start and reports a broken file before any window shows.
            _ = LocalSettings.Instance.Settings;
            _ = DevSettingsManager.Instance.Settings;
        }

        /// <summary>
        /// Set once the application has begun to exit (Stop), so timers and background work can
        /// stop instead of starting new server calls.
        /// </summary>
        public static bool IsShuttingDown { get; private set; }

        /// <summary>
        /// Writes the local settings back when the application exits.
        /// </summary>
        public static void Stop()
        {
            IsShuttingDown = true;
            LocalSettings.Instance.Save();
        }
    }
}
