/*
 * Holds the editable state of one desktop extension for a settings editor and raises a change
 * notice whenever a property is set, so a view can bind to it. Name, Path, PathColor, LuaScript
 * and Caption read and write straight through to the current Model, so Model has to be set before
 * any of them is used. Load either fetches a stored extension from the server through Connector
 * when editing, or creates a blank model tied to DatabaseObjectGuid. Save then writes Model back
 * through Connector.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel;

public class DesktopExtensionEditorViewModel : ModelBase
{
    public IServerConnector Connector
    {
        get => _Connector;
        set
        {
            _Connector = value;
            OnPropertyChanged(nameof(Connector));
        }
    }

    public DesktopExtensionModel Model
    {
        get => model;
        set
        {
            model = value; 
            OnPropertyChanged(nameof(Model));
        }
    }

    public bool OpenForEdit
    {
        get => openForEdit;
        set
        {
            openForEdit = value;
            OnPropertyChanged(nameof(OpenForEdit));
        }
    }

    public string EditableExtensionName
    {
        get => editableExtensionName;
        set
        {
            editableExtensionName = value;
            OnPropertyChanged(nameof(EditableExtensionName));
        }
    }

    public string DatabaseObjectGuid
    {
        get => databaseObjectGuid;
        set
        {
            databaseObjectGuid = value;
            OnPropertyChanged(nameof(DatabaseObjectGuid));
        }
    }

    /// <summary>
    /// These forwarding properties dereference Model directly, so reading or writing them while
    /// Model is null throws a NullReferenceException.
    /// </summary>
    public string Name
    {
        get => Model.Name;
        set
        {
            Model.Name = value;
            OnPropertyChanged(nameof(Name));
        }
    }
    
    public string Path
    {
        get => Model.Path;
        set
        {
            Model.Path = value;
            OnPropertyChanged(nameof(Path));
        }
    }
 
    public ColorWrapper PathColor
    {
        get => Model.PathColor;
        set
        {
            Model.PathColor = value;
            OnPropertyChanged(nameof(PathColor));
        }
    }
    
    /// <summary>
    /// Computed on every read, so each binding access calls GetAvailableTileBackgrounds again
    /// rather than reusing a stored list.
    /// </summary>
    public IEnumerable<ColorWrapper> AvailableColors => ColorWrapper.GetAvailableTileBackgrounds();
    
    public string LuaScript
    {
        get => Model.LuaScript;
        set
        {
            Model.LuaScript = value;
            OnPropertyChanged(nameof(LuaScript));
        }
    }
    
    public string Caption
    {
        get => Model.Caption;
        set
        {
            Model.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }
    
    private IServerConnector _Connector;
    private bool openForEdit;
    private string editableExtensionName;
    private DesktopExtensionModel model;
    private string databaseObjectGuid;

    private async Task Load()
    {
        // Fetches from the server only when editing and the current model already carries the
        // requested name; e.g. OpenForEdit true, EditableExtensionName "Alpha" and Model.Name
        // "Alpha" fetch "Alpha" for DatabaseObjectGuid.
        if (Connector != null && OpenForEdit && !string.IsNullOrEmpty(EditableExtensionName) && Model.Name == EditableExtensionName)
        {
            var model = await DesktopExtensionModel.GetExtensionByName(Connector, EditableExtensionName, DatabaseObjectGuid);
            // Setting through the property swaps in the fetched model and raises one change notice
            // for Model; the forwarding properties raise none of their own here.
            Model = model;
            return;
        }

        // Otherwise an existing model is kept, and with no guid nothing is created, so Model can
        // stay null.
        if (Model != null || string.IsNullOrEmpty(DatabaseObjectGuid)) return;
        Model = new DesktopExtensionModel() { DatabaseObjectGuid = DatabaseObjectGuid };
    }

    internal async Task Save()
    {
        // Save is called on Model directly, so Model must be set first.
        await Model.Save(Connector, false);
    } 
}
