/*
 * Offers to attach a barcode to the displayed record. A grid handles this through its own
 * SetBarCode. Otherwise, except on dashboards and only while no edit is in progress, the method
 * builds the barcode text, asks the user to confirm, attaches the barcode and reloads. Failures
 * are logged and shown in a message box instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer

{
    private async Task RunExtensionEventAsync()
    {
        await ExtensionHost.RaiseEventAsync("<string 204162>");
    }

    /// <summary>
    /// Returns true only after the user confirmed and the barcode was attached. The grid path and a
    /// declined prompt return false.
    /// </summary>
    private async Task<bool> AddBarCodeEvent()
    {
        this.LogDebug("<string 217386>", null, "<string 77510>");
        bool added = false;
        if (Content is VelrinexGrid velrinexGrid)
        {
            await velrinexGrid.SetBarCode();
        }
        else if (!(Content is VelrinexDashboard) && EditMode == eDataSetEditMode.None)
        {
            try
            {
                string message = string.Empty;
                string bcValue = string.Empty;
                string title = string.Empty;
                string msg = string.Empty;
                // GetBarCode fills all four strings by ref, but only message is used here,
                // appended to the confirmation question.
                GetBarCode(Connector, ConnectorDataTable.ObjectType, ref message, ref bcValue, ref title, ref msg);
                if (VelrinexMessageBox.Show(Properties.Resources.AddBarCodeQuestion + message, MessageBoxButton.YesNo, MessageBoxImage.Question, null, topmost: true) != MessageBoxResult.Yes)
                {
                    return added;
                }

                await AddBarCodeToObjectAsync(ConnectorDataTable, CurrentDataTable);
                isDragging = true;
                // Because added is set before ReloadAsync, a reload failure still returns true
                // after the error message is shown.
                added = true;
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                this.LogError(ex, "<string 77510>");
                VelrinexMessageBox.Show(Properties.Resources.AddBarCodeError + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, topmost: true);
            }
        }

        return added;
    }
}
