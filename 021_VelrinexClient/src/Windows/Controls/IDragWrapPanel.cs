/*
 * Exposes a single settable FrameworkElement through the Element property.
 */
using System.Windows;


namespace Velrinex.Client.Windows.Controls
{
	public interface IDragWrapPanel
	{
		FrameworkElement Element { get; set; }
	}
}
