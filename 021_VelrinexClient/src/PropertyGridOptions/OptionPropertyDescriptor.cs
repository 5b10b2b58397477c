/*
 * Exposes one option value of a server-side position as a property-grid property, and picks the
 * column for it by the descriptor's Name. A read comes from one of three places: the
 * multi-selection tables, the server table when the required flag is set, or the view model's
 * PropertiesTable row that matches the details row's PositionGuid. A write opens the position's
 * row in _tableName, sets the one column that matches Name and updates it, blocking until it
 * finishes. A list is sent instead to a server process as comma-joined GUIDs. Read-only state
 * depends on a lookup in OptionValueTable whose row is cached in _storedValueRow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.PropertyGrid;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace PropertyGridOptions
{
	/// <summary>
	/// Eine Eigenschaft, deren Wert als Optionswert zu einer Position auf dem Server gespeichert wird.
	/// </summary>
	internal partial class OptionPropertyDescriptor : PropertyDescriptor
    {
		/// <summary>
		/// These names are matched against Name in PropertyType, GetValue, HasStoredValue and
		/// SetValue; any other Name gets type string, a null value and no column written.
		/// </summary>
		private const string TextOptionName = "TextOption";
		private const string NumberOptionName = "NumberOption";
		private const string DecimalOptionName = "DecimalOption";
		private const string FlagOptionName = "FlagOption";
		private const string DateOptionName = "DateOption";
		private const string StartDateOptionName = "StartDateOption";
		private const string EndDateOptionName = "EndDateOption";
		private const string NoteOptionName = "NoteOption";
		private const string CountOptionName = "CountOption";
		private const string AmountOptionName = "AmountOption";
		private const string CommentOptionName = "CommentOption";
		private const string SelectionOptionName = "SelectionOption";

		/// <summary>
		/// Column names of the option value tables; GetValue, HasStoredValue and SetValue each
		/// build their own subset of them, and AdditionalValue appears only in GetValue's list.
		/// </summary>
		private const string TextValueField = "TextValue";
		private const string NumberValueField = "NumberValue";
		private const string DecimalValueField = "DecimalValue";
		private const string FlagValueField = "FlagValue";
		private const string AmountValueField = "AmountValue";
		private const string CountValueField = "CountValue";
		private const string FlagSetField = "FlagSet";
		private const string StartDateField = "StartDate";
		private const string NoteField = "Note";
		private const string CommentField = "Comment";
		private const string EndDateField = "EndDate";
		private const string DateField = "DateValue";
		private const string AdditionalField = "AdditionalValue";
		private const string SelectionField = "SelectionValue";

		/// <summary>
		/// OptionValueTable is queried only by HasStoredValue; OptionSelectionTable holds one row
		/// per chosen option, keyed by OptionPositionGuid.
		/// </summary>
		private const string ValueTableName = "OptionValueTable";
		private const string OptionTableName = "OptionSelectionTable";
		private const string OptionFilterField = "OptionPositionGuid";
		private const string OptionIdField = "OptionId";
		private const string ValuePositionField = "ValuePositionGuid";
		private const string HierarchyIdField = "HierarchyId";

        /// <summary>
        /// Gibt an, ob mehrere Werte ausgewählt werden können.
        /// </summary>
		public bool AllowMultiSelection { get; set; } 

		/// <summary>
		/// Gibt die Class an.
		/// </summary>
		public string Class { get; set; } 

		public string GetPropertyName()
		{
			return _propertyName;
		}

		public void SetPropertyName(string value)
		{
			_propertyName = value;
		}

		public string PropertyGUID { get; set; } 


		/// <summary>
		/// Liefert die erarbeiteten Selektierten Items
		/// </summary>
        public ObservableCollection<object> SelectedItems
        {
            // GetSelectedOptionsAsync clears and refills this same instance instead of replacing
            // it, so holders of the reference see the new contents.
            get { return _selectedItems; }
        }

        /// <summary>
        /// Gibt den ComponentType bzw. den Typen des Properties an.
        /// </summary>
		public override Type ComponentType
        {
            get { return typeof(string); }
        }

		
		/// <summary>
		/// Gets whether the specified value is read-only or not.
		/// </summary>
		public override bool IsReadOnly
        {
            // A property turns read-only once a value is stored for the position in the details
            // row's ValuePositionGuid; the stored row is cached after the first successful query,
            // so later checks do not see server changes.
            get { return this.HasStoredValue( _detailsRow[ ValuePositionField ] ); }
        }

        /// <summary>
        /// Gibt den Datentyp des Properties an.
        /// </summary>
		public override Type PropertyType
        {
            get 
            {
				// Example: "AmountOption" yields double, "FlagOption" bool and the three date
				// options DateTime; unlisted names fall through to string.
				switch (this.Name)
				{
					case NumberOptionName:
						return typeof(int);
					case NoteOptionName:
						return typeof(string);
					case CommentOptionName:
						return typeof(string);
					case AmountOptionName:
						return typeof(double);
					case DecimalOptionName:
						return typeof(double);
					case FlagOptionName:
						return typeof(bool);
					case SelectionOptionName:
						return typeof(string);
					case StartDateOptionName:
						return typeof(System.DateTime);
					case CountOptionName:
						return typeof(int);
					case TextOptionName:
						return typeof(string);
					case DateOptionName:
						return typeof(System.DateTime);
					case EndDateOptionName:
						return typeof(System.DateTime);
				}

				return typeof(string);
				
			}
        }

        /// <summary>
        /// Gibt an ob das Feld ein Pflichtfeld ist, es muss in diesem Fall ausgefüllt werden.
        /// </summary>
		public bool Required { get; set; } = false; 

		/// <summary>
		/// Only this flag, not the Required property, changes how GetValue reads.
		/// </summary>
		public bool GetIsRequired()
		{
			return _isRequired;
		}

		public void SetIsRequired(bool value)
		{
			_isRequired = value;
		}

         /// <summary>
        /// Gibt den Text für die Description an.
        /// </summary>
		public override string Description 
		{ 
			get 
			{ 
				return _description; 
			} 
		}

        /// <summary>
        /// Gibt den Kategorie-Text an.
        /// </summary>
		public override string Category 
		{ 
			get { 
				return _category; 
			} 
		}

        /// <summary>
        /// Gibt den Namen des Properties an.
        /// </summary>
		public string GetNameText()	
		{ 
			return this.Name; 
		}		

        /// <summary>
        /// Liefert ein Array mit Attributen, die dem Control hinzugefügt werden.
        /// </summary>
		public override AttributeCollection Attributes
        {
            get
            {
                // The only attribute exposed is a DescriptionAttribute holding the Name, not the
                // text of Description.
                var descriptionAttribute = new DescriptionAttribute(this.GetNameText());
                return new AttributeCollection(new Attribute[] { descriptionAttribute });
            }
        }

		private static string GetHierarchyTitle( IDataRow r )
		{
			// Concatenating with "" turns a null or DBNull column into an empty string instead of
			// throwing.
			return r[ "Bezeichnung" ] + "";
		}


		private string GetHierarchyIdFieldName()
		{
			return _detailsRow[ HierarchyIdField ] + "";
		}


		/// <summary>
		/// Can resets the value to the default value or not.
		/// </summary>
		/// <param name="component"></param>
		/// <returns> true if resetting component changes its value; otherwise, false.</returns>
		public override bool CanResetValue(object component)
        {
            // Reset is offered only while nothing is stored, so this can trigger the server query
            // of IsReadOnly.
            return !this.IsReadOnly;
        }

		/// <summary>
		/// Liefert die zur Position ausgewählten Optionen.
		/// </summary>
		private async Task<IEnumerable<object>> GetSelectedOptionsAsync(string positionGuid, object component)
		{
			// First query: selection rows for this position; their SelectionValue columns hold
			// PositionGuids of rows in the related class's table.
			var filter = new cFilter();
			filter.Comparisons.Add( new cFilterComparison( OptionFilterField, eFieldComparison.Equal, positionGuid ) );

			Velrinex.Database.cFieldNames fields = new Velrinex.Database.cFieldNames
			{
				OptionIdField,
				"PropertyGuid",
				SelectionField
			};

			var selectionTable = new ServerConnectorDataTable( _serverConnector, OptionTableName, fields );
			await selectionTable.Open( filter );

			var result = new List<object>();

			// When nothing is selected, or the component is not a VelrinexPropertiesViewModel, an
			// empty list is returned and SelectedItems keeps its previous contents.
			if ( selectionTable.RowCount <= 0 )
				return result;

			if ( !( component is VelrinexPropertiesViewModel ) )
				return result;

			// Second query reads PositionGuid and the display column from the database object of
			// the related class.
			var optionTable = new ServerConnectorDataTable(
				_serverConnector,
				_serverConnector.GetDatabaseObjectBaseName( _relatedClass ),
				new Velrinex.Database.cFieldNames { "PositionGuid", _displayFieldName } );

			var optionFilter = new cFilter();
			// If the IN list is empty, no comparison is added and the second query opens with an
			// empty filter.
			object selectedIds = selectionTable.Rows.Select( r => r[ SelectionField ] + "" ).ToInOperator( _serverConnector );
			if ( !selectedIds.IsInFilterEmpty( _serverConnector ) )
				optionFilter.Comparisons.Add( new cFilterComparison( "PositionGuid", eFieldComparison.In, selectedIds ) );

			await optionTable.Open( optionFilter );

			// Cleared only after both queries succeeded, so a failing open leaves the previous
			// selection untouched.
			this.SelectedItems.Clear();

			// Name and Value both take the display column; a row with PositionGuid "g1" and
			// display text "Red" becomes GUID "g1", Name "Red", Value "Red".
			foreach ( var option in optionTable.Rows.Select( r => new OptionValues
			{
				GUID = r[ "PositionGuid" ] + "",
				Name = r[ _displayFieldName ] + "",
				Value = r[ _displayFieldName ] + ""
			} ) )
			{
				result.Add( option );
				this.SelectedItems.Add( option );
			}

			return result;
		}
		
		/// <summary>
        /// Liefert den Wert der Eigenschaft.
        /// </summary>
        /// <param name="component">Das übergeordnete Control</param>
        /// <returns>Liefert den Wert als variant </returns>
		public override object GetValue(object component)
		{
			String strPropertyName = this.Name;

			// Multi-selection is the only path returning a list, namely the one built by
			// GetSelectedOptionsAsync.
			if ( this.AllowMultiSelection && strPropertyName == SelectionOptionName )
				return this.GetSelectedOptionsAsync( _detailsRow[ "PositionGuid" ] + "", component ).ResultOnUi();

			// Besides naming the columns to load, this list's order is used as the column index
			// into the view model's row: TextValue sits at index 1, so TextOption reads
			// parentRow[1].
			Velrinex.Database.cFieldNames fields = new Velrinex.Database.cFieldNames
			{
				"PositionGuid",
				TextValueField,
				NumberValueField,
				DecimalValueField,
				FlagValueField,
				AmountValueField,
				CountValueField,
				FlagSetField,
				StartDateField,
				NoteField,
				CommentField,
				EndDateField,
				DateField,
				AdditionalField,
				SelectionField
			};

			string strFieldName = string.Empty;

			// An unknown Name returns null here, before any query.
			switch ( strPropertyName )
			{
				case StartDateOptionName:
					strFieldName = StartDateField;
					break;
				case CountOptionName:
					strFieldName = CountValueField;
					break;
				case NoteOptionName:
					strFieldName = NoteField;
					break;
				case DecimalOptionName:
					strFieldName = DecimalValueField;
					break;
				case NumberOptionName:
					strFieldName = NumberValueField;
					break;
				case DateOptionName:
					strFieldName = DateField;
					break;
				case CommentOptionName:
					strFieldName = CommentField;
					break;
				case SelectionOptionName:
					strFieldName = SelectionField;
					break;
				case AmountOptionName:
					strFieldName = AmountValueField;
					break;
				case TextOptionName:
					strFieldName = TextValueField;
					break;
				case EndDateOptionName:
					strFieldName = EndDateField;
					break;
				case FlagOptionName:
					strFieldName = FlagValueField;
					break;
				default:
					return null;
			}

			object rq = null;

			// SetValue always sets this flag, so after the first write the value is re-read from
			// the server table for this position; with no row, null is returned.
			if ( this.GetIsRequired() )
			{
				var table = new ServerConnectorDataTable( _serverConnector, _tableName, fields );
				var filter = new cFilter();
				filter.Comparisons.Add( new cFilterComparison( "PositionGuid", eFieldComparison.Equal, _detailsRow[ "PositionGuid" ] + "" ) );

				// The open runs on a pool thread and Wait blocks the caller; a failure surfaces
				// wrapped in an AggregateException.
				Task.Run( async () => await table.Open( filter ) ).Wait();

				if ( table.RowCount > 0 )
					rq = table.Fields[ strFieldName ].Value;

				return rq;
			}

			// Otherwise the value comes from the loaded PropertiesTable row with the same
			// PositionGuid; a component that is not a view model, or a missing row, yields null.
			var viewModel = component as VelrinexPropertiesViewModel;
			if ( viewModel == null )
				return rq;

			IDataRow parentRow = viewModel.PropertiesTable.Rows?.FirstOrDefault( r => r[ "PositionGuid" ] + "" == _detailsRow[ "PositionGuid" ] + "" );
			if ( parentRow == null )
				return rq;

			rq = parentRow[ fields.IndexOf( strFieldName ) ];
			return rq;
		}

		/// <summary>
		/// Prüft, ob zur Position bereits ein Wert gespeichert ist.
		/// </summary>
		private bool HasStoredValue( object positionGuid )
		{
			// A null guid counts as no stored value, without a query.
			if ( positionGuid == null )
				return false;

			if ( ReferenceEquals( positionGuid, string.Empty ) )
				return false;

			// A found row is cached for this descriptor; when no row exists nothing is cached, so
			// the query repeats on the next check.
			if ( _storedValueRow == null )
			{
				Velrinex.Database.cFieldNames fields = new Velrinex.Database.cFieldNames
				{
					"PositionGuid",
					TextValueField,
					NumberValueField,
					DecimalValueField,
					FlagValueField,
					AmountValueField,
					CountValueField,
					FlagSetField
				};

				var filter = new cFilter();
				filter.Comparisons.Add( new cFilterComparison( "PositionGuid", eFieldComparison.Equal, positionGuid ) );

				var table = new ServerConnectorDataTable( _serverConnector, ValueTableName, fields );

				Task.Run( async () => await table.Open( filter ) ).Wait();

				if ( table.RowCount <= 0 )
					return false;

				_storedValueRow = table.Rows[ 0 ];
			}

			// Text counts as stored when non-empty and the numeric options when not DBNull; the
			// flag option reads FlagSet, not FlagValue, so a stored false still counts. Other
			// names return false.
			switch ( this.Name )
			{
				case TextOptionName:
					return _storedValueRow[ TextValueField ] + "" != string.Empty;
				case NumberOptionName:
					return _storedValueRow[ NumberValueField ] != DBNull.Value;
				case DecimalOptionName:
					return _storedValueRow[ DecimalValueField ] != DBNull.Value;
				case FlagOptionName:
					return (bool) _storedValueRow[ FlagSetField ];
				case CountOptionName:
					return _storedValueRow[ CountValueField ] != DBNull.Value;
				case AmountOptionName:
					return _storedValueRow[ AmountValueField ] != DBNull.Value;
			}

			return false;
		}

		//Resets the value for this property of the component to the default value.
        /// <summary>
        /// Wird auf Wert reset aufgerufen.
        /// </summary>
        /// <param name="component"> Gibt den Wert an </param>
		public override void ResetValue(object component)
		{
			 // Multi-selection resets with an empty list, which still goes to the server process;
			 // a single value is written as null into its column.
			 this.SetValue( component, this.AllowMultiSelection ? new List<object>() : null );
		}

		private void AddMultipleValuesToProperty(string targetPropertyObjectName, string positionGuid, IEnumerable<OptionValues> recordGuids, string propertyGuid )
		{
			// Builds three nullable parameters for spAddRemovePropertyValues on the object named
			// by targetPropertyObjectName: the position, the selected GUIDs and the property GUID.
			Velrinex.Database.cProcessParameters objParams = new cProcessParameters();
			Velrinex.Database.cProcessParameter objParamPosition = new cProcessParameter();
			objParamPosition.Nullable = true;
			objParamPosition.Name = "Currentpositionguid";
			objParamPosition.Value = positionGuid;
			objParams.Add(objParamPosition);

			Velrinex.Database.cProcessParameter objRecordGuids = new cProcessParameter();
			objRecordGuids.Nullable = true;
			objRecordGuids.Name = "SelectedRecordGuids";
			// Example: selections with GUIDs "a" and "b" are sent as "a,b".
			objRecordGuids.Value = recordGuids.Select(x => x.GUID).Join(",");
			objParams.Add(objRecordGuids);


			Velrinex.Database.cProcessParameter objParamProperty = new cProcessParameter();
			objParamProperty.Nullable = true;
			objParamProperty.Name = "classproperty";
			objParamProperty.Value = propertyGuid;
			objParams.Add(objParamProperty);

			Task.Run(async () => await this._serverConnector.DoObjectProcess(targetPropertyObjectName, "spAddRemovePropertyValues", objParams)).Wait();
		}

        
		/// <summary>
		/// Eingabe des neuen Wertes an der Eigenschaft
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="value">The value to set on the component.</param>
		public override void SetValue(object component, object value)
		{
			// Setting this makes later GetValue calls read back from the server instead of the
			// view model row.
			this.SetIsRequired(true);

            // A string is not an IEnumerable<object>, since char is a value type, so text takes
            // the single-value path; in a list, elements that are not OptionValues are dropped by
            // OfType.
            var rqValue = value as IEnumerable<object>;

			if (rqValue != null)
			{
				this.AddMultipleValuesToProperty(_tableName, 
					_detailsRow["PositionGuid"] + "", 
					rqValue.OfType<OptionValues>().ToList(), 
					_detailsRow["PropertyGuid"] + ""
					);
				return;
			}

			Velrinex.Database.cFieldNames fields = new Velrinex.Database.cFieldNames {
				"PositionGuid",
				TextValueField,
				NumberValueField,
				DecimalValueField,
				FlagValueField,
				AmountValueField,
				CountValueField,
				FlagSetField,
				StartDateField,
				NoteField,
				CommentField,
				EndDateField,
				DateField,
				SelectionField
			};

			Func<Task> saveValue = async () =>
			{
				var table = new ServerConnectorDataTable( _serverConnector, _tableName, fields );
				var filter = new cFilter();
				filter.Comparisons.Add( new cFilterComparison( "PositionGuid", eFieldComparison.Equal, _detailsRow[ "PositionGuid" ] + "" ) );

				await table.Open( filter );

				// Without an existing row for the position nothing is written; no row is created.
				if ( table.RowCount <= 0 )
					return;

				await table.Edit();

				// FlagOption also sets FlagSet, which HasStoredValue checks; an unlisted Name
				// still runs Edit and Update with no column changed.
				switch ( this.Name )
				{
					case NumberOptionName:
						await table.SetFieldValue( NumberValueField, value );
						break;
					case FlagOptionName:
						await table.SetFieldValue( FlagValueField, value );
						await table.SetFieldValue( FlagSetField, true );
						break;
					case DecimalOptionName:
						await table.SetFieldValue( DecimalValueField, value );
						break;
					case SelectionOptionName:
						await table.SetFieldValue( SelectionField, value );
						break;
					case AmountOptionName:
						await table.SetFieldValue( AmountValueField, value );
						break;
					case NoteOptionName:
						await table.SetFieldValue( NoteField, value );
						break;
					case DateOptionName:
						await table.SetFieldValue( DateField, value );
						break;
					case CommentOptionName:
						await table.SetFieldValue( CommentField, value );
						break;
					case StartDateOptionName:
						await table.SetFieldValue( StartDateField, value );
						break;
					case TextOptionName:
						await table.SetFieldValue( TextValueField, value );
						break;
					case CountOptionName:
						await table.SetFieldValue( CountValueField, value );
						break;
					case EndDateOptionName:
						await table.SetFieldValue( EndDateField, value );
						break;
				}

				await table.Update();
			};

			// SetValue blocks until the save finishes, so the server has the new value before the
			// grid reads it back, and errors reach the caller.
			Task.Run( async () => await saveValue() ).Wait();
		}


		/// <summary>
		/// Always false, so the value is never reported as differing from its default.
		/// </summary>
		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
