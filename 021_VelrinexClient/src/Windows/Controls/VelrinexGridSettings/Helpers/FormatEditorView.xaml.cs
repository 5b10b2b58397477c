/*
 * Code-behind for a user control that only loads its XAML content and adds no behavior.
 */
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings.Helpers;

/// <summary>
/// Interaction logic for FormatEditorView.xaml
/// </summary>
public partial class FormatEditorView : UserControl
{
  #region Constructors
  public FormatEditorView()
  {
    this.InitializeComponent();
  }
  #endregion
}
