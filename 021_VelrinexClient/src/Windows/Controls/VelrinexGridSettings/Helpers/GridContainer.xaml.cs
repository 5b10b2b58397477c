/*
 * Hosts DevExpress conditional formatting manager content, supplying a UIElement stored under the
 * resource key "Grid".
 */
using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormattingManager;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings.Helpers;

public class GridContainer : ManagerContainerBase
{
  #region Constructors
  public GridContainer()
  {
    this.DefaultStyleKey = typeof(GridContainer);
  }
  #endregion

  public UIElement? Grid { get; private set; }

  protected override object CreateContent()
  {
    // Grid stays null until this runs.
    this.Grid = (UIElement)this.Resources["Grid"];
    return this.Grid;
  }
}
