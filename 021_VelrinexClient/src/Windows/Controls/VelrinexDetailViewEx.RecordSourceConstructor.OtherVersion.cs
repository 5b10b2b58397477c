/*
 * Connects the detail view's DatabaseObject and TypeName dependency properties to its RecordSource
 * definition. Setting either property forwards the value into RecordSource, and a DatabaseObject
 * change inside RecordSource is copied back to the property. The constructor creates and
 * subscribes RecordSource before InitializeComponent, so values set while the XAML loads already
 * find it.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx:UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    public static readonly DependencyProperty DatabaseObjectProperty = DependencyProperty.Register("DatabaseObject", typeof(cDatabaseObject), typeof(VelrinexDetailViewEx),
        new PropertyMetadata(null,
            (sender, e) => ((VelrinexDetailViewEx)sender).DatabaseObjectPropertyChanged(e)));

    /// <summary>
    /// TypeName flows only into RecordSource; nothing in this class copies it back.
    /// </summary>
    public static readonly DependencyProperty TypeNameProperty = DependencyProperty.Register("TypeName", typeof(string), typeof(VelrinexDetailViewEx),
        new PropertyMetadata(null,
            (sender, e) => ((VelrinexDetailViewEx)sender).TypeNamePropertyChanged(e)));

    public VelrinexDetailViewEx()
    {
        // If RecordSource were created after InitializeComponent, a property change raised during
        // loading would dereference null in the change handlers.
        RecordSource = new cDbRecordSourceDefinition();
        RecordSource.DatabaseObjectChanged += RecordSourceDatabaseObjectChanged;
        // LoadFieldNames is only the default. Because the property is settable, a caller can
        // replace how field names are loaded.
        GetFieldNamesMethode = LoadFieldNames;
        InitializeComponent();
        // lytMain is created by InitializeComponent, so this subscription must come after it.
        lytMain.LayoutChanged += LytMainLayoutChanged;
    }

    public Func<cChildDatabaseObject, Task<cFieldNames>> GetFieldNamesMethode { get; set; }

    public cDbRecordSourceDefinition RecordSource { get; private set; }

    Dictionary<string, string> IDesktopUserControlWithSettings.Settings { get; } = new();

    public cTimer ResetTimer { get; private set; }

    private void RecordSourceDatabaseObjectChanged(object sender, EventArgs e)
    {
        // This and the two change handlers below keep the property and RecordSource in step. WPF
        // raises no change for an unchanged value, which stops the round trip.
        DatabaseObject = RecordSource.DatabaseObject;
    }

    private void TypeNamePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        RecordSource.TypeName = (string)e.NewValue;
    }

    private void DatabaseObjectPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        RecordSource.DatabaseObject = DatabaseObject;
    }

    public Action<cDatabaseObject, VelrinexDetailViewEx> AfterUpdateDataRecordCallback { get; set; }

    public string GetType(int rowHandle)
    {
        // A row that is not a cDatabaseObject makes this cast throw InvalidCastException.
        cDatabaseObject obj = (cDatabaseObject)grdSimpleObjects.GetRow(rowHandle);
        // Returns an empty string when the handle has no row.
        if (obj != null) return obj.TypeName;
        return String.Empty;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
    }

    public WindowsFormEditor? WindowsFormEditor { get; set; }
}
