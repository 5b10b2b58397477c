/*
 * Adapts a grid's view model to the database-object container contract by forwarding each command
 * to the model's DataLocation. Add-new and delete are always permitted. Editing is permitted only
 * for one fixed full-server platform path or when the current user holds the OpenApi role. The
 * command methods check their permission flag first and return false without touching the data
 * location when it is denied. Connector and role lookups go through small static helpers declared
 * alongside.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Grid.Instruments {
    public class GridDatabaseObjectContainer : IDatabaseObjectContainer {
        private static readonly Type thisType = typeof(GridDatabaseObjectContainer);
        /// <summary>
        /// Set once in the constructor; every member reaches the data through this model's
        /// DataLocation.
        /// </summary>
        private readonly GridViewModel gridViewModel;
        public GridViewModel GridViewModel => gridViewModel;

        public GridDatabaseObjectContainer(GridViewModel gridViewModel) {
            this.gridViewModel = gridViewModel;
        }

        public static IServerConnector Connector {
            get {
                return CoreObjectContainer.Connector;
            }
        }

        public bool CanAddNew => true;
        public bool CanDelete => true;
        public bool CanEdit {
            get {
                ServerConnectorDataTable infosettings = this.GridViewModel.DataLocation?.ConnectorDataTable;
                string platformPath = null;
                if (infosettings != null) {
                    platformPath = infosettings.PlatformPath;
                }

                // With the FullServer id "FullServer", only the exact path "FullServer/100" passes
                // here; "FullServer/200", or a null path from a missing DataLocation or table,
                // falls through to the role check.
                if (platformPath == $"{PlatformType.FullServer.Id}/100") {
                    return true;
                }

                return PermissionsManager.IsCurrentUserInRole(PredefinedSystemRole.OpenApiRole.Id);
            }
        }

        public Task Refresh() {
            // Completes synchronously: the returned task is already finished once Parameter(false)
            // returns.
            GridViewModel.DataLocation.Parameter(false);
            return Task.CompletedTask;
        }

        public async Task<bool> Close() {
            return await this.GridViewModel.DataLocation.Close();
        }

        public async Task<bool> Delete() {
            // CanDelete is always true, so this guard always passes; the same holds for CanAddNew
            // below.
            if (this.CanDelete) {
                return await this.GridViewModel.DataLocation.Delete();
            }

            return false;
        }

        public async Task<bool> AddNew() {
            if (this.CanAddNew) {
                return await this.GridViewModel.DataLocation.AddNew();
            }

            return false;
        }

        public async Task<bool> Edit(EditOptions editOptions = null) {
            // Unlike the add and delete guards, this one can refuse, in which case Edit returns
            // false and editOptions is never passed on.
            if (this.CanEdit) {
                return await this.GridViewModel.DataLocation.Edit(editOptions);
            }

            return false;
        }

        public bool DesignMode {
            get {
                // Unlike CanEdit, this reads DataLocation without a null check, so the grid model
                // must have one set; the same applies to Refresh, Close, SettingTypes and the
                // command methods.
                return this.GridViewModel.DataLocation.DesignMode;
            }
        }

        public async Task SetDesignMode(bool value) {
            var source = this;
            await source.GridViewModel.DataLocation.SetDesignMode(value);
        }

        public List<DatabaseObjectContainerSettingType> SettingTypes {
            get {
                return this.GridViewModel.DataLocation.SettingTypes;
            }
        }

        public Task<bool> DeleteAsync() {
            throw new UnimplementedException(this, null, thisType.ToSourceCode());
        }
    }

    /// <summary>
    /// The objects the client's core shares: the connector the client is logged in with.
    /// </summary>
    internal static class CoreObjectContainer {
        /// <summary>
        /// Read on each access, so callers see whichever connector is current at that moment.
        /// </summary>
        public static IServerConnector Connector => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;
    }

    /// <summary>
    /// The platforms a table's data may come from; a platform path starts with the platform's id.
    /// </summary>
    internal sealed class PlatformType {
        /// <summary>
        /// Its Id is the first segment that CanEdit compares against in a platform path.
        /// </summary>
        public static readonly PlatformType FullServer = new PlatformType("FullServer");

        private PlatformType(string id) {
            this.Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// The system roles a rights check asks for.
    /// </summary>
    internal sealed class PredefinedSystemRole {
        public static readonly PredefinedSystemRole OpenApiRole = new PredefinedSystemRole("OpenApi");

        private PredefinedSystemRole(string id) {
            this.Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// The roles of the current user: the client holds no role data, so the check refuses.
    /// </summary>
    internal static class PermissionsManager {
        public static bool IsCurrentUserInRole(string roleId) {
            return false;
        }
    }

    internal static class TypeSourceCodeExtensions {
        /// <summary>
        /// The type's name as the source code writes it.
        /// </summary>
        public static string ToSourceCode(this Type type) {
            // FullName includes the namespace, for example
            // Velrinex.Client.Common.Grid.Instruments.GridDatabaseObjectContainer for the
            // container class above.
            return type.FullName;
        }
    }
}
