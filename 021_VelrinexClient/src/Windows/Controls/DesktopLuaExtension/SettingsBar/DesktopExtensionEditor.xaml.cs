/*
 * Editor control code-behind that exposes its data context as a typed view model and focuses the
 * name box on load.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar;

public partial class DesktopExtensionEditor : UserControl
{
    public Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel.DesktopExtensionEditorViewModel? ViewModel
    {
        // Yields null, not an exception, when DataContext is unset or holds another type.
        get => DataContext as Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel.DesktopExtensionEditorViewModel;
        set => DataContext = value;
    }

    private void OnLoaded(object? sender, RoutedEventArgs routedEventArgs)
    {
        TextBoxName.Focus();
    }
}
