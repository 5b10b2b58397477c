// Stand-in for the report engine's preview control (see evrilix.ListLabel27.csproj). A plain
// stand-in: it keeps the file name, page, zoom and view settings it is given and reports page and
// zoom changes, but reads no preview file (PageCount stays 0) and prints or exports nothing.
using System;
using evrilix.ListLabel27;

namespace evrilix.Reporting
{
    public class ListLabelPreviewControl : System.Windows.Forms.Control
    {
        public delegate void PageChangedHandler(object sender, PageChangedEventArgs e);

        public class PageChangedEventArgs : EventArgs
        {
            public PageChangedEventArgs(int newIndex)
            {
                NewIndex = newIndex;
            }

            public int NewIndex { get; }
        }

        int currentPage;
        double zoom = 1;

        public event PageChangedHandler PageChanged;

        public event EventHandler ZoomChanged;

#pragma warning disable CS0067 // the stand-in reads no file, so it reports no progress
        public event EventHandler<ProgressEventArgs> Progress;
#pragma warning restore CS0067

        public PreviewToolbarButtons ToolbarButtons { get; } = new PreviewToolbarButtons();

        public string FileName { get; set; }

        public int PageCount => 0;

        public bool ShowThumbnails { get; set; }

        public bool ShowToolbar { get; set; }

        public int CurrentPage
        {
            get => currentPage;
            set
            {
                if (currentPage == value)
                    return;
                currentPage = value;
                PageChanged?.Invoke(this, new PageChangedEventArgs(value));
            }
        }

        public double GetZoom(LlZoomMode mode) => zoom;

        public void SetZoom(LlZoomMode mode, double factor)
        {
            zoom = factor;
            ZoomChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lays out no page, so the zoom stays as it is; the change is still reported.</summary>
        public void SetZoom(LlZoomPredefined predefined)
        {
            ZoomChanged?.Invoke(this, EventArgs.Empty);
        }

        public void PrintAllPages(bool showPrintOptions)
        {
        }

        public void SaveAs()
        {
        }
    }
}

namespace evrilix.ListLabel27
{
    /// <summary>The states of the preview control's toolbar buttons.</summary>
    public class PreviewToolbarButtons
    {
        public evrilix.Reporting.LlButtonState Exit { get; set; }
    }
}
