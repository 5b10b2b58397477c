/*
 * Stores a window's position and size as doubles and raises a property-change notification on
 * every assignment, so bound views and settings persistence see each update.
 */
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Windows.Wpf.Localization;

using System;
using System.Text.Json.Serialization;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics;

[Serializable]
public class NormalizedWindowSettings : PropChangedNotifier, WindowContracts.IBackgroundSettings {
  private double _left;
  private double _top;

  private double _width;
  private double _height;

  public double Left {
    get { return _left; }
    set {
      // Negative left values are clamped to zero, so setting -15 stores 0; Top, Width and Height
      // are stored unchanged.
      _left = value < 0 ? 0 : value;
      // nameof yields only the final identifier, so the notification carries the plain property
      // name "Left".
      OnPropertyChanged(nameof(LocalSettings.Instance.Settings.NormalizedWindowSettings.Left));
    }
  }
  public double Top {
    get { return _top; }
    set {
      _top = value;
      OnPropertyChanged(nameof(LocalSettings.Instance.Settings.NormalizedWindowSettings.Top));
    }
  }

  public double Width {
    get { return _width; }
    set {
      _width = value;
      OnPropertyChanged(nameof(LocalSettings.Instance.Settings.NormalizedWindowSettings.Width));
    }
  }

  public double Height {
    get { return _height; }
    set {
      _height = value;
      OnPropertyChanged(nameof(LocalSettings.Instance.Settings.NormalizedWindowSettings.Height));
    }
  }
}
