using System.Collections.ObjectModel;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.PropertyGrid;

namespace PropertyGridOptions
{
	/// <summary>
	/// The descriptor's row, connection and the texts read from the row. VelrinexPropertiesViewModel
	/// builds one descriptor for each property row of the record (the rows of its child object's
	/// table) and reads the row's settings through the properties below.
	/// </summary>
	internal partial class OptionPropertyDescriptor
	{
		private readonly IDataRow _detailsRow;
		private readonly IServerConnector _serverConnector;
		private readonly string _tableName;
		private readonly string _relatedClass;
		private readonly string _displayFieldName;
		private readonly string _description;
		private readonly string _category;
		private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
		private string _propertyName;
		private bool _isRequired;
		private IDataRow _storedValueRow;

		/// <summary>
		/// The property named in the row's Name column, shown with the row's label and group; its
		/// options come from the row's source table and field.
		/// </summary>
		public OptionPropertyDescriptor(IDataRow detailsRow, IServerConnector serverConnector, string tableName)
			: base(detailsRow[F.Name] + "", null)
		{
			_detailsRow = detailsRow;
			_serverConnector = serverConnector;
			_tableName = tableName;
			_propertyName = this.Name;
			_description = detailsRow[F.Label] + "";
			_category = detailsRow[F.GroupValues] + "";
			_relatedClass = detailsRow[F.SourceTable] + "";
			_displayFieldName = detailsRow[F.SourceField] + "";
		}

		/// <summary>
		/// The data type name of the row (one of the names in E).
		/// </summary>
		public string DataType => _detailsRow[F.DataType] + "";

		/// <summary>
		/// The row's own label; empty when the property shows its name only.
		/// </summary>
		public string Custom => _description;

		public bool IsRequired => this.Required;

		/// <summary>
		/// The id of the session option row that holds a double's display format.
		/// </summary>
		public string SourceValue => _detailsRow[F.SourceValue] + "";

		/// <summary>
		/// The column of the source table shown for an option.
		/// </summary>
		public string DisplayField => _displayFieldName;

		/// <summary>
		/// The table the options are read from.
		/// </summary>
		public string SourceTable => _relatedClass;

		/// <summary>
		/// An option keeps the shown value itself (rather than the option's id) when the row names a source.
		/// </summary>
		public bool UseObjectValue => !string.IsNullOrEmpty(_detailsRow[F.Source] + "");

		public string GroupName => _category;

		/// <summary>
		/// The id of the field definition the row stands for; its list of values and field values
		/// refer to it.
		/// </summary>
		public string Id => _detailsRow[F.SourceFieldId] + "";

		/// <summary>
		/// The parent value that limits the row's list of values.
		/// </summary>
		public string ParentValue => _detailsRow[F.Parent] + "";
	}
}
