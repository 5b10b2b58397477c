/*
 * Backs a settings panel by exposing user preferences from the LocalSettings singleton as bindable
 * properties. Most setters write the value, save the settings at once and raise property change.
 * Some setters also turn on flags that tell the view a restart or logout is needed, or raise
 * events so other parts can react to a new refresh interval, tab width or background. Background
 * pictures are re-encoded as JPEG into a fixed file name beside the assembly and kept in the saved
 * path list. The handler hooked in the constructor turns that list's change events into updates of
 * BackgroundFileNames.
 */
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.Dashboard.Editor;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Enumerables;
using System;
using Velrinex.Client.Windows.Basics;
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
    /// <summary>
    /// Holds whatever the view selects; UnregisterFromCollection removes the path equal to its
    /// ToString text.
    /// </summary>
    private object _selectedItem;
    /// <summary>
    /// These flags are only ever set to true here, never reset, so a hint stays visible once shown.
    /// </summary>
    private bool _restartVelrinexVisible = false;
    private bool _restartVelrinexVisible2 = false;
    private bool _logoutVelrinexVisible = false;
    /// <summary>
    /// The SelectedEmailSetting getter matches the saved EmailSetting against these Value strings.
    /// </summary>
    private readonly ObservableCollection<ComboBoxItemWrapper> _availableEmailSettings = new()
    {
        new ComboBoxItemWrapper(DashboardTexts.TimeRangeNoRefresh, "nix"),
        new ComboBoxItemWrapper(DashboardTexts.TimeRangeAllTime, "en"),
        new ComboBoxItemWrapper(DashboardTexts.TimeRangeLastYear, "de"),
        new ComboBoxItemWrapper(DashboardTexts.TimeRangeLastMonth, "dk"),
    };
    private readonly ObservableCollection<ComboBoxItemWrapper<RoundedBorderSize>> _availableCornerRadiusSettings = new()
    {
        new ComboBoxItemWrapper<RoundedBorderSize>(DashboardTexts.CornerRoundingNone, RoundedBorderSize.None),
        new ComboBoxItemWrapper<RoundedBorderSize>(DashboardTexts.CornerRoundingNormal, RoundedBorderSize.Normal),
        new ComboBoxItemWrapper<RoundedBorderSize>(DashboardTexts.CornerRoundingHigh, RoundedBorderSize.High)
    };
    public BackgroundPictureSettingsViewModel()
    {
        // Hooks the shared path collection, so any add, remove or clear, from here or elsewhere,
        // refreshes the bound file list.
        LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.CollectionChanged += NotifyCurrentBackgroundNameChanged;
    }

    #region Public Properties
    /// <summary>
    /// Each write is persisted immediately through Save before the change is announced.
    /// </summary>
    public int LayerSpace { get => LocalSettings.Instance.Settings.LayerSpace; set { LocalSettings.Instance.Settings.LayerSpace = value; LocalSettings.Instance.Save(); OnPropertyChanged(); } }
    public int ItemSpace { get => LocalSettings.Instance.Settings.ItemSpace; set { LocalSettings.Instance.Settings.ItemSpace = value; LocalSettings.Instance.Save(); OnPropertyChanged(); } }

    public object SelectedItem { get => _selectedItem; set { _selectedItem = value; OnPropertyChanged(); } }
    /// <summary>
    /// Filtered on every enumeration: paths whose file is gone are hidden but stay in the saved
    /// list.
    /// </summary>
    public IEnumerable<string> BackgroundFileNames => LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Where(File.Exists);

    public int RefreshMinutes
    {
        get => LocalSettings.Instance.Settings.BackgroundSettings.RotateMinute;
        // RefreshMinutesChanged fires after the save and before the property change notification,
        // with a fresh RoutedEventArgs.
        set { LocalSettings.Instance.Settings.BackgroundSettings.RotateMinute = value; LocalSettings.Instance.Save(); OnRefreshMinutesChanged(new RoutedEventArgs()); OnPropertyChanged();  }
    }
     public bool ShowLogviewer { get => LocalSettings.Instance.Settings.ShowLogviewer;
         // The logviewer switch sets the first restart flag; the TAPI settings below set the
         // second one instead.
         set { LocalSettings.Instance.Settings.ShowLogviewer = value; LocalSettings.Instance.Save(); OnPropertyChanged(); RestartVelrinexVisible = true; } }
     public bool RestartVelrinexVisible { get => _restartVelrinexVisible; set { _restartVelrinexVisible = value; OnPropertyChanged();  } }
     public bool RestartVelrinexVisible2 { get => _restartVelrinexVisible2; set { _restartVelrinexVisible2 = value; OnPropertyChanged();  } }

     public bool TapiEnabled { get => LocalSettings.Instance.Settings.TapiEnabled;
         set { LocalSettings.Instance.Settings.TapiEnabled = value; LocalSettings.Instance.Save(); OnPropertyChanged(); RestartVelrinexVisible2 = true; } }
     public string TapiOnServer { get => LocalSettings.Instance.Settings.TapiOnServer;
         set { LocalSettings.Instance.Settings.TapiOnServer = value; LocalSettings.Instance.Save(); OnPropertyChanged(); RestartVelrinexVisible2 = true; } }

    public bool LogoutVelrinexVisible { get => _logoutVelrinexVisible; set { _logoutVelrinexVisible = value; OnPropertyChanged(); } }

    public ObservableCollection<ComboBoxItemWrapper> AvailableEmailSettings => _availableEmailSettings;
    public ComboBoxItemWrapper SelectedEmailSetting
    {
        get
        {
            try
            {
                // First throws when no item matches the saved value, for example an unlisted or
                // null setting, and the catch falls back to the first entry without rewriting the
                // stored setting.
                return AvailableEmailSettings.Where(x => Equals(x.Value, LocalSettings.Instance.Settings.EmailSetting)).First();
            }
            catch
            {
                return AvailableEmailSettings.First();
            }
        }
        set
        {
            LocalSettings.Instance.Settings.EmailSetting = (value.Value);
            LocalSettings.Instance.Save();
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
                // Same fallback as the email setting: an unmatched stored value shows the first
                // entry, which is None.
                return AvailableCornerRadiusSettings.Where(x => x.Value == LocalSettings.Instance.Settings.CornerRounding).First();
            }
            catch
            {
                return AvailableCornerRadiusSettings.First();
            }
        }
        set
        {
            LocalSettings.Instance.Settings.CornerRounding = value.Value;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
            // A corner rounding change also shows the logout hint.
            LogoutVelrinexVisible = true;
        }
    }

    /// <summary>
    /// Re-sorted by ToString text each time the property is read.
    /// </summary>
    public IEnumerable<ColorWrapper> AvailableColors => ColorWrapper.GetAvailableTileBackgrounds().OrderBy(c => c.ToString());
    public ColorWrapper BackgroundColor
    {
        // Builds a new wrapper on every read by casting the stored int to TileColor; the setter
        // casts back to int for storage.
        get => new ColorWrapper{ Type = (TileColor)LocalSettings.Instance.Settings.MenuBackgroundColor};
        set
        {
            LocalSettings.Instance.Settings.MenuBackgroundColor = (int)value.Type;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
        }
    }

    public double MenuOpacity
    {
        get => LocalSettings.Instance.Settings.MenuOpacity;
        set
        {
            LocalSettings.Instance.Settings.MenuOpacity = value;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
        }
    }

    public double ScaleX { get => LocalSettings.Instance.Settings.ScaleX;
        set
        {
            LocalSettings.Instance.Settings.ScaleX = value;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
        }
    }
    public double ScaleY { get => LocalSettings.Instance.Settings.ScaleY;
        set
        {
            LocalSettings.Instance.Settings.ScaleY = value;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
        }
    }

    public double TabWidth
    {
        get => LocalSettings.Instance.Settings.TabWidth;
        set
        {
            LocalSettings.Instance.Settings.TabWidth = value;
            LocalSettings.Instance.Save();
            OnPropertyChanged();
            // Raised with null event args, after the save and the property notification.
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
        // Goes through the TapiOnServer setter, so it also saves and sets RestartVelrinexVisible2.
        TapiOnServer = server;
    }

    public void SaveBackground(string fileName)
    {
        // A missing source file is ignored silently, with no save and no event.
        if (File.Exists(fileName) == false)
            return;

        // Target is the assembly folder plus the fixed name with the source extension appended;
        // "sky.png" gives "locTempPowerReport.jpg.png". Sources with the same extension always map
        // to the same file, so a new picture replaces the previous one.
        string temp = Path.Combine(Path.GetDirectoryName(typeof(BackgroundPictureSettingsViewModel).Assembly.Location), "locTempPowerReport.jpg") + Path.GetExtension(fileName);
        if (File.Exists(temp))
            File.Delete(temp);

        BitmapImage bitmapImage = new BitmapImage(new Uri(fileName));
        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
        var bitmap = bitmapImage;

        // Wraps the decoded image; its Format decides the pixel size used to size the buffer
        // below.
        var result = new FormatConvertedBitmap();
        result.BeginInit();
        result.Source = bitmap;
        result.EndInit();

        PixelFormat pixelFormat = result.Format;
        // Worked sizes: an 800 by 600 image at 32 bits per pixel gives 4 bytes per pixel, a stride
        // of 3200 and a 1,920,000 byte buffer.
        int bytesPerPixel = pixelFormat.BitsPerPixel / 8;
        int stride = result.PixelWidth * bytesPerPixel;
        var pixels = new byte[result.PixelHeight * stride];
        // Retrieving Bits in the bitmap.
        result.CopyPixels(pixels, stride, 0);

        // The stream is closed in the finally block even when encoding throws, so the file handle
        // is released.
        var stream = new FileStream(temp, FileMode.Create);
        try
        {
            // Exporting bitmap as jpeg on to file system.
            var encoder = new JpegBitmapEncoder();
            // A single frame taken from the converted bitmap is encoded as JPEG.
            encoder.Frames.Add(BitmapFrame.Create(result));
            encoder.Save(stream);
        }
        finally
        {
            if (stream != null) stream.Close();
        }

        // The Contains check keeps the reused temp path from being listed twice; saving again over
        // the same file only raises BackgroundChanged.
        if (!LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Contains(temp))
        {
            LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Add(temp);
            LocalSettings.Instance.Save();
        }
        // Raised on every successful save, including overwrites of a path that was already listed.
        OnBackgroundChanged(new RoutedEventArgs());
    }

    public void ClearPictures()
    {
        // Deletes the file behind every listed path that still exists, then empties the list,
        // which triggers the collection handler and refreshes BackgroundFileNames.
        foreach (var tempFile in BackgroundFileNames.Where(File.Exists))
            File.Delete(tempFile);
        LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Clear();
        LocalSettings.Instance.Save();
        OnBackgroundChanged(new RoutedEventArgs());
    }

    internal void UnregisterFromCollection()
    {
        // With nothing selected the saved list is left unchanged.
        if (SelectedItem == null)
            return;
        // Removes only the entry from the saved list; the file stays on disk, and a path that is
        // not listed is simply not removed.
        LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Remove(SelectedItem.ToString());
        LocalSettings.Instance.Save();
    }

    private void NotifyCurrentBackgroundNameChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs a)
    {
        // Only raises the notification; bindings re-read the getter, which filters the current
        // paths again.
        OnPropertyChanged(nameof(BackgroundFileNames));
    }
}
