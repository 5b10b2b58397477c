using Velrinex.Client.Windows.ControlsV2.Common;
using Newtonsoft.Json;
using System;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Models
{
    /// <summary>
    /// A named dashboard setting whose property changes are announced through OnPropertyChanged.
    /// </summary>
    public class SettingObjectModel : ViewModelBase
    {
        #region Fields

        private string _caption;
        private string _guid;
        private string _name;
        private SettingType _type;
        private object _visibilityLevel;
        private string _value;
        private SettingObjectModelValue _valueParsed;

        #endregion

        #region Properties

        public string Caption
        {
            get => _caption;
            set
            {
                if (value == _caption)
                    return;

            _caption = value;
            OnPropertyChanged(nameof(Caption));
            }
        }

        public string GUID
        {
            get => _guid;
            set
            {
                if (value == _guid)
                    return;

                _guid = value;
                OnPropertyChanged(nameof(GUID));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value == _name)
                    return;

                _name    = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public SettingType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;

            _type = value;
            OnPropertyChanged(nameof(Type));
            }
        }

        public object VisibilityLevel
        {
            get => _visibilityLevel;
            set
            {
                // Compares object references, so a boxed value equal to the current one still
                // counts as a change.
                if (_visibilityLevel == value)
                    return;

            _visibilityLevel = value;
            OnPropertyChanged(nameof(VisibilityLevel));
            }
        }

        public string Value
        {
            get => _value;
            // No equality guard, so every assignment raises a change notice even when the value is
            // unchanged.
            set
            {
                _value = value;
                // Reading ValueParsed creates the parsed object on first use, so it always exists
                // here and is kept in step with the raw string.
                ValueParsed.ValueString = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Lazily built from the current Value; excluded from JSON so only the raw string is saved.
        /// </summary>
        [JsonIgnore]
        public SettingObjectModelValue ValueParsed => _valueParsed ?? (_valueParsed = new SettingObjectModelValue { ValueString = Value });

        #endregion

        #region Methods

        /// <summary>
        /// Equality and the hash both look only at Value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SettingObjectModel)
                return Value == ((SettingObjectModel) obj).Value;
            return false;
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return $"{_name}:{Value}";
        }

        #endregion

        /// <summary>The object whose records a design setting shows (a list loads the design with it).</summary>
        public string objectName { get; set; }

        /// <summary>The name of the connector a design setting reads its records through.</summary>
        public string connector { get; set; }

        /// <summary>
        /// The grid columns of the list design's layout; none when the design holds no layout.
        /// </summary>
        [JsonIgnore]
        public System.Collections.Generic.IEnumerable<Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column.ColumnXml> Columns =>
            ValueParsed.ListDesign.LayoutSettings?.Columns;

        /// <summary>
        /// Set when a tool button's icon is hidden by the saved design (the inverse of its IsVisible flag).
        /// </summary>
        [JsonIgnore]
        public bool iconInVisible { get; set; }
    }
}
