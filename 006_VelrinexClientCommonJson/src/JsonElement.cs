/*
 * Parses JSON text into a tree of named elements and turns a parsed description of a database
 * object into a data table with field metadata, rows, child objects, actions and workflow state
 * methods. setJsonElements walks Json.NET tokens flatly: object properties become named sibling
 * elements, and arrays become elements whose Elements hold the entries. Array entries carry their
 * own JSON text, which callers parse again with ReadToken. CreateDataTable builds columns and
 * fields from the "fields" array, then fills rows by position through LoadRows, while
 * UpdateDataTable applies the same kind of description to an existing table's first row and
 * fields. Field definitions sit in a static per-session cache that CreateDataTable fills, that
 * lookups resolve dotted link paths through, and that ClearFieldDefinitions empties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Json
{
	public class JsonElement : IJsonElement
	{
		/// <summary>
		/// Static cache shared by every instance and thread: the outer key is the session GUID
		/// string, the inner key has the form "&lt;databaseObject&gt;.field.&lt;fieldName&gt;", for
		/// example "orders.field.customer". Only CreateDataTable adds entries, and it never
		/// overwrites one that already exists.
		/// </summary>
		private static readonly dicJsonElementFieldDefinitionDatabaseFields dicJsonElementFieldDefinition = new dicJsonElementFieldDefinitionDatabaseFields();

		private cActions _Actions;
		private cChildDatabaseObjects _ChildDatabaseObjects;
		private IJSONElements _Elements;
		private bool _ExistsAttachments;
		private bool _ExistsComments;
		private bool _ExistsLikes;
		private cFields _Fields;
		private object _LastChange;
		private string _Name;
		private IDataTable _Table;
		private object _Value;
		private cWorkflowStateMethods _WorkflowStateMethods;

		public JsonElement()
		{
			this.LastChange = null;
		}

		/// <summary>
		/// Parses the given JSON text straight away into Elements.
		/// </summary>
		public JsonElement(string data)
		{
			this.LastChange = null;
			this.Elements = this.setJsonElements(data, null);
		}

		/// <summary>
		/// Builds a leaf element holding one token's value under the most recent property name;
		/// setJsonElements uses it for every element it creates.
		/// </summary>
		private JsonElement(string name, object value)
		{
			this.LastChange = null;
			this.Name = name;
			this.Value = value;
		}

		/// <summary>
		/// Parses from an already positioned reader when data is empty; a non-empty data string
		/// replaces the reader inside setJsonElements.
		/// </summary>
		private JsonElement(string data, JsonReader reader)
		{
			this.LastChange = null;
			this.Elements = this.setJsonElements(data, reader);
		}

		public cActions Actions
		{
			get
			{
				return this._Actions;
			}
			private set
			{
				this._Actions = value;
			}
		}

		public cChildDatabaseObjects ChildDatabaseObjects
		{
			get
			{
				return this._ChildDatabaseObjects;
			}
			private set
			{
				this._ChildDatabaseObjects = value;
			}
		}

		public void ClearFieldDefinitions(string sessionGuid)
		{
			if (!string.IsNullOrEmpty(sessionGuid))
			{
				// A null or empty session GUID is ignored. For an unknown session, GetSafe first
				// creates an empty map, so the clear is harmless.
				dicJsonElementFieldDefinition.GetSafe(sessionGuid).Clear();
			}
		}

		/// <summary>
		/// Expects Elements to be parsed already. Columns must exist before rows are loaded,
		/// because LoadRows assigns values by column position. With bCreateFields false, Fields is
		/// left as it was and only existingFields is updated. Each failure is logged and rethrown
		/// with `throw;`, which keeps the original stack trace.
		/// </summary>
		public void CreateDataTable(string sessionGuid, string databaseObjectName, cFields existingFields, bool bCreateFields)
		{
			try
			{
				this.Table = Factory.CreateDataTable();

				// Felder
				if (bCreateFields == true)
				{
					// A fresh collection is made only when fields are to be created; otherwise the
					// collection from an earlier call, or null, stays in place.
					this.Fields = new cFields();
				}

				this.ChildDatabaseObjects = new cChildDatabaseObjects();
				this.Actions = new cActions();
				this.WorkflowStateMethods = new cWorkflowStateMethods();
				// The three flags default to false and become true only when the JSON says so.
				this.ExistsAttachments = false;
				this.ExistsComments = false;
				this.ExistsLikes = false;

				// Anhänge
				if (this.Elements.Exists("attachments") == true)
				{
					this.ExistsAttachments = VelrinexConvert.ToBoolean(this.Elements.Item("attachments").Value);
				}

				// Kommentare
				if (this.Elements.Exists("comments") == true)
				{
					this.ExistsComments = VelrinexConvert.ToBoolean(this.Elements.Item("comments").Value);
				}

				// Likes
				if (this.Elements.Exists("likes") == true)
				{
					this.ExistsLikes = VelrinexConvert.ToBoolean(this.Elements.Item("likes").Value);
				}

				// Felder
				if (this.Elements.Exists("fields") == true)
				{
					// setJsonElements gives array elements a null Value, because Json.NET reports
					// no value for StartArray. A null here therefore means "fields" is an array; a
					// scalar "fields" is ignored.
					if (this.Elements.Item("fields").Value == null)
					{
						foreach (IJsonElement jsonField in this.Elements.Item("fields").Elements)
						{
							string fieldName;
							string fieldCaption;
							bool useDefinition = false;
							cField definitionField = null;
							cField existingField = null;
							eFieldType fieldType;
							eControlType controlType;
							IDataColumn column;

							// Each array entry holds its field description as JSON text in its
							// Value; parsing that text fills the entry's own Elements with keys
							// such as "name" and "type".
							jsonField.ReadToken(jsonField.Value.ToString());

							fieldName = jsonField.Elements.Item("name").Value.ToString();

							// Feld aus der Felddefinition des Datenbankobjekts übernehmen
							if ((bool)jsonField.Elements.Item("usedefinition").Value && databaseObjectName.Length > 0)
							{
								// The definition is looked up through
								// GetJSonElementFieldDefinitionFromField, so dotted names such as
								// "customer.city" resolve through link fields. A missing
								// definition is fatal for the whole table: it is logged here, then
								// logged again by the outer catch before being rethrown.
								useDefinition = true;
								definitionField = GetJSonElementFieldDefinitionFromField(sessionGuid, databaseObjectName, fieldName, 0);
								if (definitionField == null)
								{
									Log.Error(this, "Unable to get field definition for dbo: " + databaseObjectName + ", field: " + fieldName, (Exception)null, "cTableCache");
									throw new Exception("Field definition not found for dbo: " + databaseObjectName + ", field: " + fieldName);
								}

								controlType = definitionField.ControlType;
								fieldType = definitionField.Type;
								fieldCaption = definitionField.Caption;
							}
							else
							{
								// Without a definition, the type, control type and caption must
								// come from the JSON.
								controlType = new TypeConverter().GetControlType(jsonField.Elements.Item("controltype").Value.ToString());
								fieldType = new TypeConverter().GetFieldType(jsonField.Elements.Item("type").Value.ToString());
								fieldCaption = jsonField.Elements.Item("caption").Value.ToString();
							}

							// Mit den vorhandenen Feldern abgleichen
							if (existingFields != null)
							{
								existingField = existingFields.Item(fieldName);
							}

							// A matching caller-supplied field is updated in place, whichever
							// branch follows. With a definition, its size and flag properties come
							// from that definition; otherwise they come from JSON keys that must
							// all be present.
							if (existingField != null)
							{
								existingField.ControlType = controlType;
								existingField.Type = fieldType;
								existingField.Caption = fieldCaption;

								if (useDefinition == true)
								{
									existingField.Length = definitionField.Length;
									existingField.Required = definitionField.Required;
									existingField.Protected = definitionField.Protected;
									existingField.Events = definitionField.Events;
									existingField.DecimalPlaces = definitionField.DecimalPlaces;
								}
								else
								{
									// Json.NET reads JSON integers as boxed Int64, so the value is
									// unboxed to long before narrowing; unboxing straight to short
									// would throw InvalidCastException.
									existingField.Length = (short)(long)jsonField.Elements.Item("length").Value;
									existingField.Required = (bool)jsonField.Elements.Item("required").Value;
									existingField.Protected = (bool)jsonField.Elements.Item("protected").Value;
									existingField.Events = (bool)jsonField.Elements.Item("events").Value;
									existingField.DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;
								}
							}

							// Spalte anlegen
							switch (fieldType)
							{
								// Maps the field type to a column type: Boolean to bool, Date,
								// DateTime and Time all to DateTime, Integer to int, Long to long,
								// Double to double, and every other type, Text included, to
								// string.
								case eFieldType.Boolean:
									column = Factory.CreateDataColumn(fieldName, typeof(bool));
									break;
								case eFieldType.Date:
								case eFieldType.DateTime:
								case eFieldType.Time:
									column = Factory.CreateDataColumn(fieldName, typeof(DateTime));
									break;
								case eFieldType.Integer:
									column = Factory.CreateDataColumn(fieldName, typeof(int));
									break;
								case eFieldType.Long:
									column = Factory.CreateDataColumn(fieldName, typeof(long));
									break;
								case eFieldType.Double:
									column = Factory.CreateDataColumn(fieldName, typeof(double));
									break;
								default:
									column = Factory.CreateDataColumn(fieldName, typeof(string));
									break;
							}

							// Three cases follow: create a field from a cached definition, create
							// one from the JSON alone (and cache it), or, with bCreateFields
							// false, build and cache a field from JSON or adjust an existing one.
							if (bCreateFields == true)
							{
								if (useDefinition == true && definitionField != null)
								{
									// The new field takes its type, size and flags from the
									// definition, but keeps the column name, which is the possibly
									// dotted JSON name.
									cField field = new cField(column.ColumnName, definitionField.Type, definitionField.Length, definitionField.ControlType, definitionField.Required, definitionField.Protected, definitionField.Events)
									{
										LinkDatabaseObject = definitionField.LinkDatabaseObject,
										IsIndexed = definitionField.IsIndexed
									};

									// Sichtbar
									if (jsonField.Elements.Exists("visible") == true)
									{
										// The JSON decides visibility and read-only state. Filter
										// and unique-index flags come from the definition, and
										// only when "visible" is present; otherwise all four take
										// fixed defaults.
										field.ControlVisible = VelrinexConvert.ToBoolean(jsonField.Elements.Item("visible").Value);
										field.ControlReadOnly = VelrinexConvert.ToBoolean(jsonField.Elements.Item("readonly").Value);
										field.FilterField = definitionField.FilterField;
										field.UniqueIndexField = definitionField.UniqueIndexField;
									}
									else
									{
										field.ControlVisible = true;
										field.ControlReadOnly = false;
										field.FilterField = false;
										field.UniqueIndexField = false;
									}

									field.ExistsInDatabase = definitionField.ExistsInDatabase;
									// Decimal places always come from the JSON here, even though
									// the other properties come from the definition.
									field.DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;
									field.ThousandSeparator = definitionField.ThousandSeparator;
									field.Caption = definitionField.Caption;

									this.Fields.Add(field.Name, field);
								}
								else
								{
									// Optional keys fall back to these defaults when absent. Any
									// key that is present must hold a JSON boolean or integer, or
									// the casts below throw.
									short length = 0;
									bool required = false;
									bool @protected = false;
									bool events = false;

									// Geschützt
									if (jsonField.Elements.Exists("protected") == true)
									{
										@protected = (bool)jsonField.Elements.Item("protected").Value;
									}

									// Pflichtfeld
									if (jsonField.Elements.Exists("required") == true)
									{
										required = (bool)jsonField.Elements.Item("required").Value;
									}

									// Events
									if (jsonField.Elements.Exists("events") == true)
									{
										events = (bool)jsonField.Elements.Item("events").Value;
									}

									// Länge
									if (jsonField.Elements.Exists("length") == true)
									{
										length = (short)(long)jsonField.Elements.Item("length").Value;
									}

									cField field = new cField(column.ColumnName, fieldType, length, controlType, required, @protected, events)
									{
										LinkDatabaseObject = string.Empty,
										IsIndexed = false
									};

									// Link Dbo
									if (jsonField.Elements.Exists("linkdbo") == true)
									{
										field.LinkDatabaseObject = jsonField.Elements.Item("linkdbo").Value.ToString();
									}

									// Index
									if (jsonField.Elements.Exists("indexed") == true)
									{
										field.IsIndexed = VelrinexConvert.ToBoolean(jsonField.Elements.Item("indexed").Value);
									}

									// Sichtbar und Read Only
									if (jsonField.Elements.Exists("visible") == true && field.Type != eFieldType.Text)
									{
										// Text fields ignore "visible" and "readonly" and are
										// always shown as editable.
										field.ControlVisible = VelrinexConvert.ToBoolean(jsonField.Elements.Item("visible").Value);
										field.ControlReadOnly = VelrinexConvert.ToBoolean(jsonField.Elements.Item("readonly").Value);
									}
									else
									{
										field.ControlVisible = true;
										field.ControlReadOnly = false;
									}

									// Filter
									field.FilterField = false;
									if (jsonField.Elements.Exists("filter") == true)
									{
										field.FilterField = VelrinexConvert.ToBoolean(jsonField.Elements.Item("filter").Value);
									}

									// Unique Index Feld
									if (jsonField.Elements.Exists("uniqueindex") == true)
									{
										field.UniqueIndexField = VelrinexConvert.ToBoolean(jsonField.Elements.Item("uniqueindex").Value);
									}
									else
									{
										field.UniqueIndexField = false;
									}

									if (jsonField.Elements.Exists("existsindatabase") == true)
									{
										// A missing "existsindatabase" key means the field is
										// treated as a database column.
										field.ExistsInDatabase = VelrinexConvert.ToBoolean(jsonField.Elements.Item("existsindatabase").Value);
									}
									else
									{
										field.ExistsInDatabase = true;
									}

									// Decimal Point
									field.DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;

									// Thousand Separator
									if (jsonField.Elements.Exists("thousandseparator") == true)
									{
										field.ThousandSeparator = jsonField.Elements.Item("thousandseparator").Value;
									}
									else
									{
										field.ThousandSeparator = false;
									}

									field.Caption = fieldCaption;

									this.Fields.Add(field.Name, field);

									// In den Felddefinitionen ablegen
									if (sessionGuid != string.Empty && databaseObjectName != string.Empty)
									{
										// The first definition cached for a session, object and
										// field wins; later calls with different JSON leave the
										// cache entry unchanged. The cached entry is a separate
										// cField, so later edits to the table's field do not reach
										// it.
										cField foundField;
										if (!dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryGetValue(databaseObjectName + ".field." + field.Name, out foundField))
										{
											dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryAdd(databaseObjectName + ".field." + field.Name, new cField(field.Name, field.Type, field.Length, field.ControlType, field.Required, field.Protected, field.Events)
											{
												DecimalPlaces = field.DecimalPlaces,
												ExistsInDatabase = field.ExistsInDatabase,
												ThousandSeparator = field.ThousandSeparator,
												Caption = field.Caption,
												FilterField = field.FilterField,
												LinkDatabaseObject = field.LinkDatabaseObject,
												IsIndexed = field.IsIndexed,
												UniqueIndexField = field.UniqueIndexField
											});
										}
									}
								}
							}
							else if (definitionField == null)
							{
								// Reached only when bCreateFields is false and no definition is
								// used. Every key read here must be present, because none is
								// checked with Exists except "visible" and "uniqueindex".
								cField field = new cField(column.ColumnName, fieldType, (short)(long)jsonField.Elements.Item("length").Value, controlType, (bool)jsonField.Elements.Item("required").Value, (bool)jsonField.Elements.Item("protected").Value, (bool)jsonField.Elements.Item("events").Value)
								{
									LinkDatabaseObject = jsonField.Elements.Item("linkdbo").Value.ToString(),
									IsIndexed = VelrinexConvert.ToBoolean(jsonField.Elements.Item("indexed").Value)
								};

								// Sichtbar
								if (jsonField.Elements.Exists("visible") == true)
								{
									field.ControlVisible = VelrinexConvert.ToBoolean(jsonField.Elements.Item("visible").Value);
									field.ControlReadOnly = VelrinexConvert.ToBoolean(jsonField.Elements.Item("readonly").Value);
									field.FilterField = VelrinexConvert.ToBoolean(jsonField.Elements.Item("filter").Value);
									if (jsonField.Elements.Exists("uniqueindex") == true)
									{
										field.UniqueIndexField = VelrinexConvert.ToBoolean(jsonField.Elements.Item("uniqueindex").Value);
									}
									else
									{
										field.UniqueIndexField = false;
									}
								}
								else
								{
									field.ControlVisible = true;
									field.ControlReadOnly = false;
									field.FilterField = false;
									field.UniqueIndexField = false;
								}

								field.ExistsInDatabase = VelrinexConvert.ToBoolean(jsonField.Elements.Item("existsindatabase").Value);
								field.DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;
								field.ThousandSeparator = jsonField.Elements.Item("thousandseparator").Value;
								field.Caption = fieldCaption;

								// In den Felddefinitionen ablegen
								if (sessionGuid != string.Empty)
								{
									// TryAdd leaves an existing cache entry unchanged, so the
									// first description seen is the one kept.
									dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryAdd(databaseObjectName + ".field." + field.Name, new cField(field.Name, field.Type, field.Length, field.ControlType, field.Required, field.Protected, field.Events)
									{
										DecimalPlaces = field.DecimalPlaces,
										ExistsInDatabase = field.ExistsInDatabase,
										ThousandSeparator = field.ThousandSeparator,
										Caption = field.Caption,
										FilterField = field.FilterField,
										LinkDatabaseObject = field.LinkDatabaseObject,
										IsIndexed = field.IsIndexed,
										UniqueIndexField = field.UniqueIndexField
									});
								}
							}
							else if (existingFields != null && existingFields.Exists(fieldName) == true)
							{
								// Sichtbar
								if (jsonField.Elements.Exists("visible") == true)
								{
									// Reached only with a cached definition and a matching
									// existing field, so definitionField is not null here. Filter,
									// unique-index and thousand-separator settings follow the
									// definition, while visibility and decimal places follow the
									// JSON.
									existingFields.Item(fieldName).ControlVisible = VelrinexConvert.ToBoolean(jsonField.Elements.Item("visible").Value);
									existingFields.Item(fieldName).ControlReadOnly = VelrinexConvert.ToBoolean(jsonField.Elements.Item("readonly").Value);
									existingFields.Item(fieldName).FilterField = definitionField.FilterField;
									existingFields.Item(fieldName).UniqueIndexField = definitionField.UniqueIndexField;
								}
								else
								{
									existingFields.Item(fieldName).ControlVisible = true;
									existingFields.Item(fieldName).ControlReadOnly = false;
									existingFields.Item(fieldName).FilterField = false;
									existingFields.Item(fieldName).UniqueIndexField = false;
								}

								// Decimal Point
								existingFields.Item(fieldName).DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;

								// Thousand Separator
								existingFields.Item(fieldName).ThousandSeparator = definitionField.ThousandSeparator;
							}

							// A column is added for every field entry in every branch, so the
							// column order matches the order of the "fields" array.
							this.Table.Columns.Add(column);
						}
					}
				}

				if (this.Elements.Exists("minimumcapacity") == true)
				{
					this.Table.MinimumCapacity = VelrinexConvert.ToInt32(this.Elements.Item("minimumcapacity").Value);
				}

				// Letzte Änderung
				if (this.Elements.Exists("lastchange") == true)
				{
					// LastChange keeps the raw JSON value, with no type conversion. LoadRows runs
					// next, after all columns exist, because it fills cells by column index.
					this.LastChange = this.Elements.Item("lastchange").Value;
				}

				// Datensätze
				this.LoadRows();

				// Child-Datenbankobjekte
				if (this.Elements.Exists("childdatabaseobjects") == true)
				{
					// As with "fields", a null Value marks an array. Each entry is reparsed from
					// its JSON text, and only name, visible and readonly are read from it; caption
					// and link name stay empty.
					if (this.Elements.Item("childdatabaseobjects").Value == null)
					{
						foreach (IJsonElement childDatabaseObject in this.Elements.Item("childdatabaseobjects").Elements)
						{
							string childDbObjName = string.Empty;
							string childDbObjCapt = string.Empty;
							string childDbObjLinkName = string.Empty;
							bool childDbObjReadOnly;
							bool childDbObjVisible;

							childDatabaseObject.ReadToken(childDatabaseObject.Value.ToString());

							childDbObjName = childDatabaseObject.Elements.Item("name").Value.ToString();

							if (childDatabaseObject.Elements.Exists("visible") == true)
							{
								childDbObjVisible = VelrinexConvert.ToBoolean(childDatabaseObject.Elements.Item("visible").Value);
								childDbObjReadOnly = VelrinexConvert.ToBoolean(childDatabaseObject.Elements.Item("readonly").Value);
							}
							else
							{
								childDbObjVisible = true;
								childDbObjReadOnly = false;
							}

							// The child object's name is its key; adding the same name twice
							// depends on how cChildDatabaseObjects handles duplicates.
							this.ChildDatabaseObjects.Add(childDbObjName, new cChildDatabaseObject(childDbObjName, childDbObjCapt, childDbObjLinkName, string.Empty, string.Empty, string.Empty, childDbObjVisible, childDbObjReadOnly));
						}
					}
				}

				// Aktionen
				if (this.Elements.Exists("actions") == true)
				{
					if (this.Elements.Item("actions").Value == null)
					{
						foreach (IJsonElement action in this.Elements.Item("actions").Elements)
						{
							string actionName = string.Empty;
							string actionCaption = string.Empty;
							bool actionVisible = false;
							bool actionEnabled = false;

							// An action entry must contain "name", "caption", "visible" and
							// "enabled"; none of them is checked first.
							action.ReadToken(action.Value.ToString());

							actionName = action.Elements.Item("name").Value.ToString();
							actionCaption = action.Elements.Item("caption").Value.ToString();
							actionVisible = VelrinexConvert.ToBoolean(action.Elements.Item("visible").Value);
							actionEnabled = VelrinexConvert.ToBoolean(action.Elements.Item("enabled").Value);

							this.Actions.Add(actionName, new cAction(string.Empty, actionName, actionCaption, actionVisible, actionEnabled));
						}
					}
				}

				// WorkflowState
				if (this.Elements.Exists("workflowstatemethods") == true)
				{
					if (this.Elements.Item("workflowstatemethods").Value == null)
					{
						foreach (IJsonElement workflowStateMethod in this.Elements.Item("workflowstatemethods").Elements)
						{
							// Each workflow state method is keyed by its "method" value, and all
							// four keys must be present.
							workflowStateMethod.ReadToken(workflowStateMethod.Value.ToString());
							this.WorkflowStateMethods.Add(workflowStateMethod.Elements.Item("method").Value.ToString(), new cWorkflowStateMethod(	workflowStateMethod.Elements.Item("method").Value.ToString(),
																																				workflowStateMethod.Elements.Item("statename").Value.ToString(), 
																																				workflowStateMethod.Elements.Item("oldstatename").Value.ToString(), 
																																				workflowStateMethod.Elements.Item("newstatename").Value.ToString()));
						}
					}
				}
			}
			catch (Exception e)
			{
				Log.Error(this, e, "cTableCache");
				throw;
			}
		}

		/// <summary>
		/// Resolves a field definition from the session cache. A direct hit on
		/// "&lt;db&gt;.field.&lt;name&gt;" returns the cached instance itself. A dotted name is
		/// resolved through link fields and returns a copy. count tracks recursion depth.
		/// </summary>
		private static cField GetJSonElementFieldDefinitionFromField(string sessionGuid, string dataBaseName, string fieldName, int count = 0)
		{
			cField foundField = null;

			// Ermitteln des Felds wenn es nicht über ein Link-Feld erreicht wird
			if (dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryGetValue(dataBaseName + ".field." + fieldName, out foundField))
			{
				return foundField;
			}

			// A name without a dot that is missing from the cache cannot be resolved through
			// links.
			if (!fieldName.Contains('.'))
			{
				return null; // Feld nicht gefunden
			}

			// Aufteilen des Feldnamen anhand von '.'
			string[] split = fieldName.Split('.', 2, StringSplitOptions.None);
			// Splits at the first dot only. "customer.address.city" gives firstPart "customer" and
			// lastPart "address.city", and the remainder is split again one level down.
			string firstPart = split[0];
			string lastPart = split[1];

			// Link-Feld suchen
			cField linkField;
			// The first part must itself be a cached field of this object, and its
			// LinkDatabaseObject names the object in which the rest of the path is looked up.
			dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryGetValue(dataBaseName + ".field." + firstPart, out linkField);
			if (linkField == null)
			{
				return null; // Feld nicht gefunden
			}

			// Child-DatabaseObject durchsuchen bis der Feldname keinen '.' mehr enthält
			cField childField = GetJSonElementFieldDefinitionFromField(sessionGuid, linkField.LinkDatabaseObject, lastPart, count + 1);
			// Example: ("orders", "customer.city") reads "orders.field.customer", whose
			// LinkDatabaseObject is, say, "customers". It then recurses with ("customers", "city",
			// 1), which returns the cached "customers.field.city" if present.
			if (childField == null)
			{
				return null; // Feld nicht gefunden
			}

			// Kopieren des gefundenen Feldes
			cField field = childField.Copy();
			// Only the outermost call replaces the captions, so a path such as
			// "customer.address.city" is captioned after the "customer" link field of the starting
			// object, not after "city".
			if (count == 0)
			{
				field.Caption = linkField.Caption;
				field.CaptionLong = linkField.CaptionLong;
			}

			// Feld zurückgeben
			return field;
		}

		public object[] DeserializeValues(string values)
		{
			return null;
		}

		public IJSONElements Elements
		{
			get
			{
				return this._Elements;
			}
			set
			{
				this._Elements = value;
			}
		}

		public bool ExistsAttachments
		{
			get
			{
				return this._ExistsAttachments;
			}
			private set
			{
				// Assigns only when the value differs; both outcomes leave the same value in
				// place.
				if (!(this._ExistsAttachments != value))
				{
					return;
				}
				this._ExistsAttachments = value;
			}
		}

		public bool ExistsComments
		{
			get
			{
				return this._ExistsComments;
			}
			private set
			{
				if (!(this._ExistsComments != value))
				{
					return;
				}
				this._ExistsComments = value;
			}
		}

		public bool ExistsLikes
		{
			get
			{
				return this._ExistsLikes;
			}
			private set
			{
				if (!(this._ExistsLikes != value))
				{
					return;
				}
				this._ExistsLikes = value;
			}
		}

		public cFields Fields
		{
			get
			{
				return this._Fields;
			}
			private set
			{
				this._Fields = value;
			}
		}

		public object LastChange
		{
			get
			{
				return this._LastChange;
			}
			private set
			{
				// Both sides are typed object, so == compares references: an equal but separately
				// boxed value is still assigned.
				if (this._LastChange == value)
				{
					return;
				}
				this._LastChange = value;
			}
		}

		/// <summary>
		/// Appends one table row per entry in the "rows" array. Each row's own "fields" array is
		/// written by position, so the nth value goes into the nth column. Does nothing when "rows"
		/// is missing or empty.
		/// </summary>
		public void LoadRows()
		{
			if (this.Elements.Exists("rows") == false)
			{
				return;
			}

			if (this.Elements.Item("rows").Elements.Count <= 0)
			{
				return;
			}

			foreach (IJsonElement row in this.Elements.Item("rows").Elements)
			{
				// A row entry carries its JSON text in Value; parsing it exposes the row's
				// "fields" array.
				row.ReadToken(row.Value.ToString());

				// The row is added to the table before its cells are set.
				IDataRow dataRow = this.Table.NewRow();
				this.Table.Rows.Add(dataRow);

				int index = 0;
				foreach (IJsonElement field in row.Elements.Item("fields").Elements)
				{
					// Both values that VelrinexConvert.IsDbNull flags and empty strings are stored
					// as DBNull. ValueString turns a null Value into an empty string, so an empty
					// JSON string "" also ends up as DBNull.
					if (VelrinexConvert.IsDbNull(field.Value))
					{
						dataRow[index] = Factory.DBNull().Value;
					}
					else if (field.ValueString == string.Empty)
					{
						dataRow[index] = Factory.DBNull().Value;
					}
					else
					{
						dataRow[index] = field.Value;
					}

					index++;
				}
			}
		}

		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}

		/// <summary>
		/// Replaces this element's children with the elements parsed from data; an empty string
		/// yields an empty collection.
		/// </summary>
		public void ReadToken(string data)
		{
			this.Elements = this.setJsonElements(data, null);
		}

		public IDataTable Table
		{
			get
			{
				return this._Table;
			}
			set
			{
				this._Table = value;
			}
		}

		/// <summary>
		/// Applies a JSON description to an existing table and field set without creating columns.
		/// Only the first row of the table is written, and only fields already present in
		/// existingFields are touched. Unlike CreateDataTable, the attachment, comment and like
		/// flags default to true when their keys are absent.
		/// </summary>
		public void UpdateDataTable(string sessionGuid, IDataTable table, string databaseObjectName, cFields existingFields)
		{
			this.ChildDatabaseObjects = new cChildDatabaseObjects();
			this.Actions = new cActions();
			this.WorkflowStateMethods = new cWorkflowStateMethods();
			this.ExistsAttachments = true;
			this.ExistsComments = true;
			this.ExistsLikes = true;

			// Collects field names in "fields" order so that row values, which are positional, can
			// be mapped back to column names below.
			cFieldNames fieldNames = new cFieldNames();

			// Felder durchlaufen und vorhandene Felder aktualisieren
			if (this.Elements.Item("fields").Value == null)
			{
				foreach (IJsonElement jsonField in this.Elements.Item("fields").Elements)
				{
					string fieldName = string.Empty;
					cField field = null;

					jsonField.ReadToken(jsonField.Value.ToString());

					fieldName = jsonField.Elements.Item("name").Value.ToString();
					fieldNames.Add(fieldName);

					// With a definition, the field is read directly from the cache by its plain
					// name, without the dotted link resolution used in CreateDataTable. Otherwise
					// only Type and ControlType of the existing field are updated, and the rest of
					// the loop is skipped.
					if ((bool)jsonField.Elements.Item("usedefinition").Value && databaseObjectName.Length > 0)
					{
						dicJsonElementFieldDefinition.GetSafe(sessionGuid).TryGetValue(databaseObjectName + ".field." + fieldName, out field);
					}
					else
					{
						// Feld aktualisieren
						existingFields.Item(fieldName).Type = new TypeConverter().GetFieldType(jsonField.Elements.Item("type").Value.ToString());
						existingFields.Item(fieldName).ControlType = new TypeConverter().GetControlType(jsonField.Elements.Item("controltype").Value.ToString());
						continue;
					}

					// A field with no cached definition or no counterpart in existingFields is
					// left untouched.
					if (field == null || existingFields.Exists(fieldName) == false)
					{
						continue;
					}

					// Sichtbar
					if (jsonField.Elements.Exists("visible") == true)
					{
						existingFields.Item(fieldName).ControlVisible = VelrinexConvert.ToBoolean(jsonField.Elements.Item("visible").Value);
						existingFields.Item(fieldName).ControlReadOnly = VelrinexConvert.ToBoolean(jsonField.Elements.Item("readonly").Value);
						// Filter, unique-index and thousand-separator settings come from the
						// cached definition, while visibility, read-only state, decimal places and
						// the required flag come from the JSON.
						existingFields.Item(fieldName).FilterField = field.FilterField;
						existingFields.Item(fieldName).UniqueIndexField = field.UniqueIndexField;
					}
					else
					{
						existingFields.Item(fieldName).ControlVisible = true;
						existingFields.Item(fieldName).ControlReadOnly = false;
						existingFields.Item(fieldName).FilterField = false;
						existingFields.Item(fieldName).UniqueIndexField = false;
					}

					// Decimal Point
					existingFields.Item(fieldName).DecimalPlaces = jsonField.Elements.Item("decimalplaces").Value;

					// Pflichtfeld
					if (jsonField.Elements.Exists("required") == true)
					{
						existingFields.Item(fieldName).Required = VelrinexConvert.ToBoolean(jsonField.Elements.Item("required").Value);
					}

					// Thousand Separator
					existingFields.Item(fieldName).ThousandSeparator = field.ThousandSeparator;
				}
			}

			if (this.Elements.Exists("minimumcapacity") == true)
			{
				table.MinimumCapacity = VelrinexConvert.ToInt32(this.Elements.Item("minimumcapacity").Value);
			}

			// Letzte Änderung
			if (this.Elements.Exists("lastchange") == true)
			{
				this.LastChange = this.Elements.Item("lastchange").Value;
			}

			// Rows anfügen
			foreach (IJsonElement row in this.Elements.Item("rows").Elements)
			{
				// Each row entry is reparsed from its JSON text. If the table has no rows, nothing
				// is written, since no new row is created here.
				row.ReadToken(row.Value.ToString());

				if (table.Rows.Count <= 0)
				{
					continue;
				}

				// Every JSON row writes into the same first row, so with several row entries the
				// last one determines the final values.
				IDataRow dataRow = table.Rows[0];

				// First copies each existing field's current value into the row, so columns the
				// JSON omits still match the fields. A null value, or one the column rejects,
				// becomes DBNull, and the failure is logged instead of thrown.
				foreach (KeyValuePair<string, cField> item in existingFields)
				{
					try
					{
						if (item.Value.Value == null)
						{
							dataRow[item.Key] = Factory.DBNull().Value;
						}
						else
						{
							try
							{
								dataRow[item.Key] = item.Value.Value;
							}
							catch (Exception ex)
							{
								Log.Error(this, ex, "cTableCache");
								dataRow[item.Key] = Factory.DBNull().Value;
							}
						}
					}
					catch (Exception e)
					{
						Log.Error(this, e, "cTableCache");
					}
				}

				// Then overlays the JSON values by position. Example: with names ["id","title"],
				// the second value goes to column "title". Values whose column is missing are
				// skipped, but the index still advances.
				int index = 0;
				foreach (IJsonElement jsonField in row.Elements.Item("fields").Elements)
				{
					string fieldName = fieldNames[index];
					if (table.Columns[fieldName] != null)
					{
						if (jsonField.Value == null)
						{
							dataRow[fieldName] = Factory.DBNull().Value;
						}
						else if (jsonField.ValueString == string.Empty)
						{
							dataRow[fieldName] = Factory.DBNull().Value;
						}
						else
						{
							dataRow[fieldName] = jsonField.Value;
						}

						// The field takes the value as stored by the row and is reset to
						// unchanged, so the update does not show up as a user edit.
						cField field = existingFields.Item(fieldName);
						if (field != null)
						{
							field.Value = dataRow[fieldName];
							field.Changed = false;
						}
					}
					index++;
				}
			}

			// ChildDatenbankzugriffe
			if (this.Elements.Exists("childdatabaseobjects") == true)
			{
				// Child objects, actions and workflow methods are rebuilt from scratch into the
				// collections that were reset at the start of this method.
				if (this.Elements.Item("childdatabaseobjects").Value == null)
				{
					foreach (IJsonElement childDatabaseObject in this.Elements.Item("childdatabaseobjects").Elements)
					{
						string childDbObjName = string.Empty;
						string childDbObjCapt = string.Empty;
						string childDbObjLinkName = string.Empty;
						bool childDbObjReadOnly;
						bool childDbObjVisible;

						childDatabaseObject.ReadToken(childDatabaseObject.Value.ToString());

						childDbObjName = childDatabaseObject.Elements.Item("name").Value.ToString();

						if (childDatabaseObject.Elements.Exists("visible") == true)
						{
							childDbObjVisible = VelrinexConvert.ToBoolean(childDatabaseObject.Elements.Item("visible").Value);
							childDbObjReadOnly = VelrinexConvert.ToBoolean(childDatabaseObject.Elements.Item("readonly").Value);
						}
						else
						{
							childDbObjVisible = true;
							childDbObjReadOnly = false;
						}

						this.ChildDatabaseObjects.Add(childDbObjName, new cChildDatabaseObject(childDbObjName, childDbObjCapt, childDbObjLinkName, string.Empty, string.Empty, string.Empty, childDbObjVisible, childDbObjReadOnly));
					}
				}
			}

			// Aktionen
			if (this.Elements.Exists("actions") == true)
			{
				if (this.Elements.Item("actions").Value == null)
				{
					foreach (IJsonElement action in this.Elements.Item("actions").Elements)
					{
						string actionName = string.Empty;
						string actionCaption = string.Empty;
						bool actionVisible = false;
						bool actionEnabled = false;

						action.ReadToken(action.Value.ToString());

						actionName = action.Elements.Item("name").Value.ToString();
						actionCaption = action.Elements.Item("caption").Value.ToString();
						actionVisible = VelrinexConvert.ToBoolean(action.Elements.Item("visible").Value);
						actionEnabled = VelrinexConvert.ToBoolean(action.Elements.Item("enabled").Value);

						this.Actions.Add(actionName, new cAction(string.Empty, actionName, actionCaption, actionVisible, actionEnabled));
					}
				}
			}

			// Anhänge
			if (this.Elements.Exists("attachments") == true)
			{
				// The flags are read last here, but they only override the true defaults set at
				// the start.
				this.ExistsAttachments = VelrinexConvert.ToBoolean(this.Elements.Item("attachments").Value);
			}

			// Kommentare
			if (this.Elements.Exists("comments") == true)
			{
				this.ExistsComments = VelrinexConvert.ToBoolean(this.Elements.Item("comments").Value);
			}

			// Likes
			if (this.Elements.Exists("likes") == true)
			{
				this.ExistsLikes = VelrinexConvert.ToBoolean(this.Elements.Item("likes").Value);
			}

			// WorkflowState
			if (this.Elements.Exists("workflowstatemethods") == true)
			{
				if (this.Elements.Item("workflowstatemethods").Value == null)
				{
					foreach (IJsonElement workflowStateMethod in this.Elements.Item("workflowstatemethods").Elements)
					{
						workflowStateMethod.ReadToken(workflowStateMethod.Value.ToString());
						this.WorkflowStateMethods.Add(workflowStateMethod.Elements.Item("method").Value.ToString(), new cWorkflowStateMethod(	workflowStateMethod.Elements.Item("method").Value.ToString(),
																																			workflowStateMethod.Elements.Item("statename").Value.ToString(), 
																																			workflowStateMethod.Elements.Item("oldstatename").Value.ToString(), 
																																			workflowStateMethod.Elements.Item("newstatename").Value.ToString()));
					}
				}
			}
		}

		public object Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				this._Value = value;
			}
		}

		/// <summary>
		/// Never null: a null Value gives an empty string, which LoadRows and UpdateDataTable treat
		/// as DBNull.
		/// </summary>
		public string ValueString
		{
			get
			{
				if (this.Value == null)
				{
					return string.Empty;
				}
				return this.Value.ToString();
			}
		}

		public cWorkflowStateMethods WorkflowStateMethods
		{
			get
			{
				return this._WorkflowStateMethods;
			}
			private set
			{
				this._WorkflowStateMethods = value;
			}
		}

		/// <summary>
		/// Flattens Json.NET tokens into a list. Property names are remembered and given to the
		/// next value, so {"a":1,"b":true} yields elements a=1 and b=true. Nested object braces are
		/// skipped, so their properties join the same list. Arrays recurse and return at their
		/// EndArray.
		/// </summary>
		private JsonElements setJsonElements(string jsonString, JsonReader jsonReader)
		{
			JsonElements jsonElements = new JsonElements();

			// A non-empty string starts a fresh reader and ignores any reader passed in; only an
			// empty string continues with the caller's reader, as the array recursion does.
			if (jsonString.Length > 0)
			{
				jsonReader = new JsonTextReader(new StringReader(jsonString));
			}

			string name = string.Empty;

			// An empty string with no reader produces an empty collection.
			if (jsonReader == null)
			{
				return jsonElements;
			}

			while (jsonReader.Read())
			{
				JsonToken tokenType = jsonReader.TokenType;
				switch (tokenType)
				{
					// Braces are skipped, so no separate element marks the start or end of an
					// object.
					case JsonToken.StartObject:
					case JsonToken.EndObject:
						continue;
					case JsonToken.StartArray:
						{
							// The array element is named after the property before it and has a
							// null Value, because Json.NET gives StartArray no value. Its entries
							// are parsed by recursion on the same reader, which advances it past
							// the array. Example: {"rows":["{...}"]} yields element "rows" holding
							// one unnamed string entry.
							JsonElement element = new JsonElement(name, jsonReader.Value)
							{ Elements = this.setJsonElements(string.Empty, jsonReader) };
							jsonElements.Add(element);
							continue;
						}
					case JsonToken.PropertyName:
						{
							// The name is kept until the next property name, so values directly
							// inside an array keep the name in effect within that recursion, which
							// starts as empty.
							name = jsonReader.Value.ToString();
							continue;
						}
					// Closes the array being read by a recursive call; at top level this also
					// stops the parse.
					case JsonToken.EndArray:
						return jsonElements;
					default:
						{
							// Every other token, including strings, numbers, booleans and null,
							// becomes a leaf. Integers arrive as boxed long, which callers rely on
							// when they cast.
							JsonElement element = new JsonElement(name, jsonReader.Value);
							jsonElements.Add(element);
							continue;
						}
				}
			}
			return jsonElements;
		}

		/// <summary>
		/// Encodes the string as UTF-8 bytes; GetBytes writes no byte order mark.
		/// </summary>
		public static byte[] StrToByteArray(string str)
		{
			return new UTF8Encoding().GetBytes(str);
		}

		/// <summary>
		/// Per-session map from "&lt;databaseObject&gt;.field.&lt;fieldName&gt;" keys to cached
		/// field definitions.
		/// </summary>
		private class dicField : ConcurrentDictionary<string, cField>
		{
		}

		/// <summary>
		/// Maps a session GUID to that session's field definition map.
		/// </summary>
		private class dicJsonElementFieldDefinitionDatabaseFields : ConcurrentDictionary<string, dicField>
		{
			/// <summary>
			/// Returns the session's map, creating an empty one on first use, so every lookup,
			/// clear or add has a map to work on.
			/// </summary>
			public dicField GetSafe(string dbname)
			{
				dicField fields;
				if (TryGetValue(dbname, out fields))
				{
					return fields;
				}

				// If another thread adds a map for the same key between the lookup and TryAdd,
				// TryAdd fails and the map returned here is not the one kept in the dictionary.
				fields = new dicField();
				TryAdd(dbname, fields);

				return fields;
			}
		}
	}
}
