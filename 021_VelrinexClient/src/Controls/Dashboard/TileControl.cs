/*
 * Defines a dashboard tile on top of the DevExpress layout Tile, exposing its commands, model and
 * identifying text as bindable dependency properties. Assigning a new TileModel triggers a refresh
 * when the model is a RefreshableTileViewModel. A Delete/Edit context menu forwards clicks to the
 * DeleteTile and EditTile events, and the menu's DataContext is cleared before either event is
 * raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard
{
  public class TileControl : Tile
  {
    /// <summary>
    /// The class only stores the three command properties; it never executes them itself.
    /// </summary>
    public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register("ClickCommand",
      typeof(RelayCommand),
      typeof(TileControl),
      new PropertyMetadata());

    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register("DeleteCommand",
      typeof(RelayCommand),
      typeof(TileControl),
      new PropertyMetadata());

    public static readonly DependencyProperty EditCommandProperty = DependencyProperty.Register("EditCommand",
      typeof(RelayCommand),
      typeof(TileControl),
      new PropertyMetadata());

    public static readonly DependencyProperty GroupHeaderProperty = DependencyProperty.Register("GroupHeader",
      typeof(string),
      typeof(TileControl),
      new PropertyMetadata());

    /// <summary>
    /// Guid and TileName use private property identifiers, so outside code reaches them only
    /// through the public CLR wrappers.
    /// </summary>
    private static readonly DependencyProperty GuidProperty = DependencyProperty.Register("Guid",
      typeof(string),
      typeof(TileControl),
      new PropertyMetadata());

    public static readonly DependencyProperty IsFlowBreakProperty = DependencyProperty.Register("IsFlowBreakTile",
      typeof(bool),
      typeof(TileControl),
      new PropertyMetadata());

    /// <summary>
    /// The callback fires on every new value, including null, and InvalidateTileModel decides
    /// whether anything happens.
    /// </summary>
    public static readonly DependencyProperty TileModelProperty = DependencyProperty.Register("TileModel",
      typeof(object),
      typeof(TileControl),
      new PropertyMetadata((d, e) =>
      {
        if (d is TileControl tile) tile.InvalidateTileModel(e);
      }));

    private static readonly DependencyProperty TileNameProperty = DependencyProperty.Register("TileName",
      typeof(string),
      typeof(TileControl),
      new PropertyMetadata());

    public RelayCommand EditCommand
    {
      get => (RelayCommand)GetValue(EditCommandProperty);
      set => SetValue(EditCommandProperty, value);
    }

    public RelayCommand DeleteCommand
    {
      get => (RelayCommand)GetValue(DeleteCommandProperty);
      set => SetValue(DeleteCommandProperty, value);
    }

    public RelayCommand ClickCommand
    {
      get => (RelayCommand)GetValue(ClickCommandProperty);
      set => SetValue(ClickCommandProperty, value);
    }

    public object TileModel
    {
      get => GetValue(TileModelProperty);
      set => SetValue(TileModelProperty, value);
    }

    public bool IsFlowBreak
    {
      get => (bool)GetValue(IsFlowBreakProperty);
      set => SetValue(IsFlowBreakProperty, value);
    }

    public string TileName
    {
      get => (string)GetValue(TileNameProperty);
      set => SetValue(TileNameProperty, value);
    }

    public string Guid
    {
      get => (string)GetValue(GuidProperty);
      set => SetValue(GuidProperty, value);
    }

    public string GroupHeader
    {
      get => (string)GetValue(GroupHeaderProperty);
      set => SetValue(GroupHeaderProperty, value);
    }

    public event RoutedEventHandler DeleteTile;

    public event RoutedEventHandler EditTile;


    /// <summary>
    /// Returns null instead of the base Tile's calculated brush, so the tile supplies no computed
    /// background of its own.
    /// </summary>
    protected override System.Windows.Media.Brush GetCalculatedBackground()
    {
      return null;
    }

    /// <summary>
    /// Builds a new menu on every call, so calling it again replaces the earlier menu and its
    /// handlers. Delete is added before Edit, which sets their order in the menu.
    /// </summary>
    private void CreateContextMenu()
    {
      var contextMenu = new ContextMenu();

      var menuItemDel = new MenuItem { Header = "Delete" };

      var menuItemEdit = new MenuItem { Header = "Edit" };

      menuItemDel.Click += DeleteMenuItemOnClick;
      menuItemEdit.Click += EditMenuItemOnClick;

      contextMenu.Items.Add(menuItemDel);
      contextMenu.Items.Add(menuItemEdit);

      if (contextMenu.Items.Count > 0) this.ContextMenu = contextMenu;
    }

    /// <summary>
    /// Raises EditTile with the same routed args unless a handler has already marked them handled.
    /// Any exception, including one from an EditTile subscriber, is logged at Error level and not
    /// rethrown.
    /// </summary>
    private void EditMenuItemOnClick(object sender, RoutedEventArgs e)
    {
#pragma warning disable ECS0900
#pragma warning disable ECS6510
      try
      {
        if (this.ContextMenu != null)
        {
          if (this.ContextMenu.DataContext != null)
          {
            this.ContextMenu.DataContext = null;
          }
        }

        if (e.Handled.Equals(false)) EditTile?.Invoke(this, e);
      }
      catch (Exception ex)
      {
        this.Log(ex, null, false, LogLevel.Error);
      }
    }
#pragma warning restore ECS0900
#pragma warning restore ECS6510

    /// <summary>
    /// Follows the same steps as the edit handler but has no try/catch, so an exception from a
    /// DeleteTile subscriber propagates out of the menu click.
    /// </summary>
    private void DeleteMenuItemOnClick(object sender, RoutedEventArgs eventArgs)
    {
      if (this.ContextMenu != null)
        if (this.ContextMenu.DataContext != null)
        {
          this.ContextMenu.DataContext = null;
        }

      if (eventArgs.Handled.Equals(false)) DeleteTile?.Invoke(this, eventArgs);
    }


    /// <summary>
    /// For example, setting TileModel to a RefreshableTileViewModel executes its RefreshCommand
    /// with false, while null or any other type returns without doing anything.
    /// </summary>
    private void InvalidateTileModel(DependencyPropertyChangedEventArgs args)
    {
      if (!(args.NewValue is RefreshableTileViewModel viewModel)) return;

      viewModel.RefreshCommand.Execute(false);
    }

    /// <summary>
    /// Applies the same DataContext clearing as the click handlers, and leaves a menu that has no
    /// DataContext unchanged.
    /// </summary>
    private void OnLoaded(object s, EventArgs a)
    {
      if (this.ContextMenu != null)
        if (this.ContextMenu.DataContext != null)
          this.ContextMenu.DataContext = null;
    }
  }
}
