/*
 * Exposes an ILuaExtensionContainer through a narrower surface: its name, a refresh, a close, and
 * a connector table wrapper built over the same container.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class LuaExtensionContainerWrapper
    {
        private readonly ILuaExtensionContainer _extensionContainer;
        private readonly LuaConnectorDatatableWrapper _luaConnectorTableWrapper;

        public LuaConnectorDatatableWrapper ConnectorDataTable
        {
            get => _luaConnectorTableWrapper;
        }

        public string ObjectName => _extensionContainer.ObjectName;

        public void Refresh()
        {
            // Always passes false, so callers of this wrapper cannot choose the container's
            // refresh flag.
            _extensionContainer.Refresh(false);
        }

        public void Close()
        {
            _extensionContainer.Close();
        }
    

        public LuaExtensionContainerWrapper(ILuaExtensionContainer extensionContainer)
        {
            _extensionContainer = extensionContainer;
            // Built once here, so ConnectorDataTable returns the same wrapper instance on every
            // read.
            _luaConnectorTableWrapper = new LuaConnectorDatatableWrapper(extensionContainer);
        }
    }
}
