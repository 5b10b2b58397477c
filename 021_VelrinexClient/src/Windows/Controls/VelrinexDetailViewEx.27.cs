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

    public static readonly DependencyProperty TypeNameProperty = DependencyProperty.Register("TypeName", typeof(string), typeof(VelrinexDetailViewEx),
        new PropertyMetadata(null,
            (sender, e) => ((VelrinexDetailViewEx)sender).TypeNamePropertyChanged(e)));

    public VelrinexDetailViewEx()
    {
        RecordSource = new cDbRecordSourceDefinition();
        RecordSource.DatabaseObjectChanged += RecordSourceDatabaseObjectChanged;
        GetFieldNamesMethode = LoadFieldNames;
        InitializeComponent();
        lytMain.LayoutChanged += LytMainLayoutChanged;
    }

    public Func<cChildDatabaseObject, Task<cFieldNames>> GetFieldNamesMethode { get; set; }

    public cDbRecordSourceDefinition RecordSource { get; private set; }

    public string WindowLayout { get; set; }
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

    private async Task<cFieldNames> GetFieldNames(cFieldNames fieldNames)
    {
        // Without control fields the incoming list is returned unchanged and the server is never
        // called.
        if (ActiveControls == null)
            return fieldNames;
        cFields fields = await Connector.GetObjectFields(ObjectName);
        List<string> referencedTypes = new List<string>();
        foreach (VelrinexControlField field in ActiveControls)
        {
            // A position of zero or less covers both plain names and names that start with a dot.
            // Neither refers to a related type.
            int pos = field.Fieldname.IndexOf(".", StringComparison.Ordinal);
            if (pos <= 0)
                continue;
            string fieldName = field.Fieldname.Substring(0, pos);
            if (!fields.ContainsKey(fieldName))
                continue;
            string typeName = fields[fieldName].LinkDatabaseObject;
            if (!string.IsNullOrEmpty(typeName))
                referencedTypes.Add(typeName);
        }
        // Loads every referenced type in one batch before the visibility checks below, so dotted
        // paths such as "Customer.Name" can be resolved on the related type. The list may hold the
        // same type more than once.
        foreach (string typeName in referencedTypes)
            await Connector.GetObjectFields(typeName);
        foreach (VelrinexControlField field in ActiveControls)
        {
            // Names already in the list are skipped, so nothing is added twice and no extra server
            // call is made. The passed list is changed in place and then returned.
            if (fieldNames.Contains(field.Fieldname))
                continue;
            int pos = field.Fieldname.IndexOf(".", StringComparison.Ordinal);
            // A dotted field whose part before the dot is not a field of this type is dropped
            // without asking the server. Plain field names without a dot always go on to the
            // visibility check.
            if (pos > 0 && !fields.ContainsKey(field.Fieldname.Substring(0, pos)))
                continue;
            bool isVisible = (await Connector.GetFieldInDatabaseObject(ObjectName, field.Fieldname))?.ControlVisible == true;
            if (isVisible)
                fieldNames.Add(field.Fieldname);
        }
        return fieldNames;
    }
}
