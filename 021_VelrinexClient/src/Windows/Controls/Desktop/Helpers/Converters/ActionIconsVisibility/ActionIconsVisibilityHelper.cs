/*
 * Holds seven boolean flags for action icons: Hide/Allow pairs for add-new, edit and delete, plus
 * a single HideAttachObject. It notifies bindings through PropertyChangedBase when a flag changes.
 * Every setter follows the same compare, store, notify sequence, so listeners hear only about real
 * changes.
 */
using Velrinex.Client.Windows.Controls.Helpers;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.ActionIconsVisibility;

public class ActionIconsVisibilityHelper : PropertyChangedBase
{
    private bool _hideAddNew = false;
    public bool HideAddNew
    {
        get { return _hideAddNew; }
        set
        {
            // Returning early when the value is unchanged stops repeated assignments of the same
            // value from raising change notifications; every setter below uses the same guard.
            if (_hideAddNew == value) return;
            _hideAddNew = value;
            OnPropertyChanged();
        }
    }

    private bool _allowAddNew = false;
    public bool AllowAddNew
    {
        get { return _allowAddNew; }
        set
        {
            if (_allowAddNew == value) return;
            _allowAddNew = value;
            OnPropertyChanged();
        }
    }

    private bool _hideEdit = false;
    public bool HideEdit
    {
        get { return _hideEdit; }
        set
        {
            if (_hideEdit == value) return;
            _hideEdit = value;
            OnPropertyChanged();
        }
    }

    private bool _allowEdit = false;
    public bool AllowEdit
    {
        get { return _allowEdit; }
        set
        {
            if (_allowEdit == value) return;
            _allowEdit = value;
            OnPropertyChanged();
        }
    }

    private bool _hideDelete = false;
    public bool HideDelete
    {
        get { return _hideDelete; }
        set
        {
            if (_hideDelete == value) return;
            _hideDelete = value;
            OnPropertyChanged();
        }
    }

    private bool _allowDelete = false;
    public bool AllowDelete
    {
        get { return _allowDelete; }
        set
        {
            if (_allowDelete == value) return;
            _allowDelete = value;
            OnPropertyChanged();
        }
    }

    private bool _hideAttachObject = false;
    public bool HideAttachObject
    {
        get { return _hideAttachObject; }
        set
        {
            if (_hideAttachObject == value) return;
            _hideAttachObject = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Nothing is initialized here; every flag starts as false from its field initializer.
    /// </summary>
    public ActionIconsVisibilityHelper()
    {
        
    }
}
