/*
 * Minimal surface a Lua extension host offers: its desktop parent, the selected GUID strings and
 * an asynchronous refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

public interface ILuaExtensionContainerCore {
    IParent Desktop { get; }

    List<string> SelectedGuids { get; }

    Task Refresh(bool forceRefresh);
}
