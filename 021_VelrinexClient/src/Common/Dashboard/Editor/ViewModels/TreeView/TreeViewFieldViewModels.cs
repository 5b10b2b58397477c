/*
 * Editor view models for tree-view field rows that keep their values in a row model held by the
 * base view model. Each setter writes to that model and then calls NotifyModelUpdated. The
 * variable-tree variants wrap the row's display field in a new TileFieldViewModel on each read,
 * passing along the row's selected object model and the connector. They also cache a
 * TreeViewOriginalField, which is dropped whenever the row model or the display field is replaced.
 * The typed RowModel properties cast the stored model, so a model of another kind reads as null
 * and the other properties then throw.
 */
using System.ComponentModel;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;

/// <summary>
/// Adds the variable display field and the object model of the variable-tree row to the second
/// field value inherited from its base.
/// </summary>
public class TreeViewFieldWithValue2ModelWithVarTreeViewViewModel : TreeViewFieldWithValue2ViewModel
{
    /// <summary>
    /// Hides the base property, so assigning here also drops the cached original field. An
    /// assignment made through a base-typed reference sets the model without that reset.
    /// </summary>
    public new TreeViewFieldWithValue2ModelWithVarTreeView RowModel
    {
        get => base.RowModel as TreeViewFieldWithValue2ModelWithVarTreeView;
        set
        {
            base.RowModel = value;
            this.originalField = null;
        }
    }

    /// <summary>
    /// Cache behind OriginalField. Null means it is rebuilt on the next read.
    /// </summary>
    private TreeViewOriginalField originalField;

    /// <summary>
    /// The variable display field as the row holds it, made on first read and made anew when the
    /// row model or the display field is replaced.
    /// </summary>
    public TreeViewOriginalField OriginalField => this.originalField ??= new TreeViewOriginalField(this.RowModel?.VariableDisplayField);

    public TileFieldViewModel VariableDisplayField
    {
        get
        {
            // A new wrapper is built on every read, so two reads never return the same instance.
            // Apply a new field through the setter.
            var tileFieldViewModel = new TileFieldViewModel();
            tileFieldViewModel.TileFieldModel = this.RowModel.VariableDisplayField;
            tileFieldViewModel.BaseDatabaseObjectModel = this.RowModel.SelectedObjectModel;
            tileFieldViewModel.Connector = this.Connector;
            return tileFieldViewModel;
        }
        set
        {
            // Unlike the sibling class, a null value is not ignored here and throws on TileFieldModel.
            this.RowModel.VariableDisplayField = value.TileFieldModel;
            // Reset after storing, so the next OriginalField read wraps the new display field
            // rather than the old one.
            this.originalField = null;
            this.NotifyModelUpdated();
        }
    }

    public DatabaseObjectModel SelectedObjectModel
    {
        get => this.RowModel.SelectedObjectModel;
        set
        {
            // The object model is not cached, so no reset is needed here. The next
            // VariableDisplayField read picks it up.
            this.RowModel.SelectedObjectModel = value;
            this.NotifyModelUpdated();
        }
    }
}

public class TreeViewFieldWithValue2ViewModel : TreeViewFieldViewModel
{
    public TreeViewFieldWithValue2Model RowModel
    {
        get => base.RowModel as TreeViewFieldWithValue2Model;
        set => base.RowModel = value;
    }

    /// <summary>
    /// Stored on the row model as is, with no conversion or type check.
    /// </summary>
    public object FieldValue2
    {
        get => this.RowModel.FieldValue2;
        set
        {
            this.RowModel.FieldValue2 = value;
            this.NotifyModelUpdated();
        }
    }
}

public class TreeViewFieldWithVarTreeViewViewModel : TreeViewFieldViewModel
{
    public TreeViewFieldModelWithVarTreeView RowModel
    {
        get => base.RowModel as TreeViewFieldModelWithVarTreeView;
        set
        {
            base.RowModel = value;
            this.originalField = null;
        }
    }

    private TreeViewOriginalField originalField;

    /// <summary>
    /// The variable display field as the row holds it, made on first read and made anew when the
    /// row model or the display field is replaced.
    /// </summary>
    public TreeViewOriginalField OriginalField => this.originalField ??= new TreeViewOriginalField(this.RowModel?.VariableDisplayField);

    public TileFieldViewModel VariableDisplayField
    {
        get
        {
            var tileFieldViewModel = new TileFieldViewModel();
            tileFieldViewModel.TileFieldModel = this.RowModel.VariableDisplayField;
            tileFieldViewModel.BaseDatabaseObjectModel = this.RowModel.SelectedObjectModel;
            tileFieldViewModel.Connector = this.Connector;
            return tileFieldViewModel;
        }
        set
        {
            // A null wrapper leaves the row, the cache and the notification untouched.
            if (value == null) return;
            this.RowModel.VariableDisplayField = value.TileFieldModel;
            this.originalField = null;
            this.NotifyModelUpdated();
        }
    }

    public DatabaseObjectModel SelectedObjectModel
    {
        get => this.RowModel.SelectedObjectModel;
        set
        {
            this.RowModel.SelectedObjectModel = value;
            this.NotifyModelUpdated();
        }
    }
}
