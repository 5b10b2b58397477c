using System;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// What a dashboard's parent (a desktop page or another host) shows for the dashboard's work:
    /// a waiting indicator and modal child dialogs.
    /// </summary>
    public static class ParentExtensions
    {
        /// <summary>
        /// Runs the work while a desktop page shows its busy indicator; other parents show none.
        /// </summary>
        public static async Task ShowWaitingIndicator(this IParent parent, Func<Task> work)
        {
            if (parent is VelrinexDesktop desktop)
                await desktop.RunAsync(work, true);
            else
                await work();
        }

        /// <summary>
        /// Shows a modal dialog over the parent's window whose data context (and content) is the
        /// view model; the view comes from the view model's data template. Returns the dialog's
        /// result.
        /// </summary>
        public static Task<bool?> ShowChildDialogModalDC(this IParent parent, object viewModel)
        {
            var owner = parent as Window ?? (parent is DependencyObject element ? Window.GetWindow(element) : null) ?? Application.Current?.MainWindow;
            var dialog = new Window
            {
                Content = viewModel,
                DataContext = viewModel,
                Owner = owner,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false
            };
            return Task.FromResult(dialog.ShowDialog());
        }
    }
}
