using Velrinex.Types;
using System;

namespace Velrinex.Database
{
    /// <summary>
    /// Describes one record field: name, type, length, captions, display and validation flags, and
    /// a value that can be read as several types.
    /// </summary>
    public class cField
    {
        /// <summary>
        /// Values that the code building a field attaches to it under a key (a report's additional
        /// fields keep the grid column or filter they stand for under cFields.FCorrespondentColumn).
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> Extensions { get; } = new System.Collections.Generic.Dictionary<string, object>();

        public void Set(string key, object value)
        {
            Extensions[key] = value;
        }

        /// <summary>
        /// The field's names for the report code (VelrinexBI.GetAdditionalFields).
        /// </summary>
        public cFieldExtension MExt => new cFieldExtension(this);

        public cField(string name)
        {
            // Changed starts false; only assigning through Value sets it, and the constructor
            // writes _value directly so a starting value does not count as a change.
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            _value = null;
            CaptionLong = string.Empty;
        }

        public cField(string name, object value)
        {
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            _value = value;
            CaptionLong = string.Empty;
        }

        /// <summary>
        /// Type-only constructors leave _value null, so every typed getter returns its default
        /// until a value is assigned.
        /// </summary>
        public cField(string name, eFieldType type)
        {
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            Type = type;
            CaptionLong = string.Empty;
        }

        public cField(string name, eFieldType type, short length)
        {
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            Type = type;
            Length = length;
            CaptionLong = string.Empty;
        }

        public cField(string name, eFieldType type, short length, eControlType controlType, bool required, bool Protected, bool events)
        {
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            Type = type;
            Length = length;
            ControlType = controlType;
            Required = required;
            this.Protected = Protected;
            Events = events;
            CaptionLong = string.Empty;
        }

        public cField(string name, eFieldType type, eControlType controlType, bool required, bool Protected, bool events)
        {
            Changed = false;
            Caption = string.Empty;
            UniqueIndexField = false;
            FilterField = false;
            ControlReadOnly = false;
            ControlVisible = true;
            ExistsInDatabase = true;
            Description = string.Empty;
            Name = name;
            Type = type;
            ControlType = controlType;
            Required = required;
            this.Protected = Protected;
            Events = events;
            CaptionLong = string.Empty;
        }

        /// <summary>
        /// Nested field names join levels with '|', so the parent of "a|b|c" is the field named
        /// "a|b". Returns null when fields is null, the name has no '|', or no field has the parent
        /// name.
        /// </summary>
        public cField GetParentField(cFields fields)
        {

            cField? parentField = null;
            if (fields != null)
            {
                // Ordinal LastIndexOf strips only the last level, giving the direct parent rather
                // than the top ancestor.
                int pos = Name.LastIndexOf("|", StringComparison.Ordinal);

                if (pos >= 0)
                {
                    parentField = fields.Item(Name.Substring(0, pos));
                }
            }

            return parentField;
        }

        /// <summary>
        /// Whether a field picker offers the field name (nested: the name is a field of a linked
        /// object under a parent field). An empty name and "KeyField", the key column the list
        /// view adds itself as a hidden first column, are never offered; no other rule is known.
        /// </summary>
        public static bool IsSelectableName(string name, bool nested)
        {
            return !string.IsNullOrEmpty(name) && name != "KeyField";
        }

        #region code from clRecord

        /// <summary>
        /// The copy is built through the Value setter, so it always starts with Changed true
        /// whatever the source held. Caption and CaptionLong are not carried over, so a copy's
        /// CaptionLong falls back to its Caption.
        /// </summary>
        public cField Copy()
        {
            return new cField(Name, Type)
            {
                Caption = Caption,
                Description = Description,
                Length = Length,
                ControlType = ControlType,
                Required = Required,
                ExistsInDatabase = ExistsInDatabase,
                IsIndexed = IsIndexed,
                ControlReadOnly = ControlReadOnly,
                ControlVisible = ControlVisible,
                FilterField = FilterField,
                Protected = Protected,
                DecimalPlaces = DecimalPlaces,
                ThousandSeparator = ThousandSeparator,
                UniqueIndexField = UniqueIndexField,
                Value = Value,
                Events = Events,
                LinkDatabaseObject = LinkDatabaseObject,
            };
        }
        #endregion

        #region properties

        private string _captionLong = string.Empty;
        private object? _value;

        public string CaptionLong
        {
            get
            {
                // An empty long caption means none was set, so the short Caption is shown instead.
                if (_captionLong.Length > 0)
                {
                    return _captionLong;
                }
                return Caption;
            }
            set => _captionLong = value;
        }

