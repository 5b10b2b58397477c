/*
 * Contract for showing a loading indicator in a tab and collapsing it again, optionally for a
 * given UIElement.
 */
using System.Windows;

namespace Velrinex.Client.Windows.Basics;

public interface ISpinningWheelContainer
{
	void ShowLoadingInTab();

	void CollapseLoadingInTab(UIElement control = null);
}
