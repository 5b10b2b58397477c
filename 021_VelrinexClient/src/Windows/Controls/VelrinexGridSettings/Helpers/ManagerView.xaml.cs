using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings.Helpers;

/// <summary>
/// Interaction logic for ManagerView.xaml
/// </summary>
public partial class ManagerView : UserControl
{
  #region Constructors
  public ManagerView()
  {
    // Creates gridContent from the markup; must run before that field is used.
    this.InitializeComponent();
  }
  #endregion
}
