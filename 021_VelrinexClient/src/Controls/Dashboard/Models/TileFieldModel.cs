using Velrinex.Client.Common.Converters;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Aggregation = Velrinex.Client.Controls.Dashboard.Enumerables.Aggregation;
using OrderBy = Velrinex.Client.Controls.Dashboard.Enumerables.OrderBy;

namespace Velrinex.Client.Controls.Dashboard.Models
{
    /// <summary>
    /// Only members marked JsonProperty are saved, under short keys to keep the stored JSON
    /// compact.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TileFieldModel
    {
        #region Fields

        private AggregationWrapper _aggregation;
        private ChartAxisWrapper _chartOption;
        private string _fieldCaption;
        private string _fieldName;
        private eFieldType _fieldType;
        private string _formatString;
        private OrderByWrapper _orderBy;
        private int _orderByPriority;
        private string _Text;
        private bool _visible;
        private int _width;

        #endregion

        #region Properties

        /// <summary>
        /// Renaming a key breaks reading of JSON already saved under the old one.
        /// </summary>
        [JsonProperty("AG")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<AggregationWrapper, Aggregation>))]
        public AggregationWrapper Aggregation
        {
            get => _aggregation;
            set => _aggregation = value;
        }

        [JsonProperty("CO")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ChartAxisWrapper, ChartAxis>))]
        public ChartAxisWrapper ChartOption
        {
            get => _chartOption;
            set => _chartOption = value;
        }

        [JsonProperty("FC")]
        public string FieldCaption
        {
            get => _fieldCaption;
            set => _fieldCaption = value;
        }

        [JsonProperty("FN")]
        public string FieldName
        {
            get => _fieldName;
            set => _fieldName = value;
        }

        [JsonProperty("FT")]
        public eFieldType FieldType
        {
            get => _fieldType;
            set => _fieldType = value;
        }

        [JsonProperty("FS")]
        public string FormatString
        {
            get => _formatString;
            set => _formatString = value;
        }

        [JsonProperty("OB")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<OrderByWrapper, OrderBy>))]
        public OrderByWrapper OrderBy
        {
            get => _orderBy;
            set => _orderBy = value;
        }

        [JsonProperty("OBP")]
        public int OrderByPriority
        {
            get => _orderByPriority;
            set => _orderByPriority = value;
        }

        [JsonProperty("T")]
        public string Text
        {
            get => _Text;
            set => _Text = value;
        }

        [JsonProperty("V")]
        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }

        [JsonProperty("W")]
        public int Width
        {
            get => _width;
            set => _width = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A null field leaves name, caption and type at their defaults; the three wrappers are
        /// always created so none starts null.
        /// </summary>
        public TileFieldModel(cField field, int orderByPriority)
        {
            Aggregation = new AggregationWrapper();
            OrderBy     = new OrderByWrapper();
            ChartOption = new ChartAxisWrapper();
            if (field != null)
            {
                FieldType     = field.Type;
                FieldName     = field.Name;
                FieldCaption  = field.Caption;
            }
            OrderByPriority = orderByPriority;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The JSON text is the identity used by Equals and GetHashCode, so any serialized change
        /// alters equality.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Two entries are equal only when their whole serialized form matches, including width,
        /// visibility and order priority.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TileFieldModel fieldModel)
                return fieldModel.ToString() == ToString();
            return false;
        }

        /// <summary>
        /// Hashing the same JSON keeps it consistent with Equals, but the hash shifts whenever a
        /// property changes, so an entry edited while inside a set or dictionary key can no longer
        /// be found.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        #endregion
    

        /// <summary>
        /// How the field's values sit in their column.
        /// </summary>
        [JsonProperty("HA")]
        public System.Windows.HorizontalAlignment Alignment { get; set; }
    }
}
