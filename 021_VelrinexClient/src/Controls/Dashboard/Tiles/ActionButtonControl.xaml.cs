/*
 * Code-behind for a dashboard tile that loads its XAML content and exposes its data context as a
 * typed view model.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
	/// <summary>
	/// Interaction logic for ActionButtonControl.xaml
	/// </summary>
	public partial class ActionButtonControl
	{
		/// <summary>
		/// Null when DataContext is unset or holds another type.
		/// </summary>
		public ActionButtonViewModel? ViewModel => this.DataContext as ActionButtonViewModel;

		public ActionButtonControl()
		{
			this.InitializeComponent();
		}
	}
}
