using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32.SafeHandles;

namespace evrilix.Reporting.Wpf
{
  /// <summary>
  /// Interaktionslogik für EnhancedViewerControl.xaml
  /// </summary>
  [ContentProperty("FileName")]
  public partial class EnhancedViewerControl : UserControl, INotifyPropertyChanged, IDisposable
  {
    private static RoutedUICommand showPrintDialogCommand;
    private static RoutedUICommand showOpenDialogCommand;
    private static RoutedUICommand showExportDialogCommand;
    private static RoutedUICommand fitToWidthCommand;
    private static RoutedUICommand fitToHeightCommand;

    int pageCount;
    bool isInitializing = false;
    ListLabelPreviewControl _previewControl = new ListLabelPreviewControl();
    SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

    public EnhancedViewerControl()
    {
      InitializeComponent();

      // The designer gets a static image instead of the hosted WinForms control. The preview
      // control is still created and configured below in both modes.
      if (DesignerProperties.GetIsInDesignMode(this))
      {
        var bi = new BitmapImage(new Uri("pack://application:,,,/evrilix.ListLabel27.Wpf;component/Resources/PreviewControl.png"));
        var image = new System.Windows.Controls.Image();
        image.Source = bi;
        dockMain.Children.Add(image);
      }
      else
      {
        // the WPF wrapper control that contains the preview...
        var wfh = new WindowsFormsHost();
        wfh.Child = _previewControl;
        dockMain.Children.Add(wfh);
      }

      // The Exit button is hidden because the preview is embedded in a host window and does not
      // own one.
      _previewControl.ToolbarButtons.Exit = (LlButtonState)LlButton2State.Invisible;
      _previewControl.BackColor = System.Drawing.Color.White;
      // sizing and ViewMode setting need to be done during the control's Load event in WinForms
      _previewControl.SizeChanged += new EventHandler(LLPreviewControl_SizeChanged);
      // the preview control's event handlers...
      _previewControl.PageChanged += new ListLabelPreviewControl.PageChangedHandler(LLPreviewControl_PageChanged);
      _previewControl.ZoomChanged += _previewControl_ZoomChanged;
      _previewControl.Progress += _previewControl_Progress;


      // Command binding for command shortcuts using the RoutedUICommand static properties for the different functions
      CommandBinding commandBindingPrint = new CommandBinding(EnhancedViewerControl.ShowPrintDialogCommand);
      commandBindingPrint.CanExecute += new CanExecuteRoutedEventHandler(ContentRelatedCanExecute);
      commandBindingPrint.Executed += new ExecutedRoutedEventHandler(ShowPrintDialogCommandExecuted);
      this.CommandBindings.Add(commandBindingPrint);

      CommandBinding commandBindingExport = new CommandBinding(EnhancedViewerControl.ShowExportDialogCommand);
      commandBindingExport.CanExecute += new CanExecuteRoutedEventHandler(ContentRelatedCanExecute);
      commandBindingExport.Executed += new ExecutedRoutedEventHandler(ShowExportDialogCommandExecuted);
      this.CommandBindings.Add(commandBindingExport);

      CommandBinding commandBindingFitWidth = new CommandBinding(EnhancedViewerControl.FitToWidthCommand);
      commandBindingFitWidth.CanExecute += new CanExecuteRoutedEventHandler(ContentRelatedCanExecute);
      commandBindingFitWidth.Executed += new ExecutedRoutedEventHandler(FitToWidthCommandExecuted);
      this.CommandBindings.Add(commandBindingFitWidth);

      CommandBinding commandBindingFitHeight = new CommandBinding(EnhancedViewerControl.FitToHeightCommand);
      commandBindingFitHeight.CanExecute += new CanExecuteRoutedEventHandler(ContentRelatedCanExecute);
      commandBindingFitHeight.Executed += new ExecutedRoutedEventHandler(FitToHeightCommandExecuted);
      this.CommandBindings.Add(commandBindingFitHeight);

      CommandBinding commandBindingOpen = new CommandBinding(EnhancedViewerControl.ShowOpenDialogCommand);
      // This binding has no CanExecute handler; WPF still treats it as executable because Executed
      // is attached.
      commandBindingOpen.Executed += new ExecutedRoutedEventHandler(ShowOpenDialogCommandExecuted);
      this.CommandBindings.Add(commandBindingOpen);
    }

    #region Event handlers for zoom and progress
    private void _previewControl_Progress(object sender, ProgressEventArgs e)
    {
      pageCount = _previewControl.PageCount;
    }

