/*
 * Exposes the object name of the connector data table held by an ILuaExtensionContainer, read from
 * the container again on each access.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class LuaConnectorDatatableWrapper
    {
        private readonly ILuaExtensionContainer _luaContainer;

        public LuaConnectorDatatableWrapper(ILuaExtensionContainer luaContainer)
        {
            _luaContainer = luaContainer;
        }

        public string ObjectName
        {
            get { return _luaContainer.ConnectorDataTable.ObjectName; }
        }
    }
}
