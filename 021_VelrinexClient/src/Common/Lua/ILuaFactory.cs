/*
 * Creates a Lua engine bound to a connector, a desktop object and a tile name.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.Lua;

public interface ILuaFactory {
    ILuaEngine Create(IServerConnector connector, object desktop, string tileName);
}