    private void _previewControl_ZoomChanged(object sender, EventArgs e)
    {
      // Copies zoom changes made inside the preview control, such as toolbar, fit width or fit
      // height, back into the bindable Zoom property.
      this.Zoom = _previewControl.GetZoom(LlZoomMode.Normal);
    }
    #endregion

    #region Dependency properties and changed event handlers

    public static readonly DependencyProperty ZoomProperty =
        DependencyProperty.Register("Zoom", typeof(double), typeof(EnhancedViewerControl),
        new FrameworkPropertyMetadata((double)1, FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(OnZoomChanged)
        ));

    private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
        return;

      EnhancedViewerControl enhancedViewerControl = (EnhancedViewerControl)d;
      double fZoom = (double)e.NewValue;
      // Zero, negative and infinite factors are not passed to the preview control, but the Zoom
      // property still holds the rejected value.
      if (fZoom <= 0 || double.IsInfinity(fZoom))
        return;

      // Comparing with the control's current zoom stops a loop. SetZoom raises ZoomChanged, whose
      // handler writes Zoom back, and that write must not call SetZoom again.
      if (enhancedViewerControl._previewControl.GetZoom(LlZoomMode.Normal) != fZoom)
        enhancedViewerControl._previewControl.SetZoom(LlZoomMode.Normal, fZoom);
    }


    public double Zoom
    {
      get { return (double)GetValue(ZoomProperty); }
      set { SetValue(ZoomProperty, value); }
    }


