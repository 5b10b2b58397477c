/*
 * Builds the property-grid model for one parent record. Init reads that record's property rows
 * from the child database object's table, keeping rows whose link field equals the parent id. Each
 * row that has a data type becomes an OptionPropertyDescriptor and a matching FieldDescription.
 * The descriptors are exposed through ICustomTypeDescriptor.GetProperties, and Descriptions
 * carries each field's editor kind, category, display format and option list. Init loads the
 * description columns and the field value rows in bulk before its per-row loop, and AddRowProperty
 * then queries the server again for double formats, option sources and lists of values. Until Init
 * has finished, GetProperties returns an empty collection, Descriptions is null and
 * PropertiesTable is unset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.PropertyGrid;
using Velrinex.Client.Windows.ControlsV2.Annotations;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using PropertyGridOptions;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// custom typedescriptor for properties grid
    /// </summary>
    public class VelrinexPropertiesViewModel : ICustomTypeDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Name of the parent object, kept as given to the constructor and only exposed through
        /// ParentObjectName.
        /// </summary>
        private readonly string _parentObjectName;
        public string ParentObjectName => _parentObjectName;
        /// <summary>
        /// Backing delegate for the PropertyChanged event. The custom add and remove accessors swap
        /// it atomically, and OnPropertyChanged reads it.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The child object whose table holds the property rows. Init uses its DatabaseObjectName
        /// for every table it opens and its LinkFieldName as the parent filter column.
        /// </summary>
        private readonly cChildDatabaseObject _mDatabaseObject;
        /// <summary>
        /// Holds the descriptors that GetProperties hands to the grid. The constructor creates it
        /// empty, and each Init call clears and refills it in row order.
        /// </summary>
        private readonly PropertyDescriptorCollection
            _propertyDescriptor;

        private readonly IServerConnector _connector2;
        /// <summary>
        /// The parent record's id. Init uses it as the link filter value, and PrepareFilter sends
        /// it as the Fields_Id parameter.
        /// </summary>
        private readonly string _id;

        /// <summary>
        /// Filled by Init with the description columns (field type, translation, enum values,
        /// source values and so on) of the loaded property rows. It stays unopened when no row id
        /// produced a usable In filter.
        /// </summary>
        private ServerConnectorDataTable _descriptionValues;
        /// <summary>
        /// Field value rows for the loaded properties. AddRowProperty matches them by source field
        /// id to build menu buttons, so Init must open this table before its row loop.
        /// </summary>
        private ServerConnectorDataTable _fieldValues;

        /// <summary>
        /// One FieldDescription per property row with a data type, in row order. Init assigns a
        /// List, and AddRowProperty casts back to that List type to append, so the field must not
        /// be replaced by another collection while Init is running.
        /// </summary>
        public IEnumerable<FieldDescription> Descriptions;

        /// <summary>
        /// The properties of the parent's record parentGuid (of the object parentObjectName), kept in
        /// the child object's source table; Init loads them.
        /// </summary>
        public VelrinexPropertiesViewModel(cChildDatabaseObject databaseObject, IServerConnector connector, string parentObjectName, string parentGuid)
        {
            this._mDatabaseObject = databaseObject;
            this._connector2 = connector;
            this._parentObjectName = parentObjectName;
            this._id = parentGuid;
            // An empty collection at construction, so a grid bound before Init sees no properties.
            this._propertyDescriptor = new PropertyDescriptorCollection(null);
        }

        /// <summary>
        /// Exposes the same table that Init fills. Setting it replaces what Init loaded, but Init
        /// creates a new table again on its next run.
        /// </summary>
        public ServerConnectorDataTable DescriptionValues
        {
            get { return _descriptionValues; }
            set { _descriptionValues = value; }
        }

        /// <summary>
        /// Uses custom accessors so that subscriptions can run from several threads at once.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {

            add
            {
                PropertyChangedEventHandler prevHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    // Each pass reads the current delegate and builds the combined one.
                    // CompareExchange stores it only if no other thread changed the field in the
                    // meantime; otherwise the loop retries with the newer value, so no
                    // subscription is lost.
                    prevHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _propertyChanged, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                PropertyChangedEventHandler prevHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    // Uses the same retry loop as add, so a removal that races with another change
                    // is applied to the latest delegate list.
                    prevHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _propertyChanged, newHandler, prevHandler) != prevHandler);
            }
    }

        /// <summary>
        /// Most of the ICustomTypeDescriptor members below return null. Only GetProperties and
        /// GetPropertyOwner supply data, because the grid needs only the property list and the
        /// owner object.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return null;
        }

        public string GetClassName()
        {
            return null;

        }

        public string GetComponentName()
        {
            return null;
        }

        public System.ComponentModel.TypeConverter GetConverter()
        {
            return null;
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents()
        {
            return null;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Ignores the attribute filter and always returns the full descriptor collection built
            // by Init.
            return _propertyDescriptor;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Makes this view model the component that each descriptor receives when the grid
            // reads or writes a value.
            return this;

        }

        /// <summary>
        /// Builds the FieldDescription for one property row and appends it to Descriptions. pos is
        /// the row's index in the loaded table, so skipped rows leave gaps: if rows 0 and 2 have
        /// data types and row 1 does not, the positions are 0 and 2. Several branches await server
        /// queries, so each call can make network round trips.
        /// </summary>
        private async Task AddRowProperty(OptionPropertyDescriptor descriptor, int pos)
        {
            FieldDescription description = null;
            string dataType = descriptor.DataType;
            string category = descriptor.Name;
            // The category starts as the field name. It is reformatted with the custom text only
            // when Custom is not the empty string.
            if (descriptor.Custom != string.Empty)
            {
                category = string.Format(F.CustomNameFormat, descriptor.Name, descriptor.Custom);
            }
            // The required format wraps whatever category the previous step produced, so a
            // required custom field gets both formats.
            if (descriptor.IsRequired)
            {
                category = string.Format(F.RequiredNameFormat, category);
            }

            // Selects the editor kind and CLR type from the row's data type. A data type matching
            // none of the cases leaves description null, and the string fallback at the end of the
            // method is used.
            switch (dataType)
            {
                case E.Int:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Int,
                                                       typeof(int),
                                                       pos,
                                                       -1);
                    break;

                case E.Boolean:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Boolean,
                                                       typeof(bool),
                                                       pos,
                                                       -1);
                    break;

                case E.Double:
                {
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Double,
                                                       typeof(double),
                                                       pos,
                                                       -1);
                    // A non-empty SourceValue is the id of a session options row whose Value
                    // supplies the display format text, placed between the prefix and the suffix.
                    // If that id finds no row, or SourceValue is empty, the default format is
                    // used.
                    if (descriptor.SourceValue != string.Empty)
                    {
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(F.Fields_Id, eFieldComparison.Equal, descriptor.SourceValue));
                        var dataValues = new ServerConnectorDataTable(_connector2, A.SessionValuesOptions);
                        await dataValues.Open(filter);
                        if (dataValues.Rows.Count > 0)
                        {
                            description.Format = string.Concat(M.DisplayFormatPrefix,
                                                                      dataValues.Rows[0][F.Value]?.ToString(),
                                                                      M.DisplayFormatSuffix);
                        }
                        else
                        {
                            description.Format = M.DefaultDisplayFormat;
                        }
                    }
                    else
                    {
                        description.Format = M.DefaultDisplayFormat;
                    }
                    break;
                }

                case E.Number:
                {
                    // Number and Currency fields, unlike the others, are built with position and
                    // the last constructor argument both set to 0, not pos and -1, and they get
                    // the fixed Min and Max set below.
                    var descriptionDouble = new FieldDescription(descriptor.Name,
                                                                 descriptor.Name,
                                                                 category,
                                                                 M.Number,
                                                                 typeof(string),
                                                                 0,
                                                                 0);
                    descriptionDouble.Min = 10;
                    descriptionDouble.Max = 100;
                    description = descriptionDouble;
                    break;
                }

                case E.Currency:
                {
                    var descriptionDouble = new FieldDescription(descriptor.Name,
                                                                 descriptor.Name,
                                                                 category,
                                                                 M.Currency,
                                                                 typeof(string),
                                                                 0,
                                                                 0);
                    descriptionDouble.Min = 10;
                    descriptionDouble.Max = 100;
                    description = descriptionDouble;
                    break;
                }

                case E.Options:
                {
                    // Option lists need only the id column and the column named by DisplayField
                    // from the source table.
                    cFieldNames fieldNames = new cFieldNames();
                    fieldNames.Add(F.Fields_Id);
                    fieldNames.Add(descriptor.DisplayField);
                    // UseObjectValue picks the object-valued options editor instead of the plain
                    // one. Both variants carry the descriptor's GroupName.
                    description = descriptor.UseObjectValue
                        ? new FieldDescription(descriptor.Name,
                                               descriptor.Name,
                                               category,
                                               M.OptionsObject,
                                               typeof(string),
                                               pos,
                                               -1,
                                               descriptor.GroupName)
                        : new FieldDescription(descriptor.Name,
                                               descriptor.Name,
                                               category,
                                               M.Options,
                                               typeof(string),
                                               pos,
                                               -1,
                                               descriptor.GroupName);
                    var dataValues = new ServerConnectorDataTable(_connector2,
                                                                  _connector2.GetDatabaseObjectBaseName(descriptor.SourceTable),
                                                                  fieldNames);
                    // Opens with no filter, so every row of the source table becomes an option.
                    await dataValues.Open(null);

                    List<OptionValues> list = new List<OptionValues>();
                    for (int i = 0; i < dataValues.Rows.Count; i++)
                    {
                        OptionValues optionValue = new OptionValues();
                        // Each option stores the row id as its value, and the display field text
                        // as both its name and its object value.
                        optionValue.Value = dataValues.Rows[i][F.Fields_Id].ToString();
                        optionValue.Name = dataValues.Rows[i][descriptor.DisplayField].ToString();
                        optionValue.ObjectValue = dataValues.Rows[i][descriptor.DisplayField].ToString();
                        list.Add(optionValue);
                    }
                    description.Options.Clear();
                    description.Options.AddRange(list);
                    break;
                }

                case E.ListOfValues:
                {
                    // Same editor choice as the Options case, but without a group name.
                    description = descriptor.UseObjectValue
                        ? new FieldDescription(descriptor.Name,
                                               descriptor.Name,
                                               category,
                                               M.OptionsObject,
                                               typeof(string),
                                               pos,
                                               -1)
                        : new FieldDescription(descriptor.Name,
                                               descriptor.Name,
                                               category,
                                               M.Options,
                                               typeof(string),
                                               pos,
                                               -1);
                    var dataElements = new ServerConnectorDataTable(_connector2, A.SessionValuesListOfValues);
                    cFilter filter = new cFilter();
                    // Keeps list entries that belong to this field and whose Parent either equals
                    // the descriptor's ParentValue or is empty. The nested filter groups the OR so
                    // that it applies only to the Parent test.
                    filter.Comparisons.Add(new cFilterComparison(F.SourceFieldId, eFieldComparison.Equal, descriptor.Id));
                    cFilter parentFilter = new cFilter();
                    parentFilter.Comparisons.Add(new cFilterComparison(F.Parent, eFieldComparison.Equal, descriptor.ParentValue));
                    parentFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, F.Parent, eFieldComparison.IsEmpty, null));
                    filter.Comparisons.Add(new cFilterComparison(parentFilter));
                    await dataElements.Open(filter);

                    List<OptionValues> list = new List<OptionValues>();
                    for (int i = 0; i < dataElements.Rows.Count; i++)
                    {
                        OptionValues optionValue = new OptionValues();
                        optionValue.Value = dataElements.Rows[i][F.Fields_Id].ToString();
                        // Unlike the Options case, the name comes from the description column and
                        // the object value from the Value column, so the two can differ.
                        optionValue.Name = dataElements.Rows[i][F.DescriptionField].ToString();
                        optionValue.ObjectValue = dataElements.Rows[i][F.Value].ToString();
                        list.Add(optionValue);
                    }
                    description.Options.Clear();
                    description.Options.AddRange(list);
                    break;
                }

                case E.Date:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Date,
                                                       typeof(string),
                                                       pos,
                                                       -1);
                    break;

                case E.String:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.String,
                                                       typeof(string),
                                                       pos,
                                                       -1);
                    break;

                case E.DateTime:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.DateTime,
                                                       typeof(string),
                                                       pos,
                                                       -1);
                    break;

                case E.Color:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Color,
                                                       typeof(string),
                                                       pos,
                                                       -1);
                    break;

                case E.Ribbon:
                    description = new FieldDescription(descriptor.Name,
                                                       descriptor.Name,
                                                       category,
                                                       M.Ribbon,
                                                       typeof(string),
                                                       pos,
                                                       -1);
                    break;
            }

            // Attaches menu actions built from field value rows whose source field id equals this
            // descriptor's id.
            if ((this._fieldValues.Rows != null))
            {
                // The query is deferred, so Any and the foreach below each run through the field
                // value rows separately.
                var rows = (from r in this._fieldValues.Rows
                               where
                                   (string)r[F.SourceFieldId] ==
                                   descriptor.Id
                               select r);
                // The menu collection is created only when at least one row matches; otherwise
                // MenuCustomizations keeps whatever the FieldDescription constructor gave it.
                if (rows.Any())
                {
                    if (description != null) description.MenuCustomizations = new ObservableCollection<IBarManagerControllerAction>();
                }
                // Each matching row yields one new BarButtonItem wired to the shared click
                // handler. The row's own values are not copied onto the button.
                foreach (var item in rows.Cast<IDataRow>().Select(r => new BarButtonItem()))
                {
                    item.ItemClick += this.BarButtonItemOnClick;
                    description?.MenuCustomizations.Add(item);
                }
            }

            ((List<FieldDescription>)this.Descriptions).Add(description ?? new FieldDescription(descriptor.Name,
                                                                                               descriptor.Name,
                                                                                               category,
                                                                                               M.String,
                                                                                               typeof(string),
                                                                                               pos,
                                                                                               -1));
        }

        private void BarButtonItemOnClick(object sender, ItemClickEventArgs itemClickEventArgs)
        {
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copies the delegate to a local first, so a concurrent unsubscribe cannot make it
            // null between the check and the call.
            var handler = _propertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Loads or reloads the whole model for the parent id. It clears the descriptor collection
        /// and starts a new Descriptions list first, so repeated calls do not duplicate entries.
        /// The steps run in a fixed order: property rows, description values, field values, then
        /// one AddRowProperty per row.
        /// </summary>
        public async Task Init()
        {
            this._propertyDescriptor.Clear();
            this.Descriptions = new List<FieldDescription>();

            cOrderBy orderBy = new cOrderBy();
            // Orders the property rows by their Position field, which sets both the row order and
            // the pos index passed to AddRowProperty.
            orderBy.OrderByFields.Add(new cOrderByField(F.Position, true));

            // Requests every column the server reports for the child object, plus the named
            // metadata columns that OptionPropertyDescriptor and AddRowProperty rely on.
            List<cField> fields = (await _connector2.GetObjectFields(this._mDatabaseObject.DatabaseObjectName)).Values.ToList();

            cFieldNames requestedColumns = new cFieldNames();
            requestedColumns.AddRange(fields.Select(f => f.Name));
            requestedColumns.Add(F.Name);
            requestedColumns.Add(F.Label);
            requestedColumns.Add(F.DataType);
            requestedColumns.Add(F.Size);
            requestedColumns.Add(F.GroupValues);
            requestedColumns.Add(F.Values);
            requestedColumns.Add(F.Source);
            requestedColumns.Add(F.SourceTable);
            requestedColumns.Add(F.SourceField);

            var dataFields =
                new ServerConnectorDataTable(_connector2,
                                             this._mDatabaseObject.DatabaseObjectName, requestedColumns);

            cFilter filter = new cFilter();
            // Restricts the rows to those whose link field equals the parent id given to the
            // constructor.
            filter.Comparisons.Add(new cFilterComparison(this._mDatabaseObject.LinkFieldName, eFieldComparison.Equal, this._id));

            await dataFields.Open(filter, orderBy, null);
            // Stored before the row count check, so PropertiesTable is set even when the parent
            // has no property rows.
            this.PropertiesTable = dataFields;

            // With no rows, Init leaves _descriptionValues and _fieldValues as they were and adds
            // no descriptors.
            if (dataFields.Rows.Count > 0)
            {
                cFieldNames fieldNames = new cFieldNames();

                fieldNames.Add(F.Fields_Id);
                fieldNames.Add(F.FieldType);
                fieldNames.Add(F.TextTranslate);
                fieldNames.Add(F.EnumValues);
                fieldNames.Add(F.SourceValue);
                fieldNames.Add(F.SourceFixValue);
                fieldNames.Add(F.FixedValue);
                fieldNames.Add(F.Root);
                fieldNames.Add(F.Expression);
                fieldNames.Add(F.IsMaster);
                fieldNames.Add(F.Column);
                fieldNames.Add(F.SourceFieldName);
                fieldNames.Add(F.SourceFieldLabel);
                fieldNames.Add(F.Parent);
                fieldNames.Add(F.FormView);

                // These columns describe how each property field behaves. They are fetched for all
                // loaded rows in one query keyed by their ids.
                this._descriptionValues = new ServerConnectorDataTable(_connector2, this._mDatabaseObject.DatabaseObjectName, fieldNames);

                var ids = dataFields.Rows.Select(r => r[F.Fields_Id].ToString()).ToInOperator(_connector2);
                // Skips the query when the row ids give an empty In operator; the table is then
                // left unopened.
                if (!ids.IsInFilterEmpty(_connector2))
                {
                    cFilter idFilter = new cFilter();
                    idFilter.Comparisons.Add(new cFilterComparison(F.Fields_Id, eFieldComparison.In, ids));
                    await this._descriptionValues.Open(idFilter);
                }

                this._fieldValues = new ServerConnectorDataTable(_connector2, A.SessionValuesFieldValues);

                // Field values (the rows that become action buttons) are fetched with one In
                // filter over the rows' source field ids. They must be loaded before
                // AddRowProperty runs, because it reads _fieldValues.Rows.
                var sourceFieldIds = dataFields.Rows.Select(r => r[F.SourceFieldId].ToString()).ToInOperator(_connector2);
                if (!sourceFieldIds.IsInFilterEmpty(_connector2))
                {
                    cFilter fieldFilter = new cFilter();
                    fieldFilter.Comparisons.Add(new cFilterComparison(F.FieldValues_Field, eFieldComparison.In, sourceFieldIds));
                    await this._fieldValues.Open(fieldFilter);
                }

                // Row order decides the order of both Descriptions and the descriptor collection,
                // and i becomes the field position.
                for (int i = 0; i < dataFields.Rows.Count; i++)
                {
                    // Rows with no data type get neither a descriptor nor a FieldDescription.
                    if (string.IsNullOrEmpty(dataFields.Rows[i][F.DataType].ToString()))
                    {
                        continue;
                    }

                    OptionPropertyDescriptor descriptor = new OptionPropertyDescriptor(dataFields.Rows[i],
                                                                                       _connector2,
                                                                                       this._mDatabaseObject.DatabaseObjectName);
                    // Awaited one row at a time, so each row's server queries finish before the
                    // next row starts, and the two collections stay aligned in row order.
                    await AddRowProperty(descriptor, i);
                    this._propertyDescriptor.Add(descriptor);
                }
            }
        }

        /// <summary>
        /// Asks the server to run the PrepareFilter process on the child object for this parent id.
        /// </summary>
        public void PrepareFilter()
        {
            cProcessParameters parameters = new cProcessParameters();
            cProcessParameter parameter = new cProcessParameter();
            parameter.Name = F.Fields_Id;
            parameter.Value = _id;
            parameters.Add(parameter);
            // The returned task is discarded, so this method returns without waiting for the
            // process to finish or seeing its result.
            _ = _connector2.DoObjectProcess(this._mDatabaseObject.DatabaseObjectName, A.PrepareFilter, parameters);
        }

        /// <summary>
        /// The record's property rows loaded by Init; the descriptors read their values from them.
        /// </summary>
        public ServerConnectorDataTable PropertiesTable { get; private set; }
    }
}
