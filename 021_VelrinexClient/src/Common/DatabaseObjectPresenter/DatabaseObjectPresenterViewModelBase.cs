/*
 * Abstract view-model base for a page that presents one database object. It holds the object, its
 * data table, its design setting and a platform-specific patch, and it raises property change
 * notifications for each. Three completion sources let other code await the first time the object,
 * the design and the patch are set. Record operations and design mode go to the abstract
 * DatabaseObjectContainer. Progress-wrapped execution goes through the patch's page manager.
 * Document check-in and check-out go to a lazily created document manager, and the commands come
 * from the presenter's own work menu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DevExpress.Mvvm;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers;
using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Helpers.Instruments;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Types;

namespace Velrinex.Client.Common.DatabaseObjectPresenter
{
  public abstract class DatabaseObjectPresenterViewModelBase : ModelBase, ILuaExtensionContainer, IDatabaseObjectContainer, IDatabaseObjectPresenterViewModelPlatformSpecificPatch
  {
    /// <summary>
    /// Names passed to OnPropertyChanged, so that change notifications and their listeners use the
    /// same strings.
    /// </summary>
    public class PropertyNames
    {
      public const string DatabaseObject = nameof(DatabaseObject);
      public const string DataTable = nameof(DataTable);
      public const string Design = nameof(Design);
      public const string PlatformSpecificPatch = nameof(PlatformSpecificPatch);
      public const string SearchText = nameof(SearchText);
      public const string WorkMenuActive = nameof(WorkMenuActive);

    }

    /// <summary>
    /// Init runs in every constructor, so each presenter creates its document manager, and starts
    /// the background check-in, before a subclass constructor body runs.
    /// </summary>
    public DatabaseObjectPresenterViewModelBase()
    {
      Init();
    }

    void Init()
    {
      // The value is discarded. Reading the property is enough to create the manager and start
      // CheckInCheckedOutDocumentsAsync.
      _ = DocumentManagerDop;
    }

    public abstract IDatabaseObjectContainer DatabaseObjectContainer { get; }

    public abstract string SelectedGuid { get; }

    /// <summary>
    /// Completed from OnDatabaseObjectSet. Callers can await it to wait for the first object to
    /// arrive.
    /// </summary>
    public readonly TaskCompletionSource<object> DatabaseObjectSetDfd = new TaskCompletionSource<object>();

    DatabaseObjectModel _databaseObject;

    public DatabaseObjectModel DatabaseObject
    {
      get => _databaseObject;
      set
      {
        // Assigning the same instance again does nothing: the hook does not run and no
        // notification is raised. A different instance with equal content still counts as a
        // change.
        if (ReferenceEquals(_databaseObject, value))
          return;

        _databaseObject = value;
        // The hook runs before PropertyChanged, so overrides see the new object before any bound
        // listener reacts.
        OnDatabaseObjectSet();
        OnPropertyChanged(PropertyNames.DatabaseObject);
      }
    }

    /// <summary>
    /// Called when <see cref="DatabaseObject"/> changed
    /// </summary>
    protected virtual void OnDatabaseObjectSet()
    {
      DatabaseObjectSetDfd.TrySetDfd(this);
    }

    ServerConnectorDataTable _dataTable;

    public ServerConnectorDataTable DataTable
    {
      get => _dataTable;
      protected set
      {
        if (ReferenceEquals(_dataTable, value))
          return;

        _dataTable = value;
        OnDataTableChanged();
        OnPropertyChanged(PropertyNames.DataTable);
      }
    }

    /// <summary>
    /// Called when <see cref="DataTable"/> changed
    /// </summary>
    protected virtual void OnDataTableChanged()
    {
    }

    public readonly TaskCompletionSource<object> DesignSetDfd = new TaskCompletionSource<object>();

    SettingObjectModel _design;

    public SettingObjectModel Design
    {
      get => _design;
      internal set
      {
        if (ReferenceEquals(_design, value))
          return;

        _design = value;
        OnDesignChanged();
        OnPropertyChanged(PropertyNames.Design);
      }
    }

    /// <summary>
    /// Called when <see cref="Design"/> changed
    /// </summary>
    protected virtual async void OnDesignChanged()
    {
      // TrySetResult completes the source only on the first design. Later changes leave it
      // completed without throwing.
      DesignSetDfd.TrySetResult(null);
      // The setter does not wait for this, because the method is async void. The reset may create
      // the own work menu through CreateOwnWorkMenu if no menu exists yet.
      await WorkMenuOwn.Reset(false);
    }

    public IServerConnector Connector => Client.Common.ServerConnector.ServerConnector.CurrentConnector;

    DatabaseObjectPresenterLuaExtensionContainer _luaExtensionContainer;

    /// <summary>
    /// Created on first use and handed this presenter. The Lua interface members, Desktop,
    /// SelectedGuids and Refresh(bool) all go through this one instance.
    /// </summary>
    public DatabaseObjectPresenterLuaExtensionContainer LuaExtensionContainer => _luaExtensionContainer ??= new DatabaseObjectPresenterLuaExtensionContainer(this);

    public readonly TaskCompletionSource<object> PlatformSpecificPatchSetDfd = new TaskCompletionSource<object>();

    IDatabaseObjectPresenterViewModelPlatformSpecificPatch _platformSpecificPatch;

    public IDatabaseObjectPresenterViewModelPlatformSpecificPatch PlatformSpecificPatch
    {
      // Reading the patch before it is set throws. DatabaseObjectPresenter, PageManager,
      // ComputerId and both ExecuteWithProgressIndicator overloads therefore throw until the
      // platform has set a patch.
      get => _platformSpecificPatch ?? throw new NullReferenceException(nameof(PlatformSpecificPatch));
      set
      {
        if (ReferenceEquals(_platformSpecificPatch, value))
          return;

        // A patch that is not resettable can go from null to a value only once. A second,
        // different value throws.
        if (!IsPlatformSpecificPatchResetable && _platformSpecificPatch != null)
          throw new InvalidOperationException(nameof(IsPlatformSpecificPatchResetable));

        _platformSpecificPatch = value;
        // Because of the check above, the non-resettable path reaches SetResult only once. The
        // resettable path uses TrySetResult, so replacing the patch later does not throw on the
        // already completed source.
        if (IsPlatformSpecificPatchResetable)
          PlatformSpecificPatchSetDfd.TrySetResult(null);
        else
          PlatformSpecificPatchSetDfd.SetResult(null);
        OnPropertyChanged(PropertyNames.PlatformSpecificPatch);
      }
    }

    protected virtual bool IsPlatformSpecificPatchResetable => false;

    string _searchText;

    /// <summary>
    /// Reads as an empty string until a search text is set, although _searchText itself stays null.
    /// </summary>
    public string SearchText => _searchText ?? string.Empty;

    public async Task SetSearchText(string value, int delayOverride = -1)
    {
      // The comparison is ordinal and is made against the raw field. Passing an empty string while
      // the field is still null therefore counts as a change and starts a search.
      if (string.Equals(_searchText, value, StringComparison.Ordinal))
        return;

      _searchText = value;
      await ApplySearchText(value, delayOverride);

      // Listeners are notified only after ApplySearchText has finished, that is, after the delayed
      // search has run or been skipped.
      OnPropertyChanged(PropertyNames.SearchText);
    }

    public int SearchTextChangedDelay { get => _searchTextChangedDelay; set => _searchTextChangedDelay = value; }

    /// <summary>
    /// Default wait passed to DelayHelper.Delay when the caller gives no override.
    /// </summary>
    int _searchTextChangedDelay = 500;

    DelayHelper _delayHelper;

    /// <summary>
    /// One helper per presenter, reused by every ApplySearchText call on it.
    /// </summary>
    public DelayHelper SearchTextChangedDelayHelper => _delayHelper ??= new DelayHelper();

    async Task ApplySearchText(string searchText, int delayOverride = -1)
    {
      // No search runs while the container is in design mode. The text has still been stored by
      // SetSearchText.
      if (DesignMode)
        return;

      // A negative override selects the configured delay, and any other value is used as given.
      // For example, -1 gives 500 with the defaults, and 0 passes 0.
      var del = delayOverride < 0 ? SearchTextChangedDelay : delayOverride;

      // The search runs only when the helper's Delay returns true. It runs inside the progress
      // indicator with exceptions not suppressed.
      if (await SearchTextChangedDelayHelper.Delay(del))
      {
        await ExecuteWithProgressIndicator(async () =>
            await OnSearchTextChangedImpl(searchText), true, false);
      }
    }

    protected abstract Task OnSearchTextChangedImpl(string searchText);

    DatabaseObjectPresenterWorkMenuBase _workMenuOwn;

    /// <summary>
    /// Own work menu.
    /// </summary>
    public DatabaseObjectPresenterWorkMenuBase WorkMenuOwn
    {
      // Built once by the subclass factory on first access, which may be the first design change
      // or a command property.
      get => _workMenuOwn ??= CreateOwnWorkMenu();
      private set => _workMenuOwn = value;
    }

    /// <summary>
    /// Create own work menue
    /// </summary>
    protected abstract DatabaseObjectPresenterWorkMenuBase CreateOwnWorkMenu();

    DatabaseObjectPresenterWorkMenuBase _workMenuActive;

    /// <summary>
    /// Active Work menu.
    /// Default is own 
    /// </summary>
    public DatabaseObjectPresenterWorkMenuBase WorkMenuActive
    {
      // With nothing set, or after it is set back to null, the own menu is returned. The command
      // properties below still always read from WorkMenuOwn, not from the active menu.
      get => _workMenuActive ?? WorkMenuOwn;
      set
      {
        if (ReferenceEquals(_workMenuActive, value))
          return;

        _workMenuActive = value;
        OnPropertyChanged(PropertyNames.WorkMenuActive);
      }
    }

    #region ILuaExtensionContainer
    /// <summary>
    /// The explicit ILuaExtensionContainer members only forward to the lazily created Lua extension
    /// container.
    /// </summary>
    ILuaFactory ILuaExtensionContainer.LuaFactory => LuaExtensionContainer.LuaFactory;

    IServerConnectorDataTable ILuaExtensionContainer.ConnectorDataTable => LuaExtensionContainer.ConnectorDataTable;

    string ILuaExtensionContainer.ObjectName => LuaExtensionContainer.ObjectName;
    #endregion ILuaExtensionContainer

    public IParent Desktop => LuaExtensionContainer.Desktop;

    /// <summary>
    /// Virtual, so a subclass can take selected GUIDs from somewhere other than the Lua container.
    /// </summary>
    public virtual List<string> SelectedGuids => LuaExtensionContainer.SelectedGuids;
    /// <summary>
    /// Refreshes the GUI
    /// </summary>
    /// <param name="forceRefresh"></param>
    public async Task Refresh(bool forceRefresh)
    {
      // This overload refreshes through the Lua extension container. The parameterless Refresh
      // goes through DatabaseObjectContainer instead.
      await LuaExtensionContainer.Refresh(forceRefresh);
    }

    public async Task<bool> AddNew()
    {
      // The record operations and the Can flags below all go to the abstract
      // DatabaseObjectContainer, so their behaviour depends on what the subclass returns there.
      return await DatabaseObjectContainer.AddNew();
    }

    public async Task<bool> Edit(EditOptions editOptions = null)
    {
      return await DatabaseObjectContainer.Edit(editOptions);
    }

    public async Task<bool> Delete()
    {
      return await DatabaseObjectContainer.Delete();
    }

    public async Task<bool> Close()
    {
      return await DatabaseObjectContainer.Close();
    }

    public async Task Refresh()
    {
      await DatabaseObjectContainer.Refresh();
    }

    #region CanXyz
    public bool CanAddNew => DatabaseObjectContainer.CanAddNew;

    public bool CanEdit => DatabaseObjectContainer.CanEdit;

    public bool CanDelete => DatabaseObjectContainer.CanDelete;
    #endregion CanXyz


    public bool DesignMode => DatabaseObjectContainer.DesignMode;

    public async Task SetDesignMode(bool value)
    {
      await DatabaseObjectContainer.SetDesignMode(value);
    }

    /// <summary>
    /// Gibt an welche Einstellungenarten auf diesem Client unterstützt werden
    /// </summary>
    public List<DatabaseObjectContainerSettingType> SettingTypes => DatabaseObjectContainer.SettingTypes;
    /// <summary>
    /// These three properties read the patch, so they throw until PlatformSpecificPatch has been
    /// set.
    /// </summary>
    public IDatabaseObjectPresenter DatabaseObjectPresenter => PlatformSpecificPatch.DatabaseObjectPresenter;

    public PageManagerDecorator PageManager => PlatformSpecificPatch.PageManager;

    public string ComputerId => PlatformSpecificPatch.ComputerId;

    /// <summary>
    /// Executes action in try catch
    /// </summary>
    /// <param name="action"></param>
    /// <param name="withProgressIndicator"></param>
    public void ExecuteWithProgressIndicator(Action action, bool withProgressIndicator = true, bool suppressExceptions = false)
    {
      // Both overloads go to the patch's page manager, which decides how the indicator and
      // exceptions are handled.
      PageManager.ExecuteWithProgressIndicator(action, withProgressIndicator, suppressExceptions);
    }

    /// <summary>
    /// Executes action in try catch
    /// </summary>
    /// <param name="asyncFunc"></param>
    /// <param name="withProgressIndicator"></param>
    public async Task ExecuteWithProgressIndicator(Func<Task> asyncFunc, bool withProgressIndicator = true, bool suppressExceptions = false)
    {
      await PageManager.ExecuteWithProgressIndicator(asyncFunc, withProgressIndicator, suppressExceptions);
    }

    DatabaseObjectPresenterDocumentManager _documentManager;

    public DatabaseObjectPresenterDocumentManager DocumentManagerDop
    {
      get
      {
        if (_documentManager == null)
        {
          // The field is assigned before the background task starts, because
          // CheckInCheckedOutDocumentsAsync reads _documentManager directly.
          _documentManager = new DatabaseObjectPresenterDocumentManager(this);
          // The check-in starts on the thread pool and is not awaited, so the getter returns at
          // once. Since the field is now set, it starts only once per presenter.
          Task.Run(CheckInCheckedOutDocumentsAsync);
        }

        return _documentManager;
      }
    }

    /// <summary>
    /// Static, so every presenter sees the same list of checked-out documents.
    /// </summary>
    public static ConcurrentList<CheckedOutDocumentItem> CheckedOutDocuments => DatabaseObjectPresenterDocumentManager.CheckedOutDocuments;

    public CheckedOutDocumentItem SelectedCheckedOutDocument => DocumentManagerDop.SelectedCheckedOutDocument;

    public bool IsSelectedRowCheckedOut => SelectedCheckedOutDocument != null;

    public async Task OpenDocument()
    {
      await DocumentManagerDop.OpenDocument();
    }

    public async Task CheckOutDocument()
    {
      await DocumentManagerDop.CheckOutDocument();
    }

    public async Task CheckInDocument()
    {
      await DocumentManagerDop.CheckInDocument();
    }

    public async Task CancelCheckOut()
    {
      await DocumentManagerDop.CancelCheckOut();
    }

    public void ShowDocumentHistory()
    {
      DocumentManagerDop.ShowDocumentHistory();
    }

    #region Commands
    /// <summary>
    /// Each command is read again from WorkMenuOwn on every access. The first access creates the
    /// own menu if it does not exist yet.
    /// </summary>
    public RelayCommand ActionsCommand => WorkMenuOwn.ActionsCommand;

    public RelayCommand AddNewCommand => WorkMenuOwn.AddNewCommand;

    public RelayCommand AttachDocumentCommand => WorkMenuOwn.AttachDocumentCommand;

    public RelayCommand AttachFileCommand => WorkMenuOwn.AttachFileCommand;

    public RelayCommand CancelDocumentEditCommand => WorkMenuOwn.CancelDocumentEditCommand;

    public RelayCommand CancelCheckOutCommand => WorkMenuOwn.CancelCheckOutCommand;

    public RelayCommand CheckInCommand => WorkMenuOwn.CheckInCommand;

    public RelayCommand CheckInDocumentCommand => WorkMenuOwn.CheckInDocumentCommand;

    public RelayCommand CheckOutCommand => WorkMenuOwn.CheckOutCommand;

    public RelayCommand CheckOutDocumentCommand => WorkMenuOwn.CheckOutDocumentCommand;

    public RelayCommand CopyToClipboardCommand => WorkMenuOwn.CopyToClipboardCommand;

    public RelayCommand DeleteCommand => WorkMenuOwn.DeleteCommand;

    public RelayCommand EditCommand => WorkMenuOwn.EditCommand;

    public RelayCommand ExportExcelCommand => WorkMenuOwn.ExportExcelCommand;

    public RelayCommand HistoryCommand => WorkMenuOwn.HistoryCommand;

    public RelayCommand ShowDocumentHistoryCommand => WorkMenuOwn.ShowDocumentHistoryCommand;
    public RelayCommand NewMailCommand => WorkMenuOwn.NewMailCommand;

    public RelayCommand PreviewCommand => WorkMenuOwn.PreviewCommand;

    public RelayCommand PrintCommand => WorkMenuOwn.PrintCommand;

    public RelayCommand PrintDesignCommand => WorkMenuOwn.PrintDesignCommand;

    public RelayCommand SelectAllCommand => WorkMenuOwn.SelectAllCommand;

    public RelayCommand SendDocumentAsEMailCommand => WorkMenuOwn.SendDocumentAsEMailCommand;

    public RelayCommand SendEMailCommand => WorkMenuOwn.SendEMailCommand;
    #endregion Commands

    RelayCommand _PageClosedCommand;
    /// <summary>
    /// Created on first access. CanExecutePageClosed always returns true, so the command can always
    /// run.
    /// </summary>
    public RelayCommand PageClosedCommand => _PageClosedCommand ?? (_PageClosedCommand = new RelayCommand(PageClosedHandler, CanExecutePageClosed));

    public void PageClosedHandler()
    {
      // When CanClose is false, closing the page leaves the presenter as it is, and neither
      // PageClosedImpl nor DeInit runs.
      if (CanClose)
      {
        PageClosedImpl();
      }
    }

    protected virtual void PageClosedImpl()
    {
      DeInit();
    }

    public bool CanExecutePageClosed()
    {
      return true;
    }

    /// <summary>
    /// Started only from the DocumentManagerDop getter, after _documentManager has been assigned.
    /// </summary>
    async Task CheckInCheckedOutDocumentsAsync()
    {
      await _documentManager.CheckInCheckedOutDocuments();
    }

    /// <summary>
    /// Whether the page may be de-initialised when it is closed. Presenters that must keep their
    /// state past the close return false.
    /// </summary>
    protected virtual bool CanClose => true;

    /// <summary>
    /// Releases what a presenter holds once its page is closed. The base holds nothing that needs it.
    /// </summary>
    protected virtual void DeInit()
    {
    }

    /// <summary>
    /// True while the presented record is being added or edited.
    /// </summary>
    public bool IsEditMode => DataTable != null && DataTable.EditMode != eDataSetEditMode.None;

    /// <summary>
    /// The document work of the presented database object; null while no object is set.
    /// </summary>
    public DatabaseObjectSession DatabaseSession => DatabaseObject?.Name is string name ? new DatabaseObjectSession(name) : null;

    /// <summary>
    /// Reloads the presented object after a document action changed its records.
    /// </summary>
    public async Task RefreshDatabaseObject(bool forceRefresh)
    {
      // Uses the Lua container's Refresh(bool) path, not DatabaseObjectContainer.Refresh.
      await Refresh(forceRefresh);
    }

    /// <summary>
    /// The grid of the page that lists the checked-out documents, set by the platform's view; null
    /// where the page has none.
    /// </summary>
    public object CheckedOutDocumentsGrid { get; set; }
  }
}
