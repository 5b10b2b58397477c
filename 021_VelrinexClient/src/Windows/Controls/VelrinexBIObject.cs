/*
 * Turns a report definition into a filter and a result table. CreateFilter raises
 * CalculateFilterFields first, so handlers can set filter field values. It then copies
 * OriginalFilter into a new Filter, replaces CFilterField comparison values with their Value, and
 * drops comparisons that have no value. Finally it pushes the remaining top-level values into the
 * dynamic query parameters of the same name. ConvertTable rebuilds a loaded table around the
 * presentation fields, merging source rows whose non-calculated values match and raising
 * CalculateRow once per source row. The nested WPF controls show the records picked as filter
 * values as clickable, deletable fields.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace Velrinex.Client.Windows.Controls;
[UsedByPlugins()]
public partial class VelrinexBIObject
{
	/// <summary>
	/// A report object under the given header, with empty field, filter field and presentation
	/// field lists for the caller to fill.
	/// </summary>
	public VelrinexBIObject(string header)
	{
		_Header = header;
		// AggregateFields, OrderBy, DynamicQueryParameters, OriginalFilter and Filter stay null
		// until set; CreateFilter checks OriginalFilter and DynamicQueryParameters for null before
		// use.
		_FieldNames = new cFieldNames();
		_FilterFields = new CFilterFields();
		_PresentationFields = new CPresentationFields();
	}

	private string _Name;

	public string Name
	{
		get
		{
			return _Name;
		}

		set
		{
			_Name = value;
		}
	}

	private string _Header;
	public string Header
	{
		get
		{
			return _Header;
		}

		set
		{
			_Header = value;
		}
	}

	private string _ObjectName;
	public string ObjectName
	{
		get
		{
			return _ObjectName;
		}

		set
		{
			_ObjectName = value;
		}
	}

	private cFieldNames _FieldNames;
	public cFieldNames FieldNames
	{
		get
		{
			return _FieldNames;
		}

		set
		{
			_FieldNames = value;
		}
	}

	private cAggregateFields _AggregateFields;
	public cAggregateFields AggregateFields
	{
		get
		{
			return _AggregateFields;
		}

		set
		{
			_AggregateFields = value;
		}
	}

	private DynamicQueryParameters _DynamicQueryParameters;
	public DynamicQueryParameters DynamicQueryParameters
	{
		get
		{
			return _DynamicQueryParameters;
		}

		set
		{
			_DynamicQueryParameters = value;
		}
	}

	private cOrderBy _OrderBy;
	public cOrderBy OrderBy
	{
		get
		{
			return _OrderBy;
		}

		set
		{
			_OrderBy = value;
		}
	}

	private CFilterFields _FilterFields;
	public CFilterFields FilterFields
	{
		get
		{
			return _FilterFields;
		}

		set
		{
			_FilterFields = value;
		}
	}

	/// <summary>
	/// Template for CreateFilter, which builds new comparison objects from it and resolves
	/// CFilterField values only on those copies. The template's own comparisons are not changed, so
	/// each call can resolve them again.
	/// </summary>
	private cFilter _OriginalFilter;
	public cFilter OriginalFilter
	{
		get
		{
			return _OriginalFilter;
		}

		set
		{
			_OriginalFilter = value;
		}
	}

	/// <summary>
	/// Rebuilt by each CreateFilter call. If OriginalFilter is null, CreateFilter returns early and
	/// this keeps its previous value, which is null if it was never set.
	/// </summary>
	private cFilter _Filter;
	public cFilter Filter
	{
		get
		{
			return _Filter;
		}

		set
		{
			_Filter = value;
		}
	}

	private CPresentationFields _PresentationFields;
	public CPresentationFields PresentationFields
	{
		get
		{
			return _PresentationFields;
		}

		set
		{
			_PresentationFields = value;
		}
	}

	public void ConvertTable(ServerConnectorDataTable dt)
	{
		// With no presentation fields, dt is returned unchanged, keeping its original Fields and
		// Table.
		if (PresentationFields.Count <= 0)
			return;

		var fields = new cFields();
		var destDt = new DataTableDesktop();

		foreach (var presentationField in PresentationFields)
		{
			var caption = presentationField.Caption;

			// Filter field names found in the caption (ordinal match) are replaced by the field's
			// date when the field is DateTime. For example, "Sales from FromDate" with FromDate
			// holding a date becomes that date in the current culture's short format.
			// Convert.ToDateTime turns a null Value into DateTime.MinValue.
			foreach (var filterField in FilterFields.Select(ff => new { ff, ffIndex = caption.IndexOf("" + ff.Name + "", StringComparison.Ordinal) }).Where(match => match.ffIndex >= 0).Select(match => match.ff))
				if (filterField.Type == eFieldType.DateTime)
					caption = caption.Replace("" + filterField.Name + "", Convert.ToDateTime(filterField.Value).ToShortDateString());

			// The new field list follows the presentation order and includes calculated fields,
			// each carrying the rewritten caption.
			fields.Add(presentationField.Name, new cField(presentationField.Name, presentationField.Type, presentationField.ControlType, false, false, false) { Caption = caption });

			// Only the listed field types get a column of the matching CLR type.
			switch (presentationField.Type)
			{
				case eFieldType.Text:
				case eFieldType.Memo:
					destDt.Columns.Add(presentationField.Name, typeof(string));
					break;
				case eFieldType.Date:
				case eFieldType.DateTime:
				case eFieldType.Time:
					destDt.Columns.Add(presentationField.Name, typeof(DateTime));
					break;
				case eFieldType.Integer:
				case eFieldType.RecordId:
					destDt.Columns.Add(presentationField.Name, typeof(int));
					break;
				case eFieldType.Double:
					destDt.Columns.Add(presentationField.Name, typeof(double));
					break;
			}
		}

		// The primary key is every non-calculated field. Source rows with equal values in all of
		// them share one target row. For example, two source rows with Region=North and Month=1
		// yield one row, and CalculateRow fires twice with that same NewRow.
		var columns = new IDataColumn[PresentationFields.Count(c => c.CalculatedField == false)];

		var count = 0;
		foreach (var presentationField in PresentationFields.Where(c => c.CalculatedField == false))
		{
			columns[count] = destDt.Columns[presentationField.Name];

			count += 1;
		}

		destDt.PrimaryKey = columns;

		foreach (IDataColumn column in destDt.Columns)
			column.ReadOnly = true;

		// Reused for every source row; it holds the key values in the same order as the key
		// columns, because both come from the same filtered sequence.
		var values = new object[columns.Length];

		foreach (IDataRow dtRow in dt.Rows)
		{
			count = 0;

			foreach (var presentationField in PresentationFields.Where(c => c.CalculatedField == false))
			{
				values[count] = dtRow[presentationField.Name];

				count += 1;
			}

			// Looks up an existing target row by the composite key; on a miss, a new row is added.
			IDataRow newRow = destDt.Rows.Find(values);

			if (newRow == null)
			{
				// Sized for every presentation field, but only the first slots, one per
				// non-calculated field, are filled from the source; slots beyond that count are
				// left null.
				var newValues = new object[PresentationFields.Count];

				count = 0;
				foreach (var presentationField in PresentationFields.Where(c => c.CalculatedField == false))
				{
					newValues[count] = dtRow[presentationField.Name];

					count += 1;
				}

				newRow = destDt.Rows.Add(newValues);
			}

			// Raised for every source row, whether its target row is new or existing, so handlers
			// see each source row exactly once.
			if (CalculateRow != null)
				CalculateRow(this, new CalculateRowEventArgs(this, newRow, dtRow));
		}

		// The reshaped fields and table replace dt's own, so callers keep reading the same dt
		// object.
		dt.Fields = fields;
		dt.Table = destDt;
	}

	/// <summary>
	/// Gives a CalculateRow handler the report object, the target row in the rebuilt table and the
	/// source row it came from.
	/// </summary>
	[UsedByPlugins()]
	public class CalculateRowEventArgs : System.EventArgs
	{
		private VelrinexBIObject _BIObject;
		public VelrinexBIObject BIObject
		{
			get
			{
				return _BIObject;
			}

			set
			{
				_BIObject = value;
			}
		}

		private IDataRow _NewRow;
		public IDataRow NewRow
		{
			get
			{
				return _NewRow;
			}

			set
			{
				_NewRow = value;
			}
		}

		private IDataRow _FromRow;
		public IDataRow FromRow
		{
			get
			{
				return _FromRow;
			}

			set
			{
				_FromRow = value;
			}
		}

		public CalculateRowEventArgs(VelrinexBIObject bIObject, IDataRow newRow, IDataRow fromRow)
		{
			BIObject = bIObject;
			NewRow = newRow;
			FromRow = fromRow;
		}
	}

	public delegate void CalculateRowEventHandler(object sender, CalculateRowEventArgs e);

	/// <summary>
	/// Raised by ConvertTable once per source row. Because one NewRow can be shared by several
	/// source rows with the same key, handlers may receive the same target row repeatedly.
	/// </summary>
	[UsedByPlugins()]
	public event CalculateRowEventHandler CalculateRow;

	/// <summary>
	/// Copies a filter recursively. Nested groups become new filters. Leaf comparisons get new
	/// comparison objects, but their values are passed along as they are.
	/// </summary>
	private cFilter CreateFilter(cFilter filter)
	{
		var newFilter = new cFilter();

		foreach (var fc in filter.Comparisons)
		{
			if (fc.Filter != null)
				newFilter.Comparisons.Add(new cFilterComparison(fc.Conjunction, CreateFilter(fc.Filter)));
			else
				newFilter.Comparisons.Add(new cFilterComparison(fc.Conjunction, fc.FieldName, fc.Comparison, fc.ComparisonValue));
		}

		return newFilter;
	}

	/// <summary>
	/// Handlers run before anything is copied, so values they set on filter fields are the ones
	/// ResetFilter later substitutes.
	/// </summary>
	public void CreateFilter()
	{
		if (CalculateFilterFields != null)
			CalculateFilterFields(this, new CalculateFilterFieldsEventArgs(this));

		if (OriginalFilter == null)
			return;

		// A fresh filter on each call, so pruning by ResetFilter never affects OriginalFilter.
		Filter = new cFilter();

		// Create Filter from Original Filter
		foreach (var fc in OriginalFilter.Comparisons)
		{
			if (fc.Filter != null)
				Filter.Comparisons.Add(new cFilterComparison(fc.Conjunction, CreateFilter(fc.Filter)));
			else
				Filter.Comparisons.Add(new cFilterComparison(fc.Conjunction, fc.FieldName, fc.Comparison, fc.ComparisonValue));
		}

		ResetFilter(Filter);

		if (Filter != null)
		{
			// Only top-level comparisons are matched to parameters; those with an empty field name
			// are skipped. Each remaining value goes to the dynamic query parameter of the same
			// name, if one exists.
			foreach (var fc in Filter.Comparisons)
			{
				if (fc.FieldName == string.Empty)
					continue;

				DynamicQueryParameter dynamicQueryParameter = null;

				if (DynamicQueryParameters != null)
					dynamicQueryParameter = DynamicQueryParameters.Item(fc.FieldName);

				if (dynamicQueryParameter != null)
					dynamicQueryParameter.Value = fc.ComparisonValue;
			}
		}
	}

	/// <summary>
	/// First pass replaces every CFilterField comparison value with the field's Value, recursing
	/// into groups (each group is also pruned). Second pass walks backwards, so RemoveAt does not
	/// shift entries still to be visited. It removes leaf comparisons whose value is null or an
	/// empty string, and groups left without comparisons. For example, a group holding one
	/// comparison whose field Value is null loses that comparison in the recursive call, then the
	/// parent removes the now-empty group.
	/// </summary>
	private void ResetFilter(cFilter filter)
	{
		if (filter == null)
			return;

		foreach (var fc in filter.Comparisons)
		{
			if (fc.Filter != null)
				ResetFilter(fc.Filter);
			else if (fc.ComparisonValue is CFilterField)
				fc.ComparisonValue = ((CFilterField)fc.ComparisonValue).Value;
		}

		for (var i = filter.Comparisons.Count - 1; i >= 0; i -= 1)
		{
			var fc = filter.Comparisons[i];

			// IsEmpty and IsNotEmpty need no value, so they are kept even when Value is null.
			if (fc.Comparison == eFieldComparison.IsEmpty || fc.Comparison == eFieldComparison.IsNotEmpty)
				continue;

			// Only a string counts as empty here; values such as 0 or false keep their comparison.
			var emptyValue = fc.ComparisonValue is string && fc.ComparisonValue.ToString() == string.Empty;

			if (fc.Filter == null)
			{
				if (fc.ComparisonValue == null || emptyValue)
					filter.Comparisons.RemoveAt(i);
			}
			else if (fc.Filter.Comparisons.Count == 0)
				filter.Comparisons.RemoveAt(i);
		}
	}

	[UsedByPlugins()]
	public class CalculateFilterFieldsEventArgs : System.EventArgs
	{
		private VelrinexBIObject _BIObject;
		public VelrinexBIObject BIObject
		{
			get
			{
				return _BIObject;
			}

			set
			{
				_BIObject = value;
			}
		}

		public CalculateFilterFieldsEventArgs(VelrinexBIObject bIObject)
		{
			BIObject = bIObject;
		}
	}

	public delegate void CalculateFilterFieldsEventHandler(object sender, CalculateFilterFieldsEventArgs e);

	/// <summary>
	/// Raised at the start of every CreateFilter call, even when OriginalFilter is null.
	/// </summary>
	[UsedByPlugins()]
	public event CalculateFilterFieldsEventHandler CalculateFilterFields;

	public sealed partial class RecordField : Border
	{
		/// <summary>
		/// GUID is the record the field stands for, FieldValue is the text GetFilterValue quotes,
		/// and Header is the text shown.
		/// </summary>
		public string GUID { get; set; }
		public string FieldValue { get; set; }
		public string Header { get; set; }

		/// <summary>
		/// The owning panel, used to remove this field on Delete and to deactivate its siblings on
		/// click.
		/// </summary>
		private readonly RecordFieldsPanel RecordFieldsPanel;

		private bool _Active;
		public bool Active
		{
			get
			{
				return _Active;
			}

			// Setting true does not deactivate other fields, so callers call ClearActive first, as
			// the click handler does. Focus is taken so the Delete key reaches this field.
			set
			{
				_Active = value;

				if (value == true)
				{
					Background = GlobalBrushes.ControlActiveFocusedBackgroundBrush;
					Focus();
				}
				else
					Background = GlobalBrushes.ControlActiveBackgroundBrush;
			}
		}

		/// <summary>
		/// Raised only when a mouse click activates a field that was inactive.
		/// </summary>
		public event RoutedEventHandler Click;

		/// <summary>
		/// A field of panel showing header; a click makes it the panel's active field, Delete on the
		/// active field removes it.
		/// </summary>
		public RecordField(RecordFieldsPanel recordFieldsPanel, string guid, string fieldValue, string header, bool active)
		{
			RecordFieldsPanel = recordFieldsPanel;
			GUID = guid;
			FieldValue = fieldValue;
			Header = header;
			Focusable = true;
			Child = new TextBlock { Text = header, Margin = new Thickness(4, 2, 4, 2) };
			PreviewKeyDown += OnPreviewKeyDown;
			MouseLeftButtonUp += OnMouseLeftButtonUp;
			Active = active;
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Only a plain Delete, with no modifier keys, on the active field removes it from the
			// panel.
			if (Keyboard.Modifiers == ModifierKeys.None)
				if (e.Key == Key.Delete)
					if (Active == true)
					{
						RecordFieldsPanel.Children.Remove(this);

						e.Handled = true;
					}
		}

		private void OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Clicking the field that is already active does nothing and raises no Click.
			if (Active == true)
				return;

			RecordFieldsPanel.ClearActive();
			Active = true;

			e.Handled = true;

			Click?.Invoke(this, new RoutedEventArgs());
		}
	}

	/// <summary>
	/// A horizontal wrapping row of RecordField items. The panel and its fields share the active
	/// state through ClearActive and each field's Active property.
	/// </summary>
	public class RecordFieldsPanel : WrapPanel
	{
		private string _DatabaseObjectName;
		public string DatabaseObjectName
		{
			get
			{
				return _DatabaseObjectName;
			}

			set
			{
				_DatabaseObjectName = value;
			}
		}

		private string _FieldNameDisplay;
		public string FieldNameDisplay
		{
			get
			{
				return _FieldNameDisplay;
			}

			set
			{
				_FieldNameDisplay = value;
			}
		}

		private string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				_Name = value;
			}
		}

		private string _Header;
		public string Header
		{
			get
			{
				return _Header;
			}

			set
			{
				_Header = value;
			}
		}

		public RecordFieldsPanel(string databaseObjectName, string fieldNameDisplay, string name, string header)
		{
			Orientation = Orientation.Horizontal;
			Background = GlobalBrushes.ControlBackgroundBrush;

			DatabaseObjectName = databaseObjectName;
			FieldNameDisplay = fieldNameDisplay;
			Header = header;
			Name = name;
		}

		/// <summary>
		/// The new field gets a 2-pixel margin and goes after the existing children. Passing active
		/// true does not clear the others' active state.
		/// </summary>
		public RecordField AddOption(string guid, string fieldName, string header, bool active)
		{
			RecordField recordField;

			Children.Add(recordField = new RecordField(this, guid, fieldName, header, active)
			{
				Margin = new Thickness(2)
			});

			return recordField;
		}

		public void ClearActive()
		{
			foreach (RecordField c in Children.OfType<RecordField>())
				c.Active = false;
		}

		public void Clear()
		{
			Children.Clear();
		}
	}

	public class RecordFieldsGrid : Grid
	{
		private readonly VelrinexDesktop VelrinexDesktop;
		private readonly RecordFieldsPanel RecordFieldsPanel;

		public string DatabaseObjectName
		{
			get
			{
				return _DatabaseObjectName;
			}

			set
			{
				_DatabaseObjectName = value;
			}
		}
		private string _DatabaseObjectName;
		public string FieldName
		{
			get
			{
				return _FieldName;
			}

			set
			{
				_FieldName = value;
			}
		}
		private string _FieldName;
		public string FieldNameDisplay
		{
			get
			{
				return _FieldNameDisplay;
			}

			set
			{
				_FieldNameDisplay = value;
			}
		}
		private string _FieldNameDisplay;
		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				_Name = value;
			}
		}
		private string _Name;
		public string Header
		{
			get
			{
				return _Header;
			}

			set
			{
				_Header = value;
			}
		}
		private string _Header;
		public CFilterField FilterField
		{
			get
			{
				return _FilterField;
			}

			set
			{
				_FilterField = value;
			}
		}
		private CFilterField _FilterField;

		/// <summary>
		/// Counts every child of the panel, RecordField or not.
		/// </summary>
		public int ChildCount
		{
			get
			{
				return RecordFieldsPanel.Children.Count;
			}
		}

		/// <summary>
		/// Joins the FieldValue of each RecordField in panel order, each in single quotes and
		/// separated by ", ". For example, A and B give "'A', 'B'"; an empty panel gives an empty
		/// string.
		/// </summary>
		public string GetFilterValue()
		{
			var value = string.Empty;

			foreach (RecordField rf in RecordFieldsPanel.Children.OfType<RecordField>().Select(ui => ui))
			{
				if (string.IsNullOrEmpty(value) == false)
					value += ", ";

				value += "'" + rf.FieldValue + "'";
			}

			return value;
		}

		/// <summary>
		/// Handles only events whose Tag is this grid. It loads the chosen record by its GUID,
		/// reading FieldName and FieldNameDisplay, and adds it as an active option.
		/// </summary>
		private async void OnFilterFieldClick(object sender, GridDetailObjectEventArgs e)
		{
			if (Equals(e.Tag, this))
			{
				var fieldNames = new cFieldNames() { FieldName };

				// When the value field and the display field are the same, it is requested once.
				if (FieldName != FieldNameDisplay)
					fieldNames.Add(FieldNameDisplay);

				var dt = new ServerConnectorDataTable(VelrinexDesktop.Connector, DatabaseObjectName, fieldNames);

				var filter = new cFilter();
				filter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Equal, e.RecordGUID));

				await dt.Open(filter, null);

				// If the record is not found, nothing is added.
				if (dt.RowCount > 0)
					RecordFieldsPanel.AddOption(e.RecordGUID, Convert.ToString(dt.Item(FieldName)), Convert.ToString(dt.Item(FieldNameDisplay)), true);
			}
		}

		private async void B_Click(object sender, RoutedEventArgs e)
		{
			await VelrinexDesktop.SelectRecordsAsync(this, DatabaseObjectName, null, string.Empty, true);
		}
	}

	[UsedByPlugins()]
	public partial class CFilterField
	{
		/// <summary>
		/// A filter field of the report's filter bar, shown in the given row.
		/// </summary>
		public CFilterField(string name, string caption, eFieldType type, eControlType controlType, int row, bool invisible)
		{
			_Name = name;
			_Caption = caption;
			_Type = type;
			_ControlType = controlType;
			_Row = row;
			_Invisible = invisible;
		}

		/// <summary>
		/// A filter field whose value is chosen from a database object (the object, the field
		/// written into the filter and the field shown beside it); multiSelect allows several
		/// records.
		/// </summary>
		public CFilterField(string name, string caption, eFieldType type, eControlType controlType, int row, bool invisible,
			string selectDatabaseObjectName, string selectFieldName, string selectFieldNameInfo, bool multiSelect)
			: this(name, caption, type, controlType, row, invisible)
		{
			_SelectDatabaseObjectName = selectDatabaseObjectName;
			_SelectFieldName = selectFieldName;
			_SelectFieldNameInfo = selectFieldNameInfo;
			_MultiSelect = multiSelect;
		}

		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				_Name = value;
			}
		}
		private string _Name;
		public string Caption
		{
			get
			{
				return _Caption;
			}

			set
			{
				_Caption = value;
			}
		}
		private string _Caption;
		public bool MultiSelect
		{
			get
			{
				return _MultiSelect;
			}

			set
			{
				_MultiSelect = value;
			}
		}
		private bool _MultiSelect;
		public string SelectDatabaseObjectName
		{
			get
			{
				return _SelectDatabaseObjectName;
			}

			set
			{
				_SelectDatabaseObjectName = value;
			}
		}
		private string _SelectDatabaseObjectName;
		public string SelectFieldName
		{
			get
			{
				return _SelectFieldName;
			}

			set
			{
				_SelectFieldName = value;
			}
		}
		private string _SelectFieldName;
		public string SelectFieldNameInfo
		{
			get
			{
				return _SelectFieldNameInfo;
			}

			set
			{
				_SelectFieldNameInfo = value;
			}
		}
		private string _SelectFieldNameInfo;
		public eFieldType Type
		{
			get
			{
				return _Type;
			}

			set
			{
				_Type = value;
			}
		}
		private eFieldType _Type;
		public eControlType ControlType
		{
			get
			{
				return _ControlType;
			}

			set
			{
				_ControlType = value;
			}
		}
		private eControlType _ControlType;
		public int Row
		{
			get
			{
				return _Row;
			}

			set
			{
				_Row = value;
			}
		}
		private int _Row;
		/// <summary>
		/// The value ResetFilter substitutes when this field is used as a comparison value, and the
		/// one ConvertTable formats into captions for DateTime fields. A null or empty-string Value
		/// removes the comparison.
		/// </summary>
		public object Value
		{
			get
			{
				return _Value;
			}

			set
			{
				_Value = value;
			}
		}
		private object _Value;
		public bool Invisible
		{
			get
			{
				return _Invisible;
			}

			set
			{
				_Invisible = value;
			}
		}
		private bool _Invisible;
		public object InputWidth
		{
			get
			{
				return _InputWidth;
			}

			set
			{
				_InputWidth = value;
			}
		}
		private object _InputWidth;
		public object Width
		{
			get
			{
				return _Width;
			}

			set
			{
				_Width = value;
			}
		}
		private object _Width;
	}

	/// <summary>
	/// Every Add overload builds a CFilterField, appends it and returns it so the caller can set
	/// more properties.
	/// </summary>
	public class CFilterFields : List<CFilterField>
	{
		/// <summary>
		/// No value is given, so Value stays null; a comparison fed by this field is dropped until
		/// a value is set.
		/// </summary>
		[UsedByPlugins()]
		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row)
		{
			return Add(name, caption, type, controlType, row, null, false);
		}

		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, bool invisible)
		{
			return Add(name, caption, type, controlType, row, null, invisible);
		}

		[UsedByPlugins()]
		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, object value)
		{
			var field = new CFilterField(name, caption, type, controlType, row, false) { Value = value };

			Add(field);

			return field;
		}

		/// <summary>
		/// A visible select field that takes a single record, because multiSelect is false.
		/// </summary>
		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, object value, string selectDatabaseObjectName, string selectFieldName, string selectFieldNameInfo)
		{
			var field = new CFilterField(name, caption, type, controlType, row, false, selectDatabaseObjectName, selectFieldName, selectFieldNameInfo, false) { Value = value };

			Add(field);

			return field;
		}

		[UsedByPlugins()]
		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, object value, bool invisible)
		{
			var field = new CFilterField(name, caption, type, controlType, row, invisible) { Value = value };

			Add(field);

			return field;
		}

		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, object value, bool invisible, string selectDatabaseObjectName, string selectFieldName, string selectFieldNameInfo)
		{
			var field = new CFilterField(name, caption, type, controlType, row, invisible, selectDatabaseObjectName, selectFieldName, selectFieldNameInfo, false) { Value = value };

			Add(field);

			return field;
		}

		/// <summary>
		/// Unlike the other select overload, this one marks the field invisible and allows
		/// selecting several records, with no initial Value.
		/// </summary>
		[UsedByPlugins()]
		public CFilterField Add(string name, string caption, eFieldType type, eControlType controlType, int row, string selectDatabaseObjectName, string selectFieldName, string selectFieldNameInfo)
		{
			var field = new CFilterField(name, caption, type, controlType, row, true, selectDatabaseObjectName, selectFieldName, selectFieldNameInfo, true);

			Add(field);

			return field;
		}

		/// <summary>
		/// Returns the first field with exactly this name, or null if there is none; with duplicate
		/// names, the later fields are never returned.
		/// </summary>
		[UsedByPlugins()]
		public CFilterField Item(string name)
		{
			return Find(rs => rs.Name == name);
		}
	}

	/// <summary>
	/// Name is both the column read from the source table and the column created in the rebuilt
	/// table.
	/// </summary>
	public class CPresentationField
	{
		private string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}

			set
			{
				_Name = value;
			}
		}

		private string _Caption;
		public string Caption
		{
			get
			{
				return _Caption;
			}

			set
			{
				_Caption = value;
			}
		}

		private eFieldType _Type;
		public eFieldType Type
		{
			get
			{
				return _Type;
			}

			set
			{
				_Type = value;
			}
		}

		private eControlType _ControlType;
		public eControlType ControlType
		{
			get
			{
				return _ControlType;
			}

			set
			{
				_ControlType = value;
			}
		}

		/// <summary>
		/// Calculated fields are left out of the primary key and are not copied from the source
		/// row; CalculateRow handlers supply them.
		/// </summary>
		private bool _CalculatedField;
		public bool CalculatedField
		{
			get
			{
				return _CalculatedField;
			}

			set
			{
				_CalculatedField = value;
			}
		}

		public CPresentationField(string name, string caption, eFieldType type, eControlType controlType, bool calculatedField)
		{
			Name = name;
			Caption = caption;
			Type = type;
			ControlType = controlType;
			CalculatedField = calculatedField;
		}
	}

	public class CPresentationFields : List<CPresentationField>
	{
		[UsedByPlugins()]
		public void Add(string name, string caption, eFieldType type, eControlType controlType, bool calculatedField)
		{
			Add(new CPresentationField(name, caption, type, controlType, calculatedField));
		}

		[UsedByPlugins()]
		public void Add(string name, string caption, eFieldType type, eControlType controlType)
		{
			Add(new CPresentationField(name, caption, type, controlType, false));
		}

		/// <summary>
		/// Returns the first field with exactly this name, or null if there is none.
		/// </summary>
		public CPresentationField Item(string name)
		{
			return Find(rs => rs.Name == name);
		}
	}
}
