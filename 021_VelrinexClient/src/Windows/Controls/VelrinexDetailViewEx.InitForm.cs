/*
 * Builds the detail form from a stored JSON layout definition. InitForm reads the format version
 * and caption, then walks the list of control entries and creates a field editor, dashboard,
 * child-object grid or root group for each. Entries whose field or child object the record's
 * object lacks are skipped. Each control goes into the active layout group and is registered under
 * its layout name, after any name left from an earlier build has been dropped. Afterwards the
 * optional field filter is applied to the design field list, tab groups get their handler and
 * group headers are localized.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// The one designer property of a field control (VelrinexControlField.InitalizeProperties)
        /// that is a property of the control itself; InitForm writes its stored value onto the
        /// control, the others are kept in the control's SetProperties.
        /// </summary>
        private const string DirectlySetPropertyName = nameof(Tag);

        /// <summary>
        /// Returns true when the layout was built or the definition was null or empty. Returns
        /// false for an unsupported version or for any exception thrown while building, which is
        /// logged.
        /// </summary>
        public async Task<bool> InitForm(string fieldsDefinition)
        {
            try
            {
                if (!String.IsNullOrEmpty(fieldsDefinition))
                {
                    // A definition without a version entry is treated as format 3.
                    int step = 3;
                    var jsonElement = new JsonElement(fieldsDefinition);

                    if (jsonElement.Elements.Exists(DetailViewDesignJson.C.Version))
                    {
                        // Only formats 2 and 3 are read. For example, a version of 4 returns false
                        // at once, before any control is touched, layout updated or isDirty set. A
                        // non-numeric version makes Convert throw, which ends in the catch block.
                        step = Convert.ToInt32(jsonElement.Elements[DetailViewDesignJson.C.Version].Value);
                        if (step != 2 && step != 3)
                        {
                            return false;
                        }
                    }

                    if (jsonElement.Elements.Exists(JsonConstants.Caption))
                        this.TabCaption = jsonElement.Elements[JsonConstants.Caption].ToString();

                    // The root group's name may still be registered from an earlier InitForm on
                    // this control. The group is recreated below, so the old name is removed
                    // first.
                    if (this.layoutControl.FindName(RootGroupName) != null)
                        this.UnregisterName(RootGroupName);

                    // The object's field list is fetched once and used for every field entry to
                    // hide fields the object does not have.
                    cFields fields = await this.Connector.GetObjectFields(this.ConnectorDataTable.ObjectName);

                    if (jsonElement.Elements.Exists(DetailViewDesignJson.C.Controls))
                    {
                        // lay out the controls
                        foreach (var currentElement in (IEnumerable<IJsonElement>)jsonElement.Elements[DetailViewDesignJson.C.Controls].Elements)
                        {
                            // Each control entry holds its settings as a nested JSON string.
                            // Parsing it here fills the entry's Elements, which all the lookups
                            // below read.
                            currentElement.ReadToken((string)currentElement.Value);

                            // Entry types not matched by any case are passed over without creating
                            // anything.
                            switch (currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Type)].ToString())
                            {
                                case DesignSettingsControlTypeConstants.VelrinexDashboard:
                                case ControlTypes.DashboardPanel:
                                    {
                                        var name = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Name)].ToString();
                                        if (this.layoutControl.FindName(name) != null)
                                            this.UnregisterName(name);

                                        this.CreateDashboard(name);
                                        break;
                                    }

                                case DesignSettingsControlTypeConstants.VelrinexControlField:
                                    {
                                        bool showField = true;
                                        string dataField = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Fieldname)].ToString();
                                        // A field name containing the path separator is not
                                        // checked against the field list, so such a field is
                                        // always shown.
                                        if (dataField.IndexOf(DataFieldPathSeparator, StringComparison.Ordinal) < 0)
                                            showField = fields.Exists(dataField);

                                        if (!showField)
                                            break;

                                        // Field editors start locked; the form's edit mode decides
                                        // later whether they can be changed.
                                        var cell = new VelrinexControlField(this.Desktop, this.ConnectorDataTable.Connector);
                                        cell.IsLocked = true;
                                        cell.Name = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Name)].ToString();
                                        cell.Fieldname = dataField;
                                        // Tag points back at this view, unless the layout also
                                        // supplies a Tag value, which replaces it in the property
                                        // loop below.
                                        cell.Tag = this;
                                        cell.SetValue(ThemeManager.ThemeNameProperty, ApplicationThemeHelper.ApplicationThemeName);

                                        this.WireControlFieldEvents(cell);
                                        this.AddControlInActiveLayoutGroup(cell);

                                        if (this.layoutControl.FindName(cell.Name) != null)
                                            this.UnregisterName(cell.Name);

                                        // RegisterName throws when the name is already taken in
                                        // the name scope, which is why any earlier registration is
                                        // removed just above.
                                        this.RegisterName(cell.Name, cell);

                                        //Properties
                                        foreach (var prop in cell.Properties)
                                        {
                                            // Only properties that the control lists in
                                            // Properties and that the layout also supplies
                                            // are taken over. Unknown keys in the layout are
                                            // ignored.
                                            if (!currentElement.Elements.Exists(DetailViewDesignSettingsHelpers.GetPropertyNameShort(prop.Name)))
                                                continue;

                                            // The reflected property is used only for the directly
                                            // set property; for the others it is looked up but not
                                            // used.
                                            PropertyInfo propertyInfo = cell.GetType().GetProperty(prop.Name);

                                            var setProp = new VelrinexControlField.CSetProperty();
                                            setProp.Name = prop.Name;
                                            // The raw JSON value is stored unconverted; turning it
                                            // into the property's type is left to whoever reads
                                            // SetProperties.
                                            setProp.Value = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(prop.Name)].Value;

                                            cell.SetProperties.Add(setProp);

                                            // Every property found in the layout is stored in
                                            // SetProperties, but only the one named
                                            // by DirectlySetPropertyName is also written straight
                                            // onto the control through reflection.
                                            if (prop.Name == DirectlySetPropertyName)
                                                propertyInfo.SetValue(cell, currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(prop.Name)].Value, null);
                                        }

                                        // Focusing a field reports it to the view through
                                        // OnFieldActivated.
                                        cell.GotFocus += this.OnFieldActivated;
                                        break;
                                    }

                                case DesignSettingsControlTypeConstants.VelrinexGrid:
                                case ControlTypes.ChildList:
                                case ControlTypes.ChildTree:
                                case ControlTypes.ChildCards:
                                    {
                                        if (!currentElement.Elements.Exists(DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.DatabaseObjectName)))
                                            break;

                                        string currentName = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.DatabaseObjectName)].ToString();

                                        // The child objects are fetched again for each grid entry,
                                        // not cached across the loop.
                                        cChildDatabaseObjects childObjects = await this.Connector.GetObjectChildDatabaseObjects(this.ConnectorDataTable.ObjectName);
                                        cChildDatabaseObject childObject = childObjects.Item(currentName);
                                        // An entry naming a child object the record's object does
                                        // not have produces no grid.
                                        if (childObject == null)
                                            break;

                                        var name = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Name)].ToString();
                                        if (this.layoutControl.FindName(name) != null)
                                            this.UnregisterName(name);

                                        await this.CreateChildObjectControl(currentElement, childObject);
                                        break;
                                    }

                                case DesignSettingsControlTypeConstants.LayoutGroup:
                                    {
                                        string groupName = currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Name)].ToString();
                                        // Only the entry for the root group creates a group; any
                                        // other group entry is ignored.
                                        if (!String.Equals(groupName, RootGroupName))
                                            break;

                                        var groupView = LayoutGroupView.Group;
                                        // View codes map as 0 to Group, 1 to GroupBox and 2 to
                                        // Tabs. Any other number keeps the default Group.
                                        switch (Convert.ToInt64(currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.View)].Value))
                                        {
                                            case 0:
                                                groupView = LayoutGroupView.Group;
                                                break;
                                            case 1:
                                                groupView = LayoutGroupView.GroupBox;
                                                break;
                                            case 2:
                                                groupView = LayoutGroupView.Tabs;
                                                break;
                                        }

                                        if (this.layoutControl.FindName(groupName) != null)
                                            this.UnregisterName(groupName);

                                        this.CreateGroup(groupName, currentElement.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Header)].ToString(), groupView);
                                        break;
                                    }
                            }
                        }

                        // The filter block sits inside the controls block, so a layout without
                        // controls neither applies a filter nor switches to edit mode here.
                        if (jsonElement.Elements.Exists(JsonConstants.FieldFilter))
                        {
                            this.fieldNameFilter = jsonElement.Elements[JsonConstants.FieldFilter].ToString();
                            // Only version 2 layouts have their filter converted; for example, a
                            // stored filter of "  Name " becomes "Name".
                            if (step == 2)
                                this.fieldNameFilter = this.ConvertFieldNameFilter(this.fieldNameFilter);

                            this.SetFieldNameFilter(this.fieldNameFilter);

                            foreach (LayoutGroup group in this.GetLayoutGroups())
                            {
                                if (group.View == LayoutGroupView.Tabs)
                                    group.SelectedTabChildChanged += this.Lg_SelectedTabChildChanged;

                                // The customization label is taken from the header before
                                // localization, so it keeps the untranslated text.
                                LayoutControl.SetCustomizationLabel(group, group.Header);

                                if (group.Header != null)
                                    group.Header = Program.Localized(group.Header.ToString());
                            }

                            this.ShowEditMode();
                        }
                    }
                }

                // Also reached for an empty definition, which leaves the layout as it was but
                // still marks the view dirty.
                this.layoutControl.UpdateLayout();
                this.isDirty = true;
                return true;
            }
            catch (Exception ex)
            {
                // Logging with true as the last argument. The form is still put into edit mode so
                // that it is left usable after a partial build.
                this.LogError(ex, ex.Message, true);
                this.ShowEditMode();
                return false;
            }
        }

        /// <summary>
        /// Builds the list of a child object of the record from its layout entry: a grid of the
        /// child object's records, named as the entry says, put into the active group of the form.
        /// ShowData fills it with the child records of the shown record (LoadGridDataAsync).
        /// </summary>
        private async Task CreateChildObjectControl(IJsonElement element, cChildDatabaseObject childObject)
        {
            // The grid is embedded and tied to this view's data table as its master, so it shows
            // detail rows of the current record.
            var grid = new VelrinexGrid(this.Desktop);
            grid.IsEmbedded = true;
            grid.Name = element.Elements[DetailViewDesignSettingsHelpers.GetPropertyNameShort(DesignSettingsControlPropertyConstants.Name)].ToString();
            grid.ParentObjectName = this.ConnectorDataTable.ObjectName;
            grid.MasterDataset = this.ConnectorDataTable;

            // The grid is filled for the child object as a detail grid with the master data table
            // passed in. It is awaited before the grid is placed, so it is added already
            // configured.
            await grid.fillGrid(this.Connector, childObject.DatabaseObjectName, null, string.Empty, GridType.Detail, false, null, this.ConnectorDataTable);

            this.AddControlInActiveLayoutGroup(grid);
            this.RegisterName(grid.Name, grid);
            // The grid-to-child-object map lets later code find which child object each grid
            // shows.
            this.childObjectsByControl[grid] = childObject;
            this.controls.Add(grid);
        }

        /// <summary>
        /// A version 2 layout kept its field filter as the plain search text of the field list,
        /// which the field list takes as it is; only surrounding blanks are dropped.
        /// </summary>
        private string ConvertFieldNameFilter(string fieldNameFilter)
        {
            // A null filter stays null; SetFieldNameFilter turns it into an empty filter.
            return fieldNameFilter?.Trim();
        }

        /// <summary>
        /// The layout's field filter becomes the filter of the design mode's field list.
        /// </summary>
        private void SetFieldNameFilter(string fieldNameFilter)
        {
            // A null filter clears the field list's filter text, so all fields are listed.
            this.FieldTreeView.FilterText = fieldNameFilter ?? string.Empty;
        }
    }
}
