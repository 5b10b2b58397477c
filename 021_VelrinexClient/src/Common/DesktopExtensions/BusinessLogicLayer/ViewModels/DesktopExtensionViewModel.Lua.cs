using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels
{
  public partial class DesktopExtensionViewModel
  {
    /// <summary>
    /// Binds the extension's click to its Lua script, run in the given container (LuaHelper.CreateClickActionForExtension):
    /// afterwards ClickAction starts the script.
    /// </summary>
    public void SetupLuaCallbacksFor(ILuaExtensionContainer container, DesktopExtensionModel extension)
    {
      ClickAction = LuaHelper.CreateClickActionForExtension(container, extension);
    }
  }
}
