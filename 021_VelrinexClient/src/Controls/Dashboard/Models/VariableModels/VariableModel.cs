/*
 * Holds a dashboard variable's definition and raises change notifications through ModelBase's
 * OnPropertyChanged. The field type decides where a default is kept: TreeView variables keep it in
 * PersistedDefaultValueLabel, all others in DefaultValue, and DefaultValueDisplayed routes reads
 * and writes to the matching store. Changing FieldType clears ValueSetId for non-TreeView types
 * and resets the displayed default once a type was already set. Value holds the current value and,
 * lacking JsonProperty under opt-in serialization, is not written to JSON.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    using Velrinex.Client.Common.Models;
    using Velrinex.Client.Controls.Dashboard.Wrappers;
    using Velrinex.Types;
    using Newtonsoft.Json;

    using Converters = Velrinex.Client.Common.Converters;

    [JsonObject(MemberSerialization.OptIn)]
    public class VariableModel : ModelBase
    {
        private object defaultValue;
        private FieldTypeWrapper fieldTypeWrapper;
        private string name;
        private object value;
        private string valueSetId;
        private bool required;
        private bool multiSelect;
        private object persistedDefaultValueLabel;

        [JsonProperty("DV")]
        public object DefaultValue
        {
            get => this.defaultValue;
            set
            {
                this.defaultValue = value;
                this.OnPropertyChanged(nameof(this.DefaultValue));
            }
        }
        [JsonConverter(typeof(Converters.EnumWrapperToJsonConverter<FieldTypeWrapper, eFieldType>))]
        [JsonProperty("FT")] public FieldTypeWrapper FieldType
        {
            get => this.fieldTypeWrapper;
            set
            {
                // The previous wrapper separates a first assignment, where it is null, from a
                // later change of type.
                FieldTypeWrapper oldValue = this.fieldTypeWrapper;
                this.fieldTypeWrapper = value;

                // A null wrapper leaves ValueSetId untouched; for example, switching from TreeView
                // to any other type sets it to empty, while switching to TreeView keeps it.
                if (this.fieldTypeWrapper != null && this.fieldTypeWrapper.Type is not eFieldType.TreeView)
                {
                    this.ValueSetId = string.Empty;
                }

                // The new type is stored before this runs, so the reset hits the new type's store:
                // switching to TreeView nulls PersistedDefaultValueLabel, any other type nulls
                // DefaultValue and raises its notification.
                if (oldValue != null)
                {
                    this.DefaultValueDisplayed = null;
                }

                this.OnPropertyChanged(nameof(this.FieldType));
            }
        }
        [JsonProperty("N")]
        public string Name
        {
            get => this.name;
            set
            {
                // Unlike the other notifying setters here, Name raises a notification only when
                // the value actually changes.
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged(nameof(this.Name));
                }
            }
        }

        public object Value
        {
            get => this.value;
            set
            {
                this.value = value;
                this.OnPropertyChanged(nameof(this.Value));
            }
        }
        [JsonProperty("VI")]
        public string ValueSetId
        {
            get => this.valueSetId;
            set
            {
                this.valueSetId = value;
                this.OnPropertyChanged(nameof(this.ValueSetId));
            }
        }
        [JsonProperty("R")]
        public bool Required
        {
            get => this.required;
            set
            {
                this.required = value;
                this.OnPropertyChanged(nameof(this.Required));
            }
        }
        [JsonProperty("MS")] public bool MultiSelect
        {
            get => this.multiSelect;
            set
            {
                this.multiSelect = value;
                this.OnPropertyChanged(nameof(this.MultiSelect));
            }
        }
        /// <summary>
        /// Reads return null unless the type is TreeView, so "DVV" serializes as null for other
        /// types; the setter stores regardless of type and raises no notification.
        /// </summary>
        [JsonProperty("DVV")]
        public object PersistedDefaultValueLabel
        {
            get
            {
                if (this.fieldTypeWrapper != null && this.fieldTypeWrapper.Type is eFieldType.TreeView)
                {
                    return this.persistedDefaultValueLabel;
                }

                return null;
            }

            set => this.persistedDefaultValueLabel = value;
        }
        /// <summary>
        /// Not serialized; it only routes to whichever store the current field type uses, so a
        /// TreeView variable ignores DefaultValue here and other types ignore the label.
        /// </summary>
        public object DefaultValueDisplayed
        {
            get
            {
                if (this.fieldTypeWrapper != null && this.fieldTypeWrapper.Type is eFieldType.TreeView)
                {
                    return this.PersistedDefaultValueLabel;
                }

                return this.DefaultValue;
            }

            set
            {
                if (this.fieldTypeWrapper != null && this.fieldTypeWrapper.Type is eFieldType.TreeView)
                {
                    this.PersistedDefaultValueLabel = value;
                }
                else
                {
                    this.DefaultValue = value;
                }

                this.OnPropertyChanged(nameof(this.DefaultValueDisplayed));
            }
        }
    }
}
