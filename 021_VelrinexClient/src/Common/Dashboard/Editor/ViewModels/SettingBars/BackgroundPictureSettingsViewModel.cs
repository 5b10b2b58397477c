using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.Dashboard.Editor;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Enumerables;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using BitmapFrame = System.Windows.Media.Imaging.BitmapFrame;
using FormatConvertedBitmap = System.Windows.Media.Imaging.FormatConvertedBitmap;
using JpegBitmapEncoder = System.Windows.Media.Imaging.JpegBitmapEncoder;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public class BackgroundPictureSettingsViewModel : ModelBase
{
    private object _selectedItem;
    private bool _restartVelrinexVisible = false;
    private bool _restartVelrinexVisible2 = false;
    private bool _logoutVelrinexVisible = false;
    private readonly ObservableCollection<ComboBoxItemWrapper> _availableEmailSettings = new()
    {
        new ComboBoxItemWrapper(LocalizationResource.TimeRange_NoRefresh, "nix"),
        new ComboBoxItemWrapper(LocalizationResource.TimeRange_AllTime, "en"),
        new ComboBoxItemWrapper(LocalizationResource.TimeRange_LastYear, "de"),
        new ComboBoxItemWrapper(LocalizationResource.TimeRange_LastMonth, "dk"),
    };
    private readonly ObservableCollection<ComboBoxItemWrapper<RoundedBorderSize>> _availableCornerRadiusSettings = new()
    {
        new ComboBoxItemWrapper<RoundedBorderSize>(CommonResource.None, RoundedBorderSize.None),
        new ComboBoxItemWrapper<RoundedBorderSize>(CommonResource.Normal, RoundedBorderSize.Normal),
        new ComboBoxItemWrapper<RoundedBorderSize>(CommonResource.Big, RoundedBorderSize.Big)
    };
    public BackgroundPictureSettingsViewModel()
    {
        // The handler is attached to the shared settings collection and is never detached here, so
        // the collection keeps this view model alive.
        Report.Current.Settings.Background.FileNames.CollectionChanged += NotifyCurrentBackgroundNameChanged;
    }

    #region Public Properties
    public int LayerSpace { get => Report.Current.Settings.BackgroundLayerSpace; set { Report.Current.Settings.BackgroundLayerSpace = value; Report.Current.Save(); OnPropertyChanged(); } }
    public int ItemSpace { get => Report.Current.Settings.BackgroundItemSpace; set { Report.Current.Settings.BackgroundItemSpace = value; Report.Current.Save(); OnPropertyChanged(); } }

    public object SelectedItem { get => _selectedItem; set { _selectedItem = value; OnPropertyChanged(); } }
    /// <summary>
    /// Only paths whose files still exist are listed, so entries deleted on disk drop out without
    /// being removed from the settings.
    /// </summary>
    public IEnumerable<string> BackgroundFileNames => Report.Current.Settings.Background.FileNames.Where(File.Exists);

    public int RefreshMinutes
    {
        get => Report.Current.Settings.Background.RefreshMinutes;
        // The setting is saved before listeners are told, so handlers of RefreshMinutesChanged
        // read the new value.
        set { Report.Current.Settings.Background.RefreshMinutes = value; Report.Current.Save(); OnRefreshMinutesChanged(new RoutedEventArgs()); OnPropertyChanged();  }
    }
     public bool ShowLogviewer { get => Report.Current.Settings.ShowPowerVelrinexLogViewer;
         // The log viewer change only takes effect after a restart, so the restart hint is shown
         // on every set, even to the same value.
         set { Report.Current.Settings.ShowPowerVelrinexLogViewer = value; Report.Current.Save(); OnPropertyChanged(); RestartVelrinexVisible = true; } }
     public bool RestartVelrinexVisible { get => _restartVelrinexVisible; set { _restartVelrinexVisible = value; OnPropertyChanged();  } }
     public bool RestartVelrinexVisible2 { get => _restartVelrinexVisible2; set { _restartVelrinexVisible2 = value; OnPropertyChanged();  } }

     public bool TapiEnabled { get => Report.Current.Settings.TapiEnabled;
         // Telephony changes use a separate restart flag so their hint can be shown apart from the
         // log viewer one.
         set { Report.Current.Settings.TapiEnabled = value; Report.Current.Save(); OnPropertyChanged(); RestartVelrinexVisible2 = true; } }
     public string TapiOnServer { get => Report.Current.Settings.TapiOnServer;
         set { Report.Current.Settings.TapiOnServer = value; Report.Current.Save(); OnPropertyChanged(); RestartVelrinexVisible2 = true; } }

    public bool LogoutVelrinexVisible { get => _logoutVelrinexVisible; set { _logoutVelrinexVisible = value; OnPropertyChanged(); } }

    public ObservableCollection<ComboBoxItemWrapper> AvailableEmailSettings => _availableEmailSettings;
    public ComboBoxItemWrapper SelectedEmailSetting
    {
        get
        {
            try
            {
                // An unmatched stored value makes First throw; the catch then falls back to the
                // first entry, "nix".
                return AvailableEmailSettings.Where(x => Equals(x.Value, Report.Current.Settings.EmailSettings)).First();
            }
            catch
            {
                return AvailableEmailSettings.First();
            }
        }
        set
        {
            Report.Current.Settings.EmailSettings = (value.Value);
            Report.Current.Save();
            OnPropertyChanged();
        }
    }

    public ObservableCollection<ComboBoxItemWrapper<RoundedBorderSize>> AvailableCornerRadiusSettings => _availableCornerRadiusSettings;
    public ComboBoxItemWrapper<RoundedBorderSize> CornerRounding
    {
        get
        {
            try
            {
                // Same fallback as the email setting: an unknown rounding value shows as None.
                return AvailableCornerRadiusSettings.Where(x => x.Value == Report.Current.Settings.CornerRounding).First();
            }
            catch
            {
                return AvailableCornerRadiusSettings.First();
            }
        }
        set
        {
            Report.Current.Settings.CornerRounding = value.Value;
            Report.Current.Save();
            OnPropertyChanged();
            // Corner rounding needs a logout to apply, so the logout hint is raised after saving.
            LogoutVelrinexVisible = true;
        }
    }

    public IEnumerable<ColorWrapper> AvailableColors => PowerReportColors.Items.OrderBy(c => c.Name);
    public ColorWrapper BackgroundColor
    {
        // The stored int is cast to TileColor without a range check, so any stored number yields a
        // wrapper.
        get => new ColorWrapper{ Type = (TileColor)Report.Current.Settings.BackgroundColor};
        set
        {
            Report.Current.Settings.BackgroundColor = (int)value.Type;
            Report.Current.Save();
            OnPropertyChanged();
        }
    }

    public double MenuOpacity
    {
        get => Report.Current.Settings.MenuOpacityValue;
        set
        {
            Report.Current.Settings.MenuOpacityValue = value;
            Report.Current.Save();
            OnPropertyChanged();
        }
    }

    public double ScaleX { get => Report.Current.Settings.ScaleXValue;
        set
        {
            Report.Current.Settings.ScaleXValue = value;
            Report.Current.Save();
            OnPropertyChanged();
        }
    }
    public double ScaleY { get => Report.Current.Settings.ScaleYValue;
        set
        {
            Report.Current.Settings.ScaleYValue = value;
            Report.Current.Save();
            OnPropertyChanged();
        }
    }

    public double TabWidth
    {
        get => Report.Current.Settings.TabWidth;
        set
        {
            Report.Current.Settings.TabWidth = value;
            Report.Current.Save();
            OnPropertyChanged();
            // Listeners receive null as event args, not a RoutedEventArgs.
            TabWidthChanged?.Invoke(this, null);
        }
    }
    #endregion
    public event RoutedEventHandler BackgroundChanged;
    protected virtual void OnBackgroundChanged(RoutedEventArgs e)
    {
        BackgroundChanged?.Invoke(this, e);
    }

    public event RoutedEventHandler RefreshMinutesChanged;
    protected virtual void OnRefreshMinutesChanged(RoutedEventArgs e)
    {
        RefreshMinutesChanged?.Invoke(this, e);
    }

    public event RoutedEventHandler TabWidthChanged;

    public void SetCurrentServerForTAPI(string server)
    {
        TapiOnServer = server;
    }

    public void SaveBackground(string fileName)
    {
        if (File.Exists(fileName) == false)
            return;

        // The temp name is fixed, so every saved background reuses the same path; only the
        // extension of the source varies, e.g. "photo.png" gives "locTempPowerReport.jpg.png". A
        // second save overwrites the first file and the list keeps a single entry per extension.
        string temp = Path.Combine(AssemblyDirectory.Location, "locTempPowerReport.jpg") + Path.GetExtension(fileName);
        // The old copy is removed first so a stale picture never survives if encoding fails part
        // way.
        if (File.Exists(temp))
            File.Delete(temp);

        BitmapImage bitmapImage = new BitmapImage(new Uri(fileName));
        // OnLoad reads the whole file into memory, so the source file is not held open after
        // loading.
        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        var bitmap = bitmapImage;

        // With no DestinationFormat set, the conversion keeps the source pixel format; the result
        // is what gets encoded.
        var result = new FormatConvertedBitmap();
        result.BeginInit();
        result.Source = bitmap;
        result.EndInit();

        PixelFormat pixelFormat = result.Format;
        // Integer division drops partial bytes, so formats under 8 bits per pixel give zero bytes
        // per pixel and an empty buffer. Example: 1920 wide at 32 bits gives 4 bytes per pixel and
        // a stride of 7680.
        int bytesPerPixel = pixelFormat.BitsPerPixel / 8;
        int stride = result.PixelWidth * bytesPerPixel;
        var pixels = new byte[result.PixelHeight * stride];
        // Retrieving Bits in the bitmap.
        result.CopyPixels(pixels, stride, 0);

        // FileMode.Create truncates any existing file at this path, so the JPEG always starts from
        // an empty file.
        var stream = new FileStream(temp, FileMode.Create);
        try
        {
            // Exporting bitmap as jpeg on to file system.
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(result));
            encoder.Save(stream);
        }
        finally
        {
            // Closing in finally releases the file handle even when encoding throws, so the next
            // save can delete the file.
            if (stream != null) stream.Close();
        }

        // Because the path is fixed, it is only added once; later saves rewrite the same file and
        // just raise BackgroundChanged.
        if (!Report.Current.Settings.Background.FileNames.Contains(temp))
        {
            Report.Current.Settings.Background.FileNames.Add(temp);
            Report.Current.Save();
        }
        OnBackgroundChanged(new RoutedEventArgs());
    }

    public void ClearPictures()
    {
        // BackgroundFileNames already filters on File.Exists; the second check narrows the gap if
        // a file vanishes between the two.
        foreach (var tempFile in BackgroundFileNames.Where(File.Exists))
            File.Delete(tempFile);
        // The list is cleared even when a delete fails before it is reached, since an exception
        // stops the method first.
        Report.Current.Settings.Background.FileNames.Clear();
        Report.Current.Save();
        OnBackgroundChanged(new RoutedEventArgs());
    }

    internal void UnregisterFromCollection()
    {
        if (SelectedItem == null)
            return;
        // The entry is only dropped from the settings; the file itself stays on disk.
        Report.Current.Settings.Background.FileNames.Remove(SelectedItem.ToString());
        Report.Current.Save();
    }

    private void NotifyCurrentBackgroundNameChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs a)
    {
        OnPropertyChanged(nameof(BackgroundFileNames));
    }
}
