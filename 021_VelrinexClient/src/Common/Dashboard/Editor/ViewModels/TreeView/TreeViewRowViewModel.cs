using System.Runtime.CompilerServices;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;

/// <summary>
/// Base for tree rows. Setters that change the row model call NotifyModelUpdated so the bound
/// editor sees each change.
/// </summary>
public abstract class TreeViewRowViewModel : ModelBase
{
    private TreeViewRowModel _rowModel;
    private IServerConnector _connector;
    private DatabaseObjectModel _databaseObjectModel;
    /// <summary>
    /// Plain setter with no notification; Id and ParentId read through this, so it must be set
    /// before they are used.
    /// </summary>
    public TreeViewRowModel RowModel
    {
        get => this._rowModel;
        set => this._rowModel = value;
    }
    public IServerConnector Connector
    {
        get => this._connector;
        set => this._connector = value;
    }
    public DatabaseObjectModel SelectedDatabaseObject
    {
        get => this._databaseObjectModel;
        set => this._databaseObjectModel = value;
    }

    public string Id
    {
        get => this.RowModel.Id;
        set
        {
            this.RowModel.Id = value;
            this.NotifyModelUpdated();
        }
    }
    /// <summary>
    /// The parent link is stored as an id, not a reference, so the tree is rebuilt from Id and
    /// ParentId pairs.
    /// </summary>
    public string ParentId
    {
        get => this.RowModel.ParentId;
        set
        {
            this.RowModel.ParentId = value;
            this.NotifyModelUpdated();
        }
    }

    /// <summary>
    /// Takes the stored row model as this row's model; the typed RowModel of each row kind reads it.
    /// </summary>
    public void FromModel(TreeViewRowModel model)
    {
        this.RowModel = model;
    }

    /// <summary>
    /// Tells the bound editor that the row model changed through the calling property.
    /// </summary>
    protected void NotifyModelUpdated([CallerMemberName] string propertyName = null)
    {
        this.OnPropertyChanged(propertyName);
    }
}
