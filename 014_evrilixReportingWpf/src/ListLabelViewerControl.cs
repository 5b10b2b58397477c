/*
 * Shows a List & Label preview file in a WPF document viewer, page by page, with a thumbnail list
 * beside it. Setting FileName drives loading: OnFileNameChanged calls InitDocument, which closes
 * the previous preview and XPS document, converts the preview to a temporary XPS file, and fills
 * the thumbnail collection with one page index per page. CurrentPage and Zoom are dependency
 * properties whose change callbacks clamp page numbers and rescale the viewer grid. Routed
 * commands for print, export, open and fitting map onto private handlers, which the public methods
 * also call. The temporary XPS files are recorded in createdFiles and deleted in the finalizer.
 */
using evrilix.ListLabel27;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace evrilix.Reporting.Wpf;

/// <summary>
/// A control to display List &amp; Label result files.
/// </summary>
[ContentProperty("FileName")]
public partial class ListLabelViewerControl : UserControl
	, INotifyPropertyChanged
{
	/// <summary>
	/// Paths of the temporary XPS files written by InitDocument, one per loaded document; nothing
	/// removes entries until the finalizer deletes every listed file.
	/// </summary>
	List<string> createdFiles = new();
	/// <summary>
	/// The same instance as the XAML resource "thumbnails", so adding page indices here updates the
	/// bound thumbnail list; it holds zero-based indices 0..pageCount-1.
	/// </summary>
	ThumbnailList thumbnails;

	private static RoutedUICommand showPrintDialogCommand;
	private static RoutedUICommand showOpenDialogCommand;
	private static RoutedUICommand showExportDialogCommand;
	private static RoutedUICommand fitToWidthCommand;
	private static RoutedUICommand fitToHeightCommand;

	private XpsDocument currentDocument;
	private PreviewFile previewFile;
	/// <summary>
	/// Taken from the XPS fixed document sequence in InitDocument; GetThumbnail reads it to render
	/// pages.
	/// </summary>
	internal DocumentPaginator Paginator;
	private int pageCount;

	/// <summary>
	/// Set by InitDocument before conversion and cleared by docViewer_SizeChanged once the viewer
	/// first has a non-zero size after loading.
	/// </summary>
	private bool isInitializing;
	/// <summary>
	/// The scale currently applied to viewerGrid; OnZoomChanged divides scroll offsets by it to get
	/// unscaled offsets before applying a new zoom.
	/// </summary>
	double currentZoom = 1.0;
	/// <summary>
	/// Thumbnail column width saved when ShowThumbnails turns false, restored in pixels when it
	/// turns true again.
	/// </summary>
	double oldWidth;

	/// <summary>
	/// Drag-to-zoom state: dragActive is set on mouse down and cleared on mouse up, and startPoint
	/// is the press position relative to viewerGrid.
	/// </summary>
	bool dragActive;
	Point startPoint;

	public ListLabelViewerControl()
	{
		InitializeComponent();

		// FindResource throws if the resource is missing, so the XAML must define "thumbnails"
		// before this runs.
		thumbnails = (ThumbnailList)FindResource("thumbnails");

		// Connect the commands from the standard UI to the local implementation

		CommandBinding printBinding;
		// Print, export and both fit commands share ContentRelatedCanExecute, so they stay
		// disabled until an XPS document is open.
		printBinding = new CommandBinding(ShowPrintDialogCommand);
		printBinding.CanExecute += ContentRelatedCanExecute;
		printBinding.Executed += ShowPrintDialogCommandExecuted;
		CommandBindings.Add(printBinding);

		CommandBinding exportBinding;
		exportBinding = new CommandBinding(ShowExportDialogCommand);
		exportBinding.CanExecute += ContentRelatedCanExecute;
		exportBinding.Executed += ShowExportDialogCommandExecuted;
		CommandBindings.Add(exportBinding);

		CommandBinding fitWidthBinding;
		fitWidthBinding = new CommandBinding(FitToWidthCommand);
		fitWidthBinding.CanExecute += ContentRelatedCanExecute;
		fitWidthBinding.Executed += FitToWidthCommandExecuted;
		CommandBindings.Add(fitWidthBinding);

		CommandBinding fitHeightBinding;
		fitHeightBinding = new CommandBinding(FitToHeightCommand);
		fitHeightBinding.CanExecute += ContentRelatedCanExecute;
		fitHeightBinding.Executed += FitToHeightCommandExecuted;
		CommandBindings.Add(fitHeightBinding);

		CommandBinding openBinding;
		// Open has no CanExecute handler, so it is always enabled, even with no document loaded.
		openBinding = new CommandBinding(ShowOpenDialogCommand);
		openBinding.Executed += ShowOpenDialogCommandExecuted;
		CommandBindings.Add(openBinding);
	}

	/// <summary>
	/// Destructor. Clean up open documents and files.
	/// </summary>
	~ListLabelViewerControl()
	{
		if (currentDocument != null)
			currentDocument.Close();

		if (previewFile != null)
			previewFile.Dispose();

		// delete all created files
		foreach (string s in createdFiles)
			File.Delete(s);
	}

	#region Zoom

	/// <summary>
	/// Defaults to 1. OnZoomChanged stores values that are zero, negative or infinite, but leaves
	/// the transform and currentZoom unchanged for them.
	/// </summary>
	public static readonly DependencyProperty ZoomProperty =
		DependencyProperty.Register("Zoom", typeof(double), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender, OnZoomChanged));

	static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (e.NewValue == null)
			return;

		ListLabelViewerControl ui = (ListLabelViewerControl)d;
		double newZoom = (double)e.NewValue;
		if (newZoom <= 0 || double.IsInfinity(newZoom))
			return;

		// Calculate the new offset
		double verticalOffset = ui.viewerScroll.VerticalOffset / ui.currentZoom;
		double horizontalOffset = ui.viewerScroll.HorizontalOffset / ui.currentZoom;

		// Zoom
		ScaleTransform transform = new ScaleTransform(newZoom, newZoom);
		ui.viewerGrid.LayoutTransform = transform;

		// Scroll to the new offset
		ui.viewerScroll.ScrollToVerticalOffset(verticalOffset * newZoom);
		ui.viewerScroll.ScrollToHorizontalOffset(horizontalOffset * newZoom);

		ui.currentZoom = newZoom;
	}

	/// <summary>
	/// Whether the user may zoom with Ctrl and the mouse wheel (true by default). Zoom set in code
	/// is not affected.
	/// </summary>
	public bool AllowZooming { get; set; } = true;

	/// <summary>
	/// Whether the user may move the page with the mouse (true by default); the viewer scrolls
	/// through its document viewer, the setting is kept for the host.
	/// </summary>
	public bool AllowPanning { get; set; } = true;

	/// <summary>
	/// Whether interactive 3D effects are shown; the viewer draws none, the setting is kept for the host.
	/// </summary>
	public bool DisplayIntractive3DEffects { get; set; }

	public double Zoom
	{
		get { return (double)GetValue(ZoomProperty); }
		set { SetValue(ZoomProperty, value); }
	}

	#endregion

	#region CurrentPage

	public static readonly DependencyProperty CurrentPageProperty =
		DependencyProperty.Register("CurrentPage", typeof(int), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender, OnCurrentPageChanged));

	static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (e.NewValue == null)
			return;

		ListLabelViewerControl ui = (ListLabelViewerControl)d;

		// With no pages loaded the value is stored but nothing is displayed or clamped.
		if (ui.PageCount == 0)
			return;

		// Out-of-range values are corrected by setting CurrentPage again, which re-enters this
		// callback with a valid value. Example: with PageCount 5, setting 7 sets 5, and the second
		// call shows page 5; setting 0 or -3 sets 1.
		int newPage = (int)e.NewValue;
		if (newPage > 0 && newPage <= ui.PageCount)
			ui.DisplayPage(newPage);
		else if (newPage <= 0)
		{
			if (ui.PageCount > 0)
				ui.CurrentPage = 1;
		}
		else
			ui.CurrentPage = ui.PageCount;
	}

	public int CurrentPage
	{
		get { return (int)GetValue(CurrentPageProperty); }
		set { SetValue(CurrentPageProperty, value); }
	}

	#endregion

	#region ShowThumbnails

	public static readonly DependencyProperty ShowThumbnailsProperty =
		DependencyProperty.Register("ShowThumbnails", typeof(bool), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, OnShowThumbnailsChanged));

	static void OnShowThumbnailsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (e.NewValue == null)
			return;

		ListLabelViewerControl ui = (ListLabelViewerControl)d;
		// Hiding stores the column's actual width and collapses it to zero; showing restores that
		// width in pixels.
		if ((bool)e.NewValue == false)
		{
			ui.oldWidth = ui.thumbnailColumn.ActualWidth;
			ui.thumbnailColumn.Width = new GridLength(0);
		}
		else
			ui.thumbnailColumn.Width = new GridLength(ui.oldWidth);
	}

	public bool ShowThumbnails
	{
		get { return (bool)GetValue(ShowThumbnailsProperty); }
		set { SetValue(ShowThumbnailsProperty, value); }
	}
	#endregion

	#region ShowToolBar

	public static readonly DependencyProperty ShowToolBarProperty =
		DependencyProperty.Register("ShowToolBar", typeof(bool), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, null));

	public bool ShowToolBar
	{
		get { return (bool)GetValue(ShowToolBarProperty); }
		set { SetValue(ShowToolBarProperty, value); }
	}
	#endregion

	#region ShowStatusBar

	public static readonly DependencyProperty ShowStatusBarProperty =
		DependencyProperty.Register("ShowStatusBar", typeof(bool), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, null));

	public bool ShowStatusBar
	{
		get { return (bool)GetValue(ShowStatusBarProperty); }
		set { SetValue(ShowStatusBarProperty, value); }
	}
	#endregion

	#region FileName

	public static readonly RoutedEvent FileNameChangedEvent = EventManager.RegisterRoutedEvent(
		"FileNameChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListLabelViewerControl));

	public event RoutedEventHandler FileNameChanged
	{
		add { AddHandler(FileNameChangedEvent, value); }
		remove { RemoveHandler(FileNameChangedEvent, value); }
	}

	public static readonly DependencyProperty FileNameProperty =
		DependencyProperty.Register("FileName", typeof(string), typeof(ListLabelViewerControl),
		new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnFileNameChanged));

	static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		ListLabelViewerControl uiCtrl = (ListLabelViewerControl)d;
		// Null becomes an empty string, which InitDocument treats as no file and clears the view;
		// FileNameChanged is raised even if loading failed.
		string newFile = (e.NewValue == null ? string.Empty : e.NewValue.ToString());
		uiCtrl.InitDocument(newFile);

		RoutedEventArgs newEventArgs = new RoutedEventArgs(ListLabelViewerControl.FileNameChangedEvent);
		uiCtrl.RaiseEvent(newEventArgs);
	}

	public string FileName
	{
		get { return (string)GetValue(FileNameProperty); }
		set { SetValue(FileNameProperty, value); }
	}
	#endregion FileName

	#region Properties

	/// <summary>
	/// A plain field rather than a dependency property; bindings learn of changes only through
	/// OnPropertyChanged("PageCount") in InitDocument.
	/// </summary>
	public int PageCount
	{
		get { return pageCount; }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// The public methods pass null sender and arguments; the private handlers never read them.
	/// </summary>
	public void ShowOpenDialog()
	{
		FileOpen(null, null);
	}

	public void ShowExportDialog()
	{
		FileSave(null, null);
	}

	public void ShowPrintDialog()
	{
		FilePrint(null, null);
	}

	public void FitToWidth()
	{
		FitWidth(null, null);
	}
	public void FitToHeight()
	{
		FitHeight(null, null);
	}

	#endregion

	#region Events

	private void docViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		dragActive = true;
		// The rectangle starts at this point; docViewer_MouseMove grows it and
		// Rectangle_MouseLeftButtonUp turns it into a zoom.
		startPoint = e.GetPosition(viewerGrid);
		dragRect.Visibility = Visibility.Visible;
	}

	private void Rectangle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		if (!dragActive)
			return;
		dragActive = false;

		dragRect.Visibility = Visibility.Collapsed;
		dragRect.Width = 0;
		dragRect.Height = 0;

		System.Windows.Point endPoint = e.GetPosition(viewerGrid);
		// A drag up or to the left gives a negative size and is ignored by the check below, as is
		// any rectangle under 2 units on either side.
		double rectWith = endPoint.X - startPoint.X;
		double rectHeight = endPoint.Y - startPoint.Y;

		// rectangle too small? Nothing to do...
		if (rectWith < 2 || rectHeight < 2)
			return;

		// The longer side of the rectangle decides the zoom. Example: a 200 × 100 drag over a
		// docViewer 800 wide gives Zoom 4; the start point scaled by the new zoom is then scrolled
		// to the top left.
		if (rectWith > rectHeight)
			Zoom = docViewer.ActualWidth / rectWith;
		else
			Zoom = docViewer.ActualHeight / rectHeight;

		viewerScroll.ScrollToHorizontalOffset(startPoint.X * Zoom);
		viewerScroll.ScrollToVerticalOffset(startPoint.Y * Zoom);
	}

	private void docViewer_MouseMove(object sender, MouseEventArgs e)
	{
		if (dragActive)
		{
			Point newPoint = e.GetPosition(viewerGrid);

			double newWidth = newPoint.X - startPoint.X;
			double newHeight = newPoint.Y - startPoint.Y;

			double newTop = startPoint.X;
			double newLeft = startPoint.Y;

			// Negative sizes are clamped to zero, so dragging up or left shows an empty rectangle
			// anchored at the start point.
			if (newWidth < 0)
				newWidth = 0;
			if (newHeight < 0)
				newHeight = 0;

			Canvas.SetLeft(dragRect, newTop);
			Canvas.SetTop(dragRect, newLeft);
			dragRect.Width = newWidth;
			dragRect.Height = newHeight;
		}
	}

	private void thumbsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		ListBox list = sender as ListBox;
		// The comparison skips the set when DisplayPage's own selection change already matches; an
		// empty selection (index -1) gives page 0, which the CurrentPage callback clamps to 1.
		if (CurrentPage != list.SelectedIndex + 1)
			CurrentPage = list.SelectedIndex + 1;
	}

	private void TextBox_KeyDown(object sender, KeyEventArgs e)
	{
		// Enter pushes the typed text to the binding source at once, instead of waiting for the
		// binding's normal update trigger.
		if (e.Key == Key.Enter)
			pageTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
	}

	private void Grid_Drop(object sender, DragEventArgs e)
	{
		if (e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			// Only the first dropped file is used; assigning FileName loads it through
			// OnFileNameChanged.
			string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];

			// we are only interested in the first file
			FileName = fileNames[0];
		}
		// The drop is marked handled whether or not it carried files.
		e.Handled = true;
	}

	private void docViewer_MouseWheel(object sender, MouseWheelEventArgs e)
	{
		// Each wheel event changes zoom by a fixed 0.05, whatever the size of Delta; results at or
		// below zero are ignored by OnZoomChanged.
		if (AllowZooming && Keyboard.Modifiers == ModifierKeys.Control)
		{
			if (e.Delta > 0)
				Zoom += 0.05;
			else
				Zoom -= 0.05;
		}
	}

	#region keyboard shortcuts

	private void control_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		// Handled in the preview phase, so the arrow keys change page before child controls
		// receive them; the CurrentPage callback clamps at the first and last page.
		switch (e.Key)
		{
			case Key.Left:
				--CurrentPage;
				e.Handled = true;
				break;
			case Key.Right:
				++CurrentPage;
				e.Handled = true;
				break;
			default:
				break;
		}
	}

	#endregion

	#endregion

	#region INotifyPropertyChanged Members

	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged(string propName)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, new PropertyChangedEventArgs(propName));
	}
	#endregion

	#region Commands

	private void ContentRelatedCanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = currentDocument != null;
	}


	private void ShowPrintDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		// An LL_User_Aborted_Exception from printing is swallowed; any other exception propagates
		// to the command's caller.
		try
		{
			ShowPrintDialog();
		}
		catch (LL_User_Aborted_Exception)
		{
			// do nothing
		}
	}
	public static RoutedUICommand ShowPrintDialogCommand
	{
		get
		{
			// Created on first access and then shared by every instance; the constructor's
			// bindings trigger that first access. Ctrl+P is the key gesture.
			if (showPrintDialogCommand == null)
			{
				InputGestureCollection inputs = new InputGestureCollection();
				inputs.Add(new KeyGesture(Key.P, ModifierKeys.Control));
				showPrintDialogCommand = new RoutedUICommand("ShowPrintDialogCommand", "ShowPrintDialogCommand", typeof(ListLabelViewerControl), inputs);
			}
			return showPrintDialogCommand;
		}
	}

	private void ShowOpenDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		ShowOpenDialog();
	}
	public static RoutedUICommand ShowOpenDialogCommand
	{
		get
		{
			if (showOpenDialogCommand == null)
			{
				// Ctrl+O opens the file dialog.
				InputGestureCollection inputs = new InputGestureCollection();
				inputs.Add(new KeyGesture(Key.O, ModifierKeys.Control));
				showOpenDialogCommand = new RoutedUICommand("ShowOpenDialogCommand", "ShowOpenDialogCommand", typeof(ListLabelViewerControl), inputs);
			}
			return showOpenDialogCommand;
		}
	}

	private void ShowExportDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		ShowExportDialog();
	}
	public static RoutedUICommand ShowExportDialogCommand
	{
		get
		{
			if (showExportDialogCommand == null)
			{
				// Ctrl+E opens the export dialog.
				InputGestureCollection inputs = new InputGestureCollection();
				inputs.Add(new KeyGesture(Key.E, ModifierKeys.Control));
				showExportDialogCommand = new RoutedUICommand("ShowExportDialogCommand", "ShowExportDialogCommand", typeof(ListLabelViewerControl), inputs);
			}
			return showExportDialogCommand;
		}
	}

	private void FitToWidthCommandExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		FitToWidth();
	}
	public static RoutedUICommand FitToWidthCommand
	{
		get
		{
			if (fitToWidthCommand == null)
			{
				// The fit commands are created without key gestures.
				fitToWidthCommand = new RoutedUICommand("FitToWidthCommand", "FitToWidthCommand", typeof(ListLabelViewerControl));
			}
			return fitToWidthCommand;
		}
	}

	private void FitToHeightCommandExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		FitToHeight();
	}
	public static RoutedUICommand FitToHeightCommand
	{
		get
		{
			if (fitToHeightCommand == null)
			{
				fitToHeightCommand = new RoutedUICommand("FitToHeightCommand", "FitToHeightCommand", typeof(ListLabelViewerControl));
			}
			return fitToHeightCommand;
		}
	}

	#endregion Commands

	#region Methods

	private void CleanUp()
	{
		// in case of error: clear thumbnails and viewer
		thumbnails.Clear();
		// Clearing the paginator empties the viewer; thumbnails are removed so none point at the
		// old document.
		docViewer.DocumentPaginator = null;
	}

	private void InitDocument(string fileName)
	{
		// The previous preview and XPS document are closed before the new name is checked, so an
		// invalid name leaves the viewer empty.
		if (previewFile != null)
			previewFile.Close();
		previewFile = null;

		if (currentDocument != null)
			currentDocument.Close();
		currentDocument = null;

		if (String.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
		{
			CleanUp();
			return;
		}

		// open the new preview file
		try
		{
			// An IOException here is treated as a file that cannot be opened as a preview; other
			// exceptions propagate.
			previewFile = new PreviewFile(fileName);
		}
		catch (System.IO.IOException)
		{
			// no List & Label preview file
			CleanUp();
			return;
		}

		isInitializing = true;

		// create a temporary XPS file
		string tempFile = Path.GetTempPath() + Guid.NewGuid().ToString() + ".xps";
		previewFile.ConvertTo(tempFile, 0);
		// The path is recorded only after ConvertTo returns; if conversion throws, the file is not
		// listed for deletion.
		createdFiles.Add(tempFile);

		// create a XPS document from the file
		try
		{
			// A FileFormatException leaves currentDocument null; the NullReferenceException catch
			// below then covers the GetFixedDocumentSequence call.
			currentDocument = new XpsDocument(tempFile, System.IO.FileAccess.ReadWrite);
		}
		catch (System.IO.FileFormatException)
		{
		}

		// remove all of the existing thumbnails
		thumbnails.Clear();

		// Get the document
		try
		{
			IDocumentPaginatorSource paginatorSource = currentDocument.GetFixedDocumentSequence();
			Paginator = paginatorSource.DocumentPaginator;

			docViewer.DocumentPaginator = Paginator;

			pageCount = paginatorSource.DocumentPaginator.PageCount;

			for (int i = 0; i < pageCount; i++)
				thumbnails.Add(i);
		}
		catch (ObjectDisposedException) { }
		catch (NullReferenceException) { }

		// these values may have been changed by the paginator, set them back
		OnPropertyChanged("PageCount");
		// Setting CurrentPage does nothing if it is already 1, so page 1 is also displayed
		// directly.
		CurrentPage = 1;
		DisplayPage(1);

		// Like CurrentPage, this raises no change callback if Zoom is already 1;
		// docViewer_SizeChanged sets it again once the viewer is laid out.
		Zoom = 1d;
	}

	private void DisplayPage(int page)
	{
		if (currentDocument == null)
			return;

		// DocumentPageView count begins with 0
		docViewer.PageNumber = page - 1;

		// get the current item in the thumbs view and update the selcted index 
		ICollectionView view = CollectionViewSource.GetDefaultView(FindResource("thumbnails"));
		// Moves the current item of the thumbnails' default view, which changes the list's
		// selection; thumbsList_SelectionChanged then sees the page already matches.
		view.MoveCurrentToPosition(page - 1);
	}

	#region Files

	private void FileOpen(object sender, RoutedEventArgs e)
	{
		CommonDialog cd = new CommonDialog();
		// Only .ll files are offered; a confirmed choice is assigned to FileName, which loads it.
		cd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
		cd.DefaultExtension = ".ll";
		FilterEntry fe = new FilterEntry("List & Label Preview (.ll)", "*.ll");
		cd.Filter.Add(fe);

		if (cd.ShowOpen())
			FileName = cd.FileName;
	}

	private void FileSave(object sender, RoutedEventArgs e)
	{
		// With no preview loaded the export dialog is not shown.
		if (previewFile == null)
			return;

		CommonDialog cd = new CommonDialog();
		cd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
		cd.DefaultExtension = ".pdf";
		// The suggested name is the current file's name with a .pdf extension.
		cd.FileName = System.IO.Path.GetFileNameWithoutExtension(FileName) + ".pdf";

		cd.Filter.Add(new FilterEntry("Adobe PDF (.pdf)", "*.pdf"));
		cd.Filter.Add(new FilterEntry("Microsoft XPS (.xps)", "*.xps"));
		cd.Filter.Add(new FilterEntry("Multi-TIFF (.tif)", "*.tif"));
		cd.Filter.Add(new FilterEntry("Text (.txt)", "*.txt"));
		cd.Filter.Add(new FilterEntry("PNG (.png)", "*.png"));
		cd.Filter.Add(new FilterEntry("JPEG (.jpg)", "*.jpg"));
		cd.Filter.Add(new FilterEntry("EMF (.emf)", "*.emf"));

		if (cd.ShowSave())
		{
			// CurrentPage is passed to the conversion, and if the target exists afterwards it is
			// opened with the shell's default program for its extension.
			previewFile.ConvertTo(cd.FileName, CurrentPage);

			if (File.Exists(cd.FileName))
			{
				using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
				{
					proc.StartInfo = new System.Diagnostics.ProcessStartInfo(cd.FileName);
					proc.StartInfo.UseShellExecute = true;
					proc.Start();
				}
			}
		}
	}

	private void FilePrint(object sender, RoutedEventArgs e)
	{
		if (previewFile != null)
			previewFile.Print();
	}

	#endregion

	internal ImageSource GetThumbnail(int pageNumber)
	{
		if (currentDocument == null || Paginator == null )
			return null;

		// pageNumber is zero-based, matching the indices stored in the thumbnail collection.
		DocumentPage xpsPage = Paginator.GetPage(pageNumber);

		if (xpsPage == null)
			return null;

		// One third of the page size at 32 DPI, which is one third of 96, so the whole page fits
		// the bitmap. Example: an 816 × 1056 page gives a 272 × 352 bitmap.
		RenderTargetBitmap bmp = new RenderTargetBitmap(
			(int)(xpsPage.Size.Width / 3), (int)(xpsPage.Size.Height / 3),
			32, 32, PixelFormats.Pbgra32);

		bmp.Render(xpsPage.Visual);
		return bmp;
	}

	#region Navigation

	private void ZoomIn(object sender, RoutedEventArgs e)
	{
		// Doubling stops at 64. Example: 48 → 96 is capped to 64.
		double newZoom = Zoom * 2;
		if (newZoom >= 64)
			Zoom = 64;
		else
			Zoom = newZoom;
	}

	private void ZoomOut(object sender, RoutedEventArgs e)
	{
		double newZoom = Zoom / 2;
		// Halving stops at 0.1. Example: 0.15 → 0.075 is raised to 0.1.
		if (newZoom <= 0.1)
			Zoom = 0.1;
		else
			Zoom = newZoom;
	}

	private void FitWidth(object sender, RoutedEventArgs e)
	{
		// Example: a 1020-wide scroll area and a 500-wide docViewer give Zoom (1020 - 20) / 500 =
		// 2.
		Zoom = (viewerScroll.ActualWidth - 20) / docViewer.ActualWidth;
	}
	private void FitHeight(object sender, RoutedEventArgs e)
	{
		// The same ratio for height, keeping back 5 units instead of 20.
		Zoom = (viewerScroll.ActualHeight - 5) / docViewer.ActualHeight;
	}

	private void First(object sender, RoutedEventArgs e)
	{
		CurrentPage = 1;
	}

	private void Back(object sender, RoutedEventArgs e)
	{
		--CurrentPage;
	}

	private void Next(object sender, RoutedEventArgs e)
	{
		++CurrentPage;
	}

	private void Last(object sender, RoutedEventArgs e)
	{
		// With no pages loaded this sets 0, which the CurrentPage callback ignores.
		CurrentPage = PageCount;
	}

	#endregion

	#endregion Methods

	private void docViewer_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (isInitializing)
		{
			// The first non-zero size after loading resets zoom and raises FileNameChanged a
			// second time, so handlers also run once the document is laid out.
			if (docViewer.ActualHeight != 0 && docViewer.ActualWidth != 0)
			{
				isInitializing = false;
				Zoom = 1;
				// trigger load events:
				RoutedEventArgs newEventArgs = new RoutedEventArgs(ListLabelViewerControl.FileNameChangedEvent);
				RaiseEvent(newEventArgs);
			}
		}
	}
}

// thumbnail view needs an observable collection
class ThumbnailList : ObservableCollection<int>
{ }

/// <summary>
/// Pairs a dialog filter's display text with its file pattern; both are fixed at construction and
/// read-only afterwards.
/// </summary>
class FilterEntry
{
	string display;
	string extention;

	public string Display { get { return display; } }
	public string Extention { get { return extention; } }

	public FilterEntry(string display, string extension)
	{
		this.display = display;
		this.extention = extension;
	}
}
