/*
 * Declares a container for database objects. It exposes read-only CanAddNew, CanEdit and CanDelete
 * flags, a design-mode toggle, and async AddNew, Edit, Delete, Close and Refresh operations.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Common.ServerConnector
{
    public interface IDatabaseObjectContainerBase
    {
        // Properties

        // CanAddNew
        bool CanAddNew { get; }

        // CanEdit
        bool CanEdit { get; }

        // CanDelete
        bool CanDelete { get; }

        // DesignMode
        bool DesignMode { get; }

        // SettingTypes
        List<DatabaseObjectContainerSettingType> SettingTypes { get; }

        // Methods

        Task SetDesignMode(bool value);

        // AddNew

        Task<bool> AddNew();

        /// <summary>
        /// editOptions defaults to null, so callers may omit it and implementations then receive
        /// null.
        /// </summary>
        Task<bool> Edit(EditOptions editOptions = null);

        Task<bool> Delete();

        Task<bool> Close();

        Task Refresh();

    }
}
