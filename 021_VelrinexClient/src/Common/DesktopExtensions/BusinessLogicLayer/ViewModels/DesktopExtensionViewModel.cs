/*
 * Presents a desktop extension model to WPF bindings. Path, Caption and Name read and write
 * straight through the wrapped model and raise a property-change notification when set. PathColor,
 * LocalizedCaption and Tooltip are worked out from the model each time they are read. Click
 * behavior and a command are held as assignable members for the menu that shows the extension.
 */
using System;
using System.Windows.Media;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Windows.ControlsV2.Common;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels
{
  public partial class DesktopExtensionViewModel : ViewModelBase
  {
    #region Fields

    private string _guid;
    private bool _active;
    private DesktopExtensionModel _model;

    private Action _clickAction;

    #endregion

    /// <summary>
    /// A view model for the given extension; its wrappers read and write the model.
    /// </summary>
    public DesktopExtensionViewModel(DesktopExtensionModel model)
    {
      // The model is not checked here; Path, Caption, Name and PathColor dereference it, so
      // reading them with a null model throws.
      _model = model;
    }

    #region Properties

    public string Guid
    {
      get => _guid;
      private set
      {
        _guid = value;
      }
    }

    public bool Active
    {
      get { return _active; }
      set { _active = value; }
    }

    public DesktopExtensionModel Model
    {
      get => _model;
      set
      {
        // Swapping the model changes what every pass-through property returns, and no change
        // notification is raised here.
        _model = value;
      }
    }

    public string Path
    {
      get => Model.Path;
      set
      {
        Model.Path = value;
        OnPropertyChanged(nameof(Path));
      }
    }

    public Brush PathColor
    {
      get
      {
        // A model without a color falls back to light gray.
        if (Model.PathColor != null) return Model.PathColor.ToBrush();
        return Brushes.LightGray;
      }
    }

    public string LocalizedCaption
    {
      get
      {
        // Looked up afresh on every read from the current Caption.
        return Program.Localized(Caption);
      }
    }

    public string Caption
    {
      get => Model.Caption;
      set
      {
        Model.Caption = value;
        OnPropertyChanged(nameof(Caption));
      }
    }

    public string Name
    {
      get => Model.Name;
      set
      {
        Model.Name = value;
        OnPropertyChanged(nameof(Name));
      }
    }

    /// <summary>
    /// The text a menu item shows as its tooltip for this extension: the localized caption.
    /// </summary>
    public string Tooltip => LocalizedCaption;

    public Action ClickAction
    {
      get => _clickAction;
      set { _clickAction = value; }
    }
    #endregion

    public override string ToString()
    {
      // Prints the model's raw color, not PathColor's gray fallback, so a missing color shows as
      // empty.
      return $"Name: {Name}, Caption: {Caption}, Path: {Path}, Color: {Model.PathColor}";
    }

    /// <summary>
    /// The command a menu entry of the extension runs.
    /// </summary>
    public System.Windows.Input.ICommand ExecuteCommand { get; set; }
  }
}
