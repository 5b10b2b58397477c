using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;

#nullable disable
namespace DataLoading
{
    internal partial class DataLoader
    {
        public async Task CancelEditAsync()
        {
            // Only an explicit Yes proceeds; No, Cancel or closing the box leaves the server data
            // untouched.
            if (Velrinex.Client.VelrinexMessageBox.Show(Velrinex.Client.Windows.Controls.Properties.Resources.CancelEditQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                return;

            cFields fields = new cFields();
            fields.Add("field1").Value = null;
            fields.Add("field2").Value = null;
            fields.Add("field3").Value = null;
            fields.Add("field4").Value = null;
            fields.Add("field5").Value = null;

            // The update targets only the selected records of the window's current object, so the
            // grid refresh and reload must follow it to show the cleared values.
            string objectName = mainWindow.GetActiveObjectName();
            foreach (string guid in mainWindow.GetSelectedGUIDSWithDetail())
            {
                await Connector.EditUpdateRecord(objectName, guid, fields);
            }

            VelrinexGrid grid = mainWindow.ActiveGrid;
            // A missing grid is skipped rather than failing before the reload.
            await (grid?.Refresh() ?? Task.CompletedTask);

            await mainWindow.ReloadAsync();
        }
    }
}
