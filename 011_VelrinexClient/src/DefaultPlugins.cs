/*
 * Shows a single descriptive row for a given id in a nested list box, which clears its item source
 * on dispose and changes its background through two click handlers. The row-select handler awaits
 * ShowDetailObject for the selected grid and id, then re-subscribes itself to that grid's
 * AfterSelectRow event.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client;

public partial class DefaultPlugins : PluginObject
{
    private class ChildObjectListBox : ListBox, IDetailViewDetailControl
    {
        public Task ShowData(string id)
        {
            // Clearing first means each call leaves exactly one row, never an accumulating list.
            Items.Clear();
            // Builds one colon-joined row, e.g. id "42" and Name "list" give
            // "42:ChildObjectListBox:Velrinex.Client:list".
            Items.Add(id + ":" + GetType().Name + ":" + GetType().Namespace + ":" + Name);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            ItemsSource = null;
        }

        private void OnPrimaryActionClick(object sender, RoutedEventArgs e)
        {
            Background = Brushes.LightGray;
        }

        private void OnSecondaryActionClick(object sender, RoutedEventArgs e)
        {
            Background = Brushes.White;
        }
    }

    private async void OnAfterSelectRow(object sender, GridDetailObjectEventArgs e)
    {
        await ShowDetailObject(e.Grid, e.Id);
        // Removing before re-adding keeps the handler's subscription count unchanged when it is
        // already attached, instead of growing it on every selection.
        e.Grid.AfterSelectRow -= new AfterSelectRowEventHandler(OnAfterSelectRow);
        e.Grid.AfterSelectRow += new AfterSelectRowEventHandler(OnAfterSelectRow);
    }
}
