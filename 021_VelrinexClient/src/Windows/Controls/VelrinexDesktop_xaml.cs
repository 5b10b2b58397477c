/*
 * Handles an action asynchronously for the value returned by Umber.Invoke(this, Umber.Tertiary). A
 * database-object container is passed to InstanceHolder032. A DesktopMenu takes a
 * confirm-then-update path: it asks a Yes/No/Cancel question, loads server table rows whose field
 * matches a filter value, updates them and then calls ImageEncoder with the menu. The finally
 * block runs ValueWriter with null on every exit path, including early returns and exceptions.
 */
#pragma warning disable CS1591


namespace Velrinex.Client.Windows.Controls {
    
    
    /// <summary>
    /// VelrinexDesktop
    /// </summary>
    public partial class VelrinexDesktop : System.Windows.Controls.UserControl, Velrinex.Client.Windows.Controls.Desktop.IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, System.IDisposable, Velrinex.Client.Windows.Basics.ISpinningWheelContainer, System.Windows.Markup.IComponentConnector {
                
        async private System.Threading.Tasks.Task HandleContentActionAsync() {
            try {
                SettingsStore.Invoke(this, SettingsStore.Idle);
                // A null value ends the method at once, but the finally block still runs.
                if (Umber.Invoke(this, Umber.Tertiary) == null) {
                    return;
                }
                Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer container = Umber.Invoke(this, Umber.Tertiary) as Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer;
                if (container != null) {
                    // The container check comes before the DesktopMenu check, and this branch
                    // returns after the await, so an object that is a container never reaches the
                    // menu path.
                    await InstanceHolder032.Invoke(container, InstanceHolder032.Instance05);
                    return;
                }
                if (!(Umber.Invoke(this, Umber.Tertiary) is DesktopMenu)) {
                    return;
                }
                string filterValue = PluginHosts.Invoke(this, null, PluginHosts.Instance);
                // A count of 0 or below for the filter value ends the method without showing any
                // prompt.
                if (RowCountReader.Invoke(filterValue, RowCountReader.Instance) <= 0) {
                    return;
                }
                try {
                    string displayText = string.Empty;
                    string secondText = string.Empty;
                    string thirdText = string.Empty;
                    string fourthText = string.Empty;
                    // All four strings start empty and are filled through ref; only displayText is
                    // used afterward, in the confirmation text.
                    SharedInstanceHolder58.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Instance), StateHolder56.Invoke(this, StateHolder56.Instance), ref displayText, ref secondText, ref thirdText, ref fourthText, SharedInstanceHolder58.Instance);
                    // No and Cancel both stop here; only Yes continues to the table work.
                    if (SharedInstanceHolder15.Invoke(SingletonHolder763.Invoke(ApplicationResourceProvider.Invoke(ApplicationResourceProvider.ConfirmMessage), displayText, SingletonHolder763.Slot299), System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, null, true, SharedInstanceHolder15.Instance) != System.Windows.MessageBoxResult.Yes) {
                        return;
                    }
                    Velrinex.Database.cFieldNames fieldNames = new Velrinex.Database.cFieldNames();
                    // The same id, 17076, is used for the requested field and for the filter
                    // comparison below, so the loaded table contains the field it is filtered on.
                    fieldNames.Add(SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1));
                    Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable serverTable = new Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Instance), StateHolder56.Invoke(this, StateHolder56.Instance), fieldNames);
                    Velrinex.Database.cFilter filter = new Velrinex.Database.cFilter();
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1), Velrinex.Types.eFieldComparison.Equal, filterValue));
                    // The order matters: rows are loaded with the filter first, then updated with
                    // filterValue, and only after both awaits finish is ImageEncoder called with
                    // the menu.
                    await SingletonHolder425.Invoke(serverTable, filter, null, SingletonHolder425.SharedInstance1);
                    await TableRecordUpdater.Invoke(serverTable, filterValue, TableRecordUpdater.Instance);
                    await ImageEncoder.Invoke((DesktopMenu)Umber.Invoke(this, Umber.Tertiary), SettingsNode.Invoke(ChildAccessor.Invoke(this, ChildAccessor.Instance), SettingsNode.Instance19), true, ImageEncoder.Slot06);
                } catch (System.Exception ex) {
                    // Only failures inside the inner try are logged and shown; exceptions from the
                    // earlier checks propagate after the finally block runs.
                    ErrorLogger.Invoke(this, ex, SingletonHolder635.Invoke(10708, SingletonHolder635.SharedInstance1), ErrorLogger.ErrorCategory);
                    SharedInstanceHolder15.Invoke(SingletonHolder763.Invoke(ApplicationResourceProvider.Invoke(ApplicationResourceProvider.ErrorMessage), SelfInstanceHolderAb.Invoke(ex, SelfInstanceHolderAb.ExceptionMessageTag), SingletonHolder763.Slot299), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, null, true, SharedInstanceHolder15.Instance);
                }
            } finally {
                ValueWriter.Invoke(this, null, ValueWriter.Instance);
            }
        }
    }
}

#pragma warning restore CS1591
