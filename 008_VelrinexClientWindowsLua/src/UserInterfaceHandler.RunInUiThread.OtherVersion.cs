/*
 * Runs Lua-facing user interface requests on the GUI thread through VApp.Gui.InvokeMethod. Values
 * produced inside the invoked delegates are stored in local variables and returned once the
 * invocation completes. The message box call is not awaited, while combo box creation blocks the
 * caller. The PDF profile is built from fixed values and serialized.
 */
using System;
using System.Drawing.Printing;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Common.Logging;
using Velrinex.Client.Common.App;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Exceptions;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Lua.Controls;
using ILuaEngine = Velrinex.Client.Common.Lua.ILuaEngine;

namespace Velrinex.Client.Windows.Lua;

public partial class UserInterfaceHandler : IUserInterface
{
    /// <inheritdoc />
    public async Task<object> RunInUiThread(LuaFunctionDelegate methodToRun, Type returnType)
    {
        // The delegate writes into this local, so it is read only after the awaited invocation has
        // finished.
        object result = null;
        await VApp.Gui.InvokeMethod(async () => { result = await methodToRun(); });
        return result;
    }


    /// <inheritdoc />
    public void MessageBoxNotSavedData(string message)
    {
        // Not awaited, so the caller returns without waiting for the user to close the warning.
        VApp.Gui.InvokeMethod(() =>
        {
            WindowManager.ShowMessageBox(message, messageBoxButton: MessageBoxButton.OK,
                messageBoxImage: MessageBoxImage.Warning);
        });
    }

    /// <inheritdoc />
    public IRadioComboBox GetNewRadioComboBox(ILuaEngine engine, object options, object textSelector, string defaultValue)
    {
        IRadioComboBox comboBox = null;
        // Blocking here lets a synchronous method hand back a control that was constructed on the
        // GUI thread.
        VApp.Gui.InvokeMethod(() =>
        {
            var rbComboBox = new LuaRadioComboBox(engine);
            rbComboBox.SetOptions(options);
            rbComboBox.SetTextSelector(textSelector);
            rbComboBox.SetSelectedText(defaultValue);
            comboBox = rbComboBox;
        }).GetAwaiter().GetResult();
        return comboBox;
    }

    /// <inheritdoc />
    public string GetPdfProfile(string profileName = null)
    {
        var settings = new ServerConnector.ObjectDesignSetting
        {
            paperSource = "(Standard)",
            printerName = PrinterSettings.InstalledPrinters[0],
            paperName = "A4",
            IsLandscape = true
        };
        return settings.Serialize();
    }
}