    public static readonly DependencyProperty CurrentPageProperty =
        DependencyProperty.Register("CurrentPage", typeof(int), typeof(EnhancedViewerControl),
        new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(OnCurrentPageChanged)
        ));


    private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
        return;

      EnhancedViewerControl enhancedViewerControl = (EnhancedViewerControl)d;
      // With no pages loaded the value is ignored, but the property still keeps whatever was
      // assigned.
      if (enhancedViewerControl.PageCount == 0)
        return;

      int nPage = (int)e.NewValue;
      // Values from 0 through PageCount are shown directly. Anything outside is clamped by setting
      // CurrentPage again, which re-enters this callback with an in-range value. With PageCount 5,
      // setting 9 becomes 5 and shows index 4, and setting -2 becomes 1.
      if (nPage >= 0 && nPage <= enhancedViewerControl.PageCount)
      {
        enhancedViewerControl.DisplayPage(nPage);
        return;
      }

      if (nPage < 0)
      {
        if (enhancedViewerControl.PageCount > 0)
          enhancedViewerControl.CurrentPage = 1;
      }
      else
        enhancedViewerControl.CurrentPage = enhancedViewerControl.PageCount;
    }


    public int CurrentPage
    {
      get { return (int)GetValue(CurrentPageProperty); }
      set { SetValue(CurrentPageProperty, value); }
    }


    public static readonly DependencyProperty ShowThumbnailsProperty =
        DependencyProperty.Register("ShowThumbnails", typeof(bool), typeof(EnhancedViewerControl),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(OnShowThumbnailsChanged)
        ));


    private static void OnShowThumbnailsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
        return;

      EnhancedViewerControl enhancedViewerControl = (EnhancedViewerControl)d;
      enhancedViewerControl._previewControl.ShowThumbnails = (bool)e.NewValue;
    }

    public bool ShowThumbnails
    {
      get { return (bool)GetValue(ShowThumbnailsProperty); }
      set { SetValue(ShowThumbnailsProperty, value); }
    }


    public static readonly DependencyProperty ShowToolBarProperty =
        DependencyProperty.Register("ShowToolBar", typeof(bool), typeof(EnhancedViewerControl),
        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(OnShowToolbarChanged)
        ));


    private static void OnShowToolbarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
        return;

      EnhancedViewerControl enhancedViewerControl = (EnhancedViewerControl)d;
      enhancedViewerControl._previewControl.ShowToolbar = (bool)e.NewValue;
    }

    public bool ShowToolBar
    {
      get { return (bool)GetValue(ShowToolBarProperty); }
      set { SetValue(ShowToolBarProperty, value); }
    }
    #endregion

    #region FileName Dependency Property & Event

    public static readonly RoutedEvent FileNameChangedEvent = EventManager.RegisterRoutedEvent("FileNameChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EnhancedViewerControl));
    public event RoutedEventHandler FileNameChanged
    {
      add { AddHandler(FileNameChangedEvent, value); }
      remove { RemoveHandler(FileNameChangedEvent, value); }
    }

    public static readonly DependencyProperty FileNameProperty =
      DependencyProperty.Register("FileName", typeof(string), typeof(EnhancedViewerControl),
      new FrameworkPropertyMetadata(null,
        FrameworkPropertyMetadataOptions.AffectsRender,
        new PropertyChangedCallback(OnFileNameChanged)));

    /// <summary>
    /// Sets and creates the view for the passed (property) file name.
    /// </summary>
    private static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      EnhancedViewerControl enhancedViewerControl = (EnhancedViewerControl)d;
      // A null FileName becomes an empty string, which InitDocument treats as "clear the preview".
      var fileName = (e.NewValue == null) ? string.Empty : e.NewValue.ToString();
      enhancedViewerControl.InitDocument(fileName);

      // Raise an event on which clients can subscribe to
      RoutedEventArgs newEventArgs = new RoutedEventArgs(EnhancedViewerControl.FileNameChangedEvent);
      // FileNameChanged is raised after every change, including when the file was missing or
      // failed to load.
      enhancedViewerControl.RaiseEvent(newEventArgs);
    }

    public string FileName
    {
      get { return (string)GetValue(FileNameProperty); }
      set { SetValue(FileNameProperty, value); }
    }
    #endregion // DependencyProperty(/Event)

    #region Public API
    /// <summary>
    /// PageCount is a plain property, not a dependency property, and raises no change notification.
    /// Bindings do not see updates.
    /// </summary>
    public int PageCount
    {
      get { return pageCount; }
    }


    public ListLabelPreviewControl PreviewControl => _previewControl;


    /// <summary>
    /// Displays the file open dialog and sets the property based on chosen file.
    /// </summary>
    public void ShowOpenDialog()
    {
      this.FileOpen(null, null);

    }


    /// <summary>
    /// Displays the save dialog and saves the current project.
    /// </summary>
    public void ShowExportDialog()
    {
      _previewControl.SaveAs();
    }


    /// <summary>
    /// Displays the print dialog and prints the current project.
    /// </summary>
    public void ShowPrintDialog()
    {
      this.FilePrint(null, null);
    }


    /// <summary>
    /// Sets the zoom to a factor that allows a page to be zoomed to "fit width"
    /// </summary>
    public void FitToWidth()
    {
      this.FitWidth(null, null);
    }


    /// <summary>
    /// Sets the zoom to a factor that allows a page to be zoomed to "fit height"
    /// </summary>
    public void FitToHeight()
    {
      this.FitHeight(null, null);
    }
    #endregion // Public API

    #region XAML Event Handling
    public event PropertyChangedEventHandler PropertyChanged;


    /// <summary>
    /// Creates the standard PropertyChangedEventArgs for the passed in property 
    /// </summary>
    /// <param name="propName">The property that should be reported as changed</param>
    protected void OnPropertyChanged(string propName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
      }
    }


    /// <summary>
    /// Used for commands (command bindings) that rely on a loaded Layout or Project (report). To enable the command you just need to set 
    /// e.CanExecute to true as is done in this function. If you need additional criteria you can implement and combine them here.
    /// </summary>
    void ContentRelatedCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Print, export and both fit commands are always enabled, whether or not a document is
      // loaded.
      e.CanExecute = true;
    }


    /// <summary>
    /// Wrapping current command execution in method and passing it to Execute event of the command object using C#.
    /// This function is called if the command ShowPrintDialogCommand is executed (because no handlers force a different handling of the event)
    /// </summary>
    void ShowPrintDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      ShowPrintDialog();
    }


    /// <summary>
    /// Gets the RoutedUICommand for the "Print" command to bind it to a button or MenuItem in XAML like:
    /// <Button Command="{x:Static Reporting:EnhancedViewerControl.ShowPrintDialogCommand}" Content="Print"/>
    /// </summary>
    public static RoutedUICommand ShowPrintDialogCommand
    {
      get
      {
        // The command is created on first access and then cached, so every binding and the
        // constructor share one instance together with its Ctrl+P gesture.
        if (showPrintDialogCommand == null) //Note that this member can never be globally accessed before the initialization of the class!
        {
          InputGestureCollection inputs = new InputGestureCollection();
          inputs.Add(new KeyGesture(Key.P, ModifierKeys.Control));
          showPrintDialogCommand = new RoutedUICommand("ShowPrintDialogCommand", "ShowPrintDialogCommand", typeof(EnhancedViewerControl), inputs);
        }
        return showPrintDialogCommand;
      }
    }


    /// <summary>
    /// Wrapping current command execution in method and passing it to Execute event of the command object using C#.
    /// This function is called if the command ShowOpenDialogCommand is executed (because no handlers force a different handling of the event)
    /// </summary>
    void ShowOpenDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      ShowOpenDialog();
    }


    /// <summary>
    /// Gets the RoutedUICommand for the "Import" command to bind it to a button or MenuItem in XAML like:
    /// <Button Command="{x:Static Reporting:EnhancedViewerControl.ShowOpenDialogCommand}" Content="Open File"/>
    /// </summary>
    public static RoutedUICommand ShowOpenDialogCommand
    {
      get
      {
        if (showOpenDialogCommand == null) //Note that this member can never be globally accessed before the initialization of the class!
        {
          InputGestureCollection inputs = new InputGestureCollection();
          inputs.Add(new KeyGesture(Key.O, ModifierKeys.Control));
          showOpenDialogCommand = new RoutedUICommand("ShowOpenDialogCommand", "ShowOpenDialogCommand", typeof(EnhancedViewerControl), inputs);
        }
        return showOpenDialogCommand;
      }
    }


    /// <summary>
    /// Wrapping current command execution in method and passing it to Execute event of the command object using C#.
    /// This function is called if the command ShowExportDialogCommand is executed (because no handlers force a different handling of the event)
    /// </summary>
    void ShowExportDialogCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      ShowExportDialog();
    }


    /// <summary>
    /// Gets the RoutedUICommand for the "SaveAs" command to bind it to a button or MenuItem in XAML like:
    /// <Button Command="{x:Static Reporting:EnhancedViewerControl.ShowExportDialogCommand}" Content="Export"/>
    /// </summary>
    public static RoutedUICommand ShowExportDialogCommand
    {
      get
      {
        if (showExportDialogCommand == null) //Note that this member can never be globally accessed before the initialization of the class!
        {
          InputGestureCollection inputs = new InputGestureCollection();
          inputs.Add(new KeyGesture(Key.E, ModifierKeys.Control));
          showExportDialogCommand = new RoutedUICommand("ShowExportDialogCommand", "ShowExportDialogCommand", typeof(EnhancedViewerControl), inputs);
        }
        return showExportDialogCommand;
      }
    }


    /// <summary>
    /// Wrapping current command execution in method and passing it to Execute event of the command object using C#.
    /// This function is called if the command FitToWidthCommand is executed (because no handlers force a different handling of the event)
    /// </summary>
    void FitToWidthCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      FitToWidth();
    }


    /// <summary>
    /// Gets the RoutedUICommand for the "FitWidth" command to bind it to a button or MenuItem in XAML like:
    /// <Button Command="{x:Static Reporting:EnhancedViewerControl.FitToWidthCommand}" Content="Fit To Width"/>
    /// </summary>
    public static RoutedUICommand FitToWidthCommand
    {
      get
      {
        if (fitToWidthCommand == null) //Note that this member can never be globally accessed before the initialization of the class!
        {
          // No input gesture is registered, so this command has no keyboard shortcut unless a
          // caller adds one.
          fitToWidthCommand = new RoutedUICommand("FitToWidthCommand", "FitToWidthCommand", typeof(ListLabelViewerControl));
        }
        return fitToWidthCommand;
      }
    }


    /// <summary>
    /// Wrapping current command execution in method and passing it to Execute event of the command object using C#.
    /// This function is called if the command FitToHeightCommand is executed (because no handlers force a different handling of the event)
    /// </summary>
    void FitToHeightCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      FitToHeight();
    }


    /// <summary>
    /// Gets the RoutedUICommand for the "FitHeight" command to bind it to a button or MenuItem in XAML like:
    /// <Button Command="{x:Static Reporting:EnhancedViewerControl.FitToHeightCommand}" Content="FitToHeight"/>
    /// </summary>
    public static RoutedUICommand FitToHeightCommand
    {
      get
      {
        if (fitToHeightCommand == null) //Note that this member can never be globally accessed before the initialization of the class!
        {
          // No input gesture is registered, so this command has no keyboard shortcut unless a
          // caller adds one.
          fitToHeightCommand = new RoutedUICommand("FitToHeightCommand", "FitToHeightCommand", typeof(ListLabelViewerControl));
        }
        return fitToHeightCommand;
      }
    }
    #endregion // Event Handling

    #region Preview control handling
    void CleanUp()
    {
      // An empty file name unloads the current document from the preview control.
      _previewControl.FileName = string.Empty;
    }


    void InitDocument(string fileName)
    {
      // A null, empty or missing file clears the preview instead of throwing. The FileName
      // property keeps the requested value either way.
      if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
      {
        CleanUp();
        return;
      }

      try
      {
        _previewControl.FileName = fileName;
      }
      catch (IOException)
      {
        CleanUp();
        return;
      }

      this.isInitializing = true;
      // pageCount is read right after loading and refreshed on every Progress event, because the
      // page count can still grow while the file is being read.
      this.pageCount = _previewControl.PageCount;

      // The change callback only runs when the value actually changes. Reloading while CurrentPage
      // is already 1 therefore does not go through OnCurrentPageChanged.
      this.CurrentPage = 1;
      this.DisplayPage(1);
      this.Zoom = 1d;
    }


    void DisplayPage(int page)
    {
      // CurrentPage counts from 1 while the preview control counts from 0, so page 3 of the
      // property is index 2 here.
      _previewControl.CurrentPage = page - 1;    // Zero based page index!
    }


    /// <summary>
    /// Shows an open dialog to let the user open a file in the control. Try to request this form
    /// context-free in a wider context within the preview control to get rid of the arguments,
    /// as in the code practice of List &amp; Label controls, there is no situation that relies on
    /// the input parameters sender and e. However they are still named and used in the parameter
    /// list to better highlight the fact that those arguments are currently obsolete.
    /// </summary>
    void FileOpen(object sender, RoutedEventArgs e)
    {
      CommonDialog commonDialog = new CommonDialog();
      commonDialog.InitialDirectory = Directory.GetCurrentDirectory();
      commonDialog.DefaultExtension = ".ll";
      FilterEntry llPreviewQueryFilterFileEntry = new FilterEntry("List & Label Preview (.ll)", "*.ll");
      commonDialog.Filter.Add(llPreviewQueryFilterFileEntry);
      if (commonDialog.ShowOpen())
        this.FileName = commonDialog.FileName;
    }


    /// <summary>
    /// Shows the printing dialog to print the currently loaded document.
    /// </summary>
    void FilePrint(object sender, RoutedEventArgs e)
    {
      this._previewControl.PrintAllPages(true);
    }


    void FitWidth(object sender, RoutedEventArgs e)
    {
      // The zoom that results is reported through ZoomChanged, which updates the Zoom property.
      this._previewControl.SetZoom(LlZoomPredefined.PageWidth);
    }


    void FitHeight(object sender, RoutedEventArgs e)
    {
      // The zoom that results is reported through ZoomChanged, which updates the Zoom property.
      this._previewControl.SetZoom(LlZoomPredefined.PageFull);
    }



    /// <summary>
    /// This routine handles the most irritating problem when initializing the LLPreview control. As far
    /// as possible try to reduce this routine to a minimum. It is important to call this function only
    /// once. Placing this initialization within the constructor is <b>highly not allowed</b>. DO NOT TOUCH!
    /// </summary>
    void LLPreviewControl_SizeChanged(object sender, EventArgs e)
    {
      // isInitializing is set only after a document loads successfully and is cleared here, so
      // this block runs at most once per loaded document. It waits for the first size change with
      // a non-zero width and height.
      if (this.isInitializing == true && this._previewControl.Height != 0 && this._previewControl.Width != 0) // Not during XAML preview designer session
      {
        this.isInitializing = false;
        this.Zoom = 1;
        RaiseEvent(new RoutedEventArgs(ListLabelViewerControl.FileNameChangedEvent));
      }
    }


    void LLPreviewControl_PageChanged(object sender, ListLabelPreviewControl.PageChangedEventArgs e)
    {
      if (e.NewIndex < 0)
        return;
      // Converts the control's zero-based index back to the 1-based CurrentPage. The callback then
      // calls DisplayPage with the same index, so the round trip does not move the page. Negative
      // indexes are ignored.
      this.CurrentPage = e.NewIndex + 1;
    }
    #endregion

    #region IDisposable support (using the currently recommended disposable pattern)
    private bool disposed = false;

    // Implement IDisposable.
    public void Dispose()
    {
      Dispose(true);
      // The finalizer is skipped because everything has already been released above.
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!disposed)
      {
        // If disposing equals true, dispose all managed and unmanaged resources.
        if (disposing)
        {
          // Dispose managed resources.
          handle?.Dispose();
          _previewControl.Dispose();
        }

        disposed = true;
      }
    }
    #endregion
  }
}
