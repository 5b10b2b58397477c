/*
 * Lets Lua scripts work with a database object presenter by passing each member through to the
 * given view model and its platform-specific patch. The container stores no presenter data of its
 * own, apart from a cached Lua factory. Refresh updates the active work menu first, then awaits
 * the platform refresh. Close returns the view model's own result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Velrinex.Client.Common.DataLayer.ServerClasses;

using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Common.DatabaseObjectPresenter
{
    public class DatabaseObjectPresenterLuaExtensionContainer : ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        private readonly DatabaseObjectPresenterViewModelBase viewModel;

        private ILuaFactory _luaFactory;

        public DatabaseObjectPresenterViewModelBase ViewModel => viewModel;

        public DatabaseObjectPresenterLuaExtensionContainer(DatabaseObjectPresenterViewModelBase dopVm)
        {
            viewModel = dopVm;
        }

        public ILuaFactory LuaFactory
        {
            get
            {
                // The factory is created on first read and kept, so later reads return the same
                // instance.
                if (_luaFactory != null) return _luaFactory;

                var ret = new Velrinex.Client.Windows.Controls.Lua.LuaFactory();
                _luaFactory = ret;

                return ret;
            }
        }
        public IServerConnector Connector => viewModel.Connector;
        public IServerConnectorDataTable ConnectorDataTable => viewModel.DataTable;
        /// <summary>
        /// Reading Name throws NullReferenceException if the view model has no DatabaseObject.
        /// </summary>
        public string ObjectName => viewModel.DatabaseObject.Name;

        public List<string> SelectedGuids => viewModel.PlatformSpecificPatch.SelectedGuids;
        public IParent Desktop => viewModel.PlatformSpecificPatch.Desktop;

        public async Task Refresh(bool forceRefresh)
        {
            // A work menu is optional. When none is active, only the platform refresh runs.
            var workMenu = viewModel.WorkMenuActive;
            if (workMenu != null) workMenu.Refresh();

            await viewModel.PlatformSpecificPatch.Refresh(forceRefresh);
        }

        public async Task<bool> Close()
        {
            return await viewModel.Close();
        }
    }
}