        /// <summary>
        /// Declared non-null but filled only by the constructors; every constructor sets it to
        /// empty.
        /// </summary>
        public string Caption { get; set; } = null!;
        public bool Changed { get; set; } = false;
        public bool ControlReadOnly { get; set; } = false;
        public eControlType ControlType { get; set; }
        public bool ControlVisible { get; set; } = true;
        public object? DecimalPlaces { get; set; } = null;
        public string? Description { get; set; } = null;
        /// <summary>
        /// The field's validation rule: a formula whose result the form puts into the field when
        /// its input is checked; null or empty for none.
        /// </summary>
        public string? Validierung { get; set; } = null;
        public bool Events { get; set; } = false;
        public bool ExistsInDatabase { get; set; } = true;
        public bool FilterField { get; set; } = false;
        /// <summary>
        /// The key of the field's definition record, where the server gives one; a field control
        /// takes it as the key of the detail view it opens.
        /// </summary>
        public string? Guid { get; set; } = null;
        public bool IsIndexed { get; set; } = false;
        public short Length { get; set; } = 0;
        public string? LinkDatabaseObject { get; set; } = null;
        public string Name { get; set; } = null!;
        public bool Protected { get; set; } = false;
        public bool Required { get; set; } = false;
        public object? ThousandSeparator { get; set; } = null;
        public eFieldType Type { get; set; }
        public bool UniqueIndexField { get; set; } = false;
        public object? Value
        {
            get => _value;
            // Any assignment marks the field changed, even when the new value equals the old one.
            set
            {
                _value = value;
                Changed = true;
            }
        }
        public bool ValueBool
        {
            get
            {
                // Null or database null reads as false instead of failing the conversion.
                if (VelrinexConvert.IsDbNull(_value))
                {
                    return false;
                }
                return VelrinexConvert.ToBoolean(_value);
            }
        }
        public DateTime ValueDateTime
        {
            get
            {
                if (VelrinexConvert.IsDbNull(_value))
                {
                    // Null or database null gives DateTime.MinValue.
                    return default;
                }
                return VelrinexConvert.ToDateTime(_value);
            }
        }
        public double ValueDouble
        {
            get
            {
                if (VelrinexConvert.IsDbNull(_value))
                {
                    return 0;
                }
                // Rounds to 9 decimal places to hide binary floating-point noise, e.g. 0.1 + 0.2
                // reads as 0.3 rather than 0.30000000000000004.
                return Math.Round(VelrinexConvert.ToDouble(_value), 9);
            }
        }
        public int ValueInt
        {
            get
            {
                if (VelrinexConvert.IsDbNull(_value))
                {
                    return 0;
                }
                return VelrinexConvert.ToInt32(_value);
            }
        }

        public short ValueShort
        {
            get
            {
                if (VelrinexConvert.IsDbNull(_value))
                {
                    return 0;
                }
                return VelrinexConvert.ToInt16(_value);
            }
        }

        public string ValueString
        {
            get
            {
                // Only a plain null gives an empty string here; a database null is not checked and
                // is turned into text by its own ToString.
                if (_value != null)
                {
                    return _value.ToString() ?? string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion

        /// <summary>Whether the field holds a value (neither null nor a database null).</summary>
        public bool HasValue => _value != null && _value is not DBNull;

        /// <summary>
        /// How the field is shown in a list when it is a foreign key (the list view keeps it per
        /// column with DisplayColumnname and DisplayTablename); null when nothing is set.
        /// </summary>
        public string? DisplayType { get; set; } = null;

        /// <summary>The table whose column is shown in place of the key (see DisplayType).</summary>
        public string? DisplayTablename { get; set; } = null;

        /// <summary>The column of DisplayTablename that is shown in place of the key.</summary>
        public string? DisplayColumnname { get; set; } = null;

        /// <summary>The kind of foreign key the field is; null when it is none or not known.</summary>
        public ForeignKeyType? ForeignKeyType { get; set; } = null;

        /// <summary>
        /// The full .NET type name of the values the field's type stands for (for example
        /// "System.DateTime" for DateTime and Date); "System.Object" for types without a narrower one.
        /// </summary>
        public string DataType => Type switch
        {
            eFieldType.GUID => typeof(System.Guid).FullName!,
            eFieldType.Text or eFieldType.Memo => typeof(string).FullName!,
            eFieldType.Boolean => typeof(bool).FullName!,
            eFieldType.DateTime or eFieldType.Date or eFieldType.TIMESTAMP => typeof(DateTime).FullName!,
            eFieldType.TINYINT => typeof(byte).FullName!,
            eFieldType.SmallInt => typeof(short).FullName!,
            eFieldType.Integer or eFieldType.MEDIUMINT => typeof(int).FullName!,
            eFieldType.Long or eFieldType.AutoInc => typeof(long).FullName!,
            eFieldType.Double => typeof(double).FullName!,
            eFieldType.TimeSpan or eFieldType.Time => typeof(TimeSpan).FullName!,
            eFieldType.DateTimeOffset => typeof(DateTimeOffset).FullName!,
            eFieldType.Blob or eFieldType.Image => typeof(byte[]).FullName!,
            _ => typeof(object).FullName!
        };

        /// <summary>
        /// The field's description, or its name when it has none.
        /// </summary>
        public string DescriptionOrName => string.IsNullOrEmpty(Description) ? Name : Description;
    }
}
