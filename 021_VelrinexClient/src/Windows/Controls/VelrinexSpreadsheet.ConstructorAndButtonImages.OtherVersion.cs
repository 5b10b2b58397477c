/*
 * Sets up a spreadsheet control hosted on the desktop. The constructor registers two server-backed
 * custom worksheet functions, hooks the document-loaded and Loaded handlers, and gives each ribbon
 * button a vector glyph. Glyphs are built by parsing path-markup strings into a Geometry wrapped
 * in a DrawingImage, and parse failures are reported to the user rather than thrown. The plugin
 * members mostly forward to backing fields or to the inner spreadsheet control. A separate helper
 * renders a UIElement into a high-DPI bitmap.
 */
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.SpreadSheet;
using Velrinex.Client.Windows.Helpers;
using VelrinexApp.Basics;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSpreadsheet.xaml
    /// </summary>
    public partial class VelrinexSpreadsheet : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControlV2, IDisposable
    {
        public VelrinexDesktop Desktop { get => desktop; set => desktop = value; }
        /// <summary>
        /// Hides UserControl.Focus with new, so keyboard focus moves to the inner spreadsheet
        /// control only when called through this type; a call through a UIElement reference runs
        /// the base method.
        /// </summary>
        public new void Focus()
        {
            spreadsheetControl1.Focus();
        }
        public bool IsCloseable => true;

        public IServerConnector Connector { get => serverConnector; set => serverConnector = value; }
        public bool Default { get => isDefault; set => isDefault = value; }

        /// <summary>
        /// Drops the references to data context, event source and desktop; the loaded document and
        /// the spreadsheet control are left as they are.
        /// </summary>
        public void Dispose()
        {
            DataContext = null;
            Events = null;
            Desktop = null;
        }
        /// <summary>
        /// Events are accepted and ignored; the returned task is already complete, so awaiting
        /// callers continue at once.
        /// </summary>
        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public IEvents Events { get => events; set => events = value; }
        public void Init(IServerConnector connector)
        {
        }

        /// <summary>
        /// Loading goes straight to the spreadsheet control, whose DocumentLoaded event then
        /// reaches OnDocumentChanged, wired in the constructor.
        /// </summary>
        public void Open(string filename)
        {
            spreadsheetControl1.LoadDocument(filename);
        }
        public VelrinexSpreadsheet(VelrinexDesktop desktop, IServerConnector connector)
        {
            InitializeComponent();

            this.Desktop = desktop;

            // The bar manager's language follows the thread's current culture, for example
            // "de-DE", so culture-dependent formatting in the bars matches it.
            barManager1.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            // Both custom functions receive the constructor's connector, so formulas that call
            // them go through that server connection.
            SpreadSheetFunctionOpenSQL opensql = new SpreadSheetFunctionOpenSQL(connector);
            spreadsheetControl1.Document.Functions.CustomFunctions.Add(opensql);
            SpreadSheetFunctionGetSumFromField getsum = new SpreadSheetFunctionGetSumFromField(connector);
            spreadsheetControl1.Document.Functions.CustomFunctions.Add(getsum);

            spreadsheetControl1.DocumentLoaded += OnDocumentChanged;
            // Ribbon commands are bound only once the control has been loaded into the visual
            // tree.
            Loaded += BindRibbonCommands;

            // Each call replaces both the small and the large glyph of one button; a string that
            // fails to parse leaves that button's glyphs unchanged and shows an error.
            SetButtonBarItemImage(biDataSortAscending, RizableControls.Images.Generic.Sym_sortascending);
            SetButtonBarItemImage(biDataSortDescending, RizableControls.Images.Generic.Sym_sortdescending);
            SetButtonBarItemImage(biFileNew, RizableControls.Images.Icons.Sym_document_add);
            SetButtonBarItemImage(biFileOpen, RizableControls.Images.Icons.Sym_document_open);
            SetButtonBarItemImage(biFileSave, RizableControls.Images.Icons.Sym_document_save);
            SetButtonBarItemImage(biFileSaveAs, RizableControls.Images.Icons.Sym_document_save_as);
            SetButtonBarItemImage(biFilePrint, RizableControls.Images.Files.Sym_0043);
            SetButtonBarItemImage(biFilePrintPreview, RizableControls.Images.Files.Sym_0041);
            SetButtonBarItemImage(biFileUndo, RizableControls.Images.Files.Sym_0170);
            SetButtonBarItemImage(biFileRedo, RizableControls.Images.Files.Sym_0175);
            SetButtonBarItemImage(biEditCopy, RizableControls.Images.Files.Sym_0166);
            SetButtonBarItemImage(biEditPaste, RizableControls.Images.Files.Sym_0290);
            SetButtonBarItemImage(biEditCut, RizableControls.Images.Files.Sym_02cb);
            SetButtonBarItemImage(biFormatAlignmentLeft, RizableControls.Images.Generic.Sym_alignleft);
            SetButtonBarItemImage(biFormatAlignmentCenter, RizableControls.Images.Generic.Sym_aligncenter);
            SetButtonBarItemImage(biFormatAlignmentRight, RizableControls.Images.Generic.Sym_alignright);
            SetButtonBarItemImage(biFormatFontBold, RizableControls.Images.Generic.Sym_bold);
            SetButtonBarItemImage(biFormatFontItalic, RizableControls.Images.Generic.Sym_italic);
            SetButtonBarItemImage(biFormatFontUnderline, RizableControls.Images.Generic.Sym_underline);
        }

        private Geometry SetButtonBarItemImage(BarItem bbi, string path)
        {
            // The default fill is opaque black, matching the outline pen.
            return SetButtonBarItemImage(bbi, path, new SolidColorBrush(Colors.Black));
        }
        /// <summary>
        /// Returns the parsed geometry so callers can reuse the shape, or null after the error has
        /// been reported.
        /// </summary>
        private Geometry SetButtonBarItemImage(BarItem bbi, string path, Brush brush)
        {
            try
            {
                DrawingImage drawingImage = new DrawingImage();

                Geometry geometry;
                GeometryDrawing geometryDrawing;

                // Geometry.Parse reads path markup made of move, line and curve commands;
                // malformed input throws, and the catch below handles it.
                geometry = Geometry.Parse(path);
                geometryDrawing = new GeometryDrawing();
                geometryDrawing.Brush = brush;
                // A black outline 0.5 units wide is drawn around the fill, whatever brush is
                // passed in.
                geometryDrawing.Pen = new Pen(Brushes.Black, 0.5);
                geometryDrawing.Geometry = geometry;

                drawingImage.Drawing = geometryDrawing;

                // One DrawingImage serves both sizes; because it is a vector drawing, it scales to
                // each glyph size.
                bbi.LargeGlyph = drawingImage;
                bbi.Glyph = drawingImage;


                return geometry;
            }
            catch (Exception ex)
            {
                // The error is shown to the user with a resource-loaded message and also written
                // to debug output, after which the constructor continues with the next button.
                ErrorHandler.ShowFormattedException(this, ex, Globals.LoadRes(60222));
                Debug.WriteLine(ex.Message);
            }
            return null;


        }

        /// <summary>
        /// Renders at 320 DPI, so the bitmap is width by height pixels but spans fewer
        /// device-independent units. With width 64, it covers 64 × 96 / 320 = 19.2 units, and
        /// content beyond that extent is cut off.
        /// </summary>
        public BitmapSource ConvertToBitmapSource(UIElement element, int width, int height)
        {
            var target = new RenderTargetBitmap(width, height, 320, 320, PixelFormats.Pbgra32);
            var brush = new VisualBrush(element);
            var visual = new DrawingVisual();
            var drawingContext = visual.RenderOpen();
            // RenderSize stays zero until the element has been measured and arranged, so an
            // element that has not been laid out yields an empty rectangle.
            drawingContext.DrawRectangle(brush, null, new Rect(new Point(0, 0), new Point(element.RenderSize.Width, element.RenderSize.Height)));
            drawingContext.PushOpacityMask(brush);
            // Closing the context commits the drawing, which is why Render has to come after it.
            drawingContext.Close();
            target.Render(visual);
            return target;
        }
    }
}
