/*
 * Extends the core Lua container with the server connector, its data table, a Lua factory and an
 * object name. It adds an asynchronous Close that yields a bool.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

public interface ILuaExtensionContainer : ILuaExtensionContainerCore {
    IServerConnector Connector { get; }

    IServerConnectorDataTable ConnectorDataTable { get; }

    ILuaFactory LuaFactory { get; }

    string ObjectName { get; }

    Task<bool> Close();
}
