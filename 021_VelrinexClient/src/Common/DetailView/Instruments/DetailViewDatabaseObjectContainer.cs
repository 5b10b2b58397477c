/*
 * Wraps the database object container that belongs to a detail view model and passes refresh,
 * close, design-mode and setting-type calls through to it. Add, delete and edit are reported as
 * unavailable, so those calls return false without reaching the inner container. The wrapper keeps
 * no state of its own besides the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Common.DetailView.Instruments;

public class DetailViewDatabaseObjectContainer : IDatabaseObjectContainer
{
    // ReSharper disable once NotAccessedField.Local
    // ReSharper disable once InconsistentlySynchronizedField
    private static readonly Type CustomControlType = typeof(DetailViewDatabaseObjectContainer);
    private readonly DetailViewViewModel _detailViewViewModel;

    public DetailViewViewModel DetailViewViewModel => _detailViewViewModel;

    public DetailViewDatabaseObjectContainer(DetailViewViewModel detailViewViewModel)
    {
        _detailViewViewModel = detailViewViewModel;
    }


    /// <summary>
    /// The current connector is read again on every access, so callers get whichever connector is
    /// current at that moment.
    /// </summary>
    public static IServerConnector Connector => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;

    /// <summary>
    /// With these flags fixed at false, AddNew and Delete return false at their guards and never
    /// call the inner container.
    /// </summary>
    public bool CanAddNew => false;

    public bool CanDelete => false;

    public bool CanEdit => false;

    public Task Refresh()
    {
        // The inner call's result is not awaited, so the returned task is already complete when
        // this method returns.
        DetailViewViewModel.DatabaseObjectContainer.Refresh();
        return Task.CompletedTask;
    }

    public async Task<bool> Close()
    {
        // The true or false result comes from the inner container unchanged.
        return await DetailViewViewModel.DatabaseObjectContainer.Close();
    }

    public async Task<bool> Delete()
    {
        if (!CanDelete)
            return false;

        return await DetailViewViewModel.DatabaseObjectContainer.Delete();
    }

    public async Task<bool> AddNew()
    {
        if (!CanAddNew)
            return false;

        return await DetailViewViewModel.DatabaseObjectContainer.AddNew();
    }

    public Task<bool> Edit(EditOptions editOptions = null)
    {
        return Task.FromResult(false);
    }

    /// <summary>
    /// The value is read from the view model's container on each get, so it follows changes made
    /// through SetDesignMode.
    /// </summary>
    public bool DesignMode => _detailViewViewModel.DatabaseObjectContainer.DesignMode;

    public async Task SetDesignMode(bool value)
    {
        await DetailViewViewModel.DatabaseObjectContainer.SetDesignMode(value);
    }

    public List<DatabaseObjectContainerSettingType> SettingTypes =>
        _detailViewViewModel.DatabaseObjectContainer.SettingTypes;

    public Task<bool> DeleteAsync()
    {
        throw new UnimplementedException(this);
    }
}
