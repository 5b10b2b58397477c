/*
 * Holds the settings of a KPI tile, which shows a main value and an optional benchmark value; each
 * of the two has its own source, SQL, Lua, filter, field, database object, aggregation, format
 * string and title. The tile also has a list of thresholds and two flags. Newtonsoft.Json reads
 * and writes only the members marked with short JSON keys. Each marked setter except
 * AvailableThresholds stores a changed value and raises PropertyChanged through OnPropertyChanged.
 * After a tile is read from JSON, InitializeData supplies default thresholds when none were
 * stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    /// <summary>
    /// With opt-in serialization only members carrying JsonProperty are read or written, under the
    /// short key given there, such as "BL". Changing a key string means JSON saved under the old
    /// key no longer fills that property. The layout properties near the end carry no JsonProperty,
    /// so they come from the constructors and not from the stored data.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class KpiModel : QueryableTileModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs AvailableThresholds; it starts null until Initialization, the copy constructor or
        /// InitializeData assigns a list.
        /// </summary>
        private IEnumerable<ThresholdModel> _availableThresholds;

        /// <summary>
        /// Available Threshold
        /// </summary>
        [JsonProperty("ATS")]
        public IEnumerable<ThresholdModel> AvailableThresholds
        {
            get => _availableThresholds;
            // This setter only stores the reference and raises no PropertyChanged, so a listener
            // is not told when a new threshold list is assigned.
            set => _availableThresholds = value;
        }

        private string _benchmarkLua;

        /// <summary>
        /// Lua for Benchmark
        /// </summary>
        [JsonProperty("BL")]
        public string BenchmarkLua
        {
            get => _benchmarkLua;
            // Like the other settings, this setter raises a property change when BenchmarkLua changes.
            set
            {
                // String == compares text, so assigning an equal string, or null over null,
                // returns here and raises no event.
                if (_benchmarkLua == value) return;
                _benchmarkLua = value;
                OnPropertyChanged();
            }
        }

        private string _benchmarkSql;

        /// <summary>
        /// Sql Statement for Bechmark
        /// </summary>
        [JsonProperty("BS")]
        public string BenchmarkSql
        {
            get => _benchmarkSql;
            set
            {
                if (_benchmarkSql == value) return;
                _benchmarkSql = value;
                OnPropertyChanged();
            }
        }

        private string _benchmarkTitle;

        /// <summary>
        /// Title for Benchmark
        /// </summary>
        [JsonProperty("BT")]
        public string BenchmarkTitle
        {
            get => _benchmarkTitle;
            set
            {
                if (_benchmarkTitle == value) return;
                _benchmarkTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Aggregation for Benchmark Value
        /// </summary>
        [JsonProperty("BVA")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<AggregationWrapper, Aggregation>))]
        public AggregationWrapper BenchmarkValueAggregation
        {
            get => _benchmarkValueAggregation;
            set
            {
                // The early return uses the == of AggregationWrapper, so whether an equal but
                // distinct wrapper counts as unchanged depends on how that type defines ==.
                if (_benchmarkValueAggregation == value) return;
                _benchmarkValueAggregation = value;
                OnPropertyChanged();
            }
        }

        private cFilter _benchmarkValueFilter;

        /// <summary>
        /// Benchmark Value Filter
        /// </summary>
        [JsonProperty("BVF")]
        [JsonConverter(typeof(CFilterToJsonConverter))]
        public cFilter BenchmarkValueFilter
        {
            get => _benchmarkValueFilter;
            set
            {
                // cFilter is compared with its own ==, and the event fires only when that
                // comparison says the filter differs.
                if (_benchmarkValueFilter == value) return;
                _benchmarkValueFilter = value;
                OnPropertyChanged();
            }
        }

        private string _benchmarkValueFormatString;

        /// <summary>
        /// Format String for display Benchmark Value
        /// </summary>
        [JsonProperty("BVFS")]
        public string BenchmarkValueFormatString
        {
            get => _benchmarkValueFormatString;
            set
            {
                if (_benchmarkValueFormatString == value) return;
                _benchmarkValueFormatString = value;
                OnPropertyChanged();
            }
        }

        private DatabaseObjectModel _benchmarkValueSelectedDatabaseObject;

        /// <summary>
        /// Selected DatabaseObject for Benchmark Value
        /// </summary>
        [JsonProperty("BVSDO")]
        public DatabaseObjectModel BenchmarkValueSelectedDatabaseObject
        {
            get => _benchmarkValueSelectedDatabaseObject;
            set
            {
                if (_benchmarkValueSelectedDatabaseObject == value) return;
                _benchmarkValueSelectedDatabaseObject = value;
                OnPropertyChanged();
            }
        }

        private cField _benchmarkValueSelectedField;

        /// <summary>
        /// Field that is fetched for Benchmark Value
        /// </summary>
        [JsonProperty("BVSF")]
        [JsonConverter(typeof(CFieldToJsonConverter))]
        public cField BenchmarkValueSelectedField
        {
            get => _benchmarkValueSelectedField;
            set
            {
                if (_benchmarkValueSelectedField == value) return;
                _benchmarkValueSelectedField = value;
                OnPropertyChanged();
            }
        }

        private KpiTileSourceWrapper _benchmarkValueSource;

        /// <summary>
        /// KPI Source for Benchmark Value
        /// </summary>
        [JsonProperty("BVS")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<KpiTileSourceWrapper, KpiTileSource>))]
        public KpiTileSourceWrapper BenchmarkValueSource
        {
            get => _benchmarkValueSource;
            set
            {
                if (_benchmarkValueSource == value) return;
                _benchmarkValueSource = value;
                OnPropertyChanged();
            }
        }

        private string _mainLua;

        /// <summary>
        /// Lua for Main
        /// </summary>
        [JsonProperty("ML")]
        public string MainLua
        {
            get => _mainLua;
            set
            {
                if (_mainLua == value) return;
                _mainLua = value;
                OnPropertyChanged();
            }
        }

        private string _mainSql;

        /// <summary>
        /// Sql Statement
        /// </summary>
        [JsonProperty("MS")]
        public string MainSql
        {
            get => _mainSql;
            // A property change is raised here, so an edit to MainSql is announced to bindings.
            set
            {
                if (_mainSql == value) return;
                _mainSql = value;
                OnPropertyChanged();
            }
        }

        private string _mainTitle;

        /// <summary>
        /// Title for Main
        /// </summary>
        [JsonProperty("MT")]
        public string MainTitle
        {
            get => _mainTitle;
            set
            {
                if (_mainTitle == value) return;
                _mainTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Aggregation for Main Value
        /// </summary>
        [JsonProperty("MVA")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<AggregationWrapper, Aggregation>))]
        public AggregationWrapper MainValueAggregation
        {
            get => _mainValueAggregation;
            set
            {
                if (_mainValueAggregation == value) return;
                _mainValueAggregation = value;
                OnPropertyChanged();
            }
        }

        private cFilter _mainValueFilter;

        /// <summary>
        /// Main Value Filter
        /// </summary>
        [JsonProperty("MVF")]
        [JsonConverter(typeof(CFilterToJsonConverter))]
        public cFilter MainValueFilter
        {
            get => _mainValueFilter;
            set
            {
                if (_mainValueFilter == value) return;
                _mainValueFilter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Format String for display Main Value
        /// </summary>
        [JsonProperty("MVFS")]
        public string MainValueFormatString
        {
            get => _mainValueFormatString;
            set
            {
                if (_mainValueFormatString == value) return;
                _mainValueFormatString = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Selected DatabaseObject for Main Value
        /// </summary>
        [JsonProperty("MVSDO")]
        public DatabaseObjectModel MainValueSelectedDatabaseObject
        {
            get => _mainValueSelectedDatabaseObject;
            set
            {
                if (_mainValueSelectedDatabaseObject == value) return;
                _mainValueSelectedDatabaseObject = value;
                OnPropertyChanged();
            }
        }

        private cField _mainValueSelectedField;

        /// <summary>
        /// Field that is fetched for Main Value
        /// </summary>
        [JsonProperty("MVSF")]
        [JsonConverter(typeof(CFieldToJsonConverter))]
        public cField MainValueSelectedField
        {
            get => _mainValueSelectedField;
            set
            {
                if (_mainValueSelectedField == value) return;
                _mainValueSelectedField = value;
                OnPropertyChanged();
            }
        }

        private KpiTileSourceWrapper _mainValueSource;

        /// <summary>
        /// KPI Source for Main Value
        /// </summary>
        [JsonProperty("MVS")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<KpiTileSourceWrapper, KpiTileSource>))]
        public KpiTileSourceWrapper MainValueSource
        {
            get => _mainValueSource;
            set
            {
                if (_mainValueSource == value) return;
                _mainValueSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These fields back properties declared elsewhere in the class; bools start false and
        /// references start null until a setter, constructor or Initialization assigns them.
        /// </summary>
        private string _mainValueFormatString;
        private DatabaseObjectModel _mainValueSelectedDatabaseObject;
        private AggregationWrapper _benchmarkValueAggregation;
        private AggregationWrapper _mainValueAggregation;
        private bool _reverseCalculation;
        private bool _displayCalculatedDifference;

        /// <summary>
        /// Reverse Calculation
        /// </summary>
        [JsonProperty("RC")]
        public bool ReverseCalculation
        {
            get => _reverseCalculation;
            set
            {
                if (_reverseCalculation == value) return;
                _reverseCalculation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Display Calculated Difference
        /// </summary>
        [JsonProperty("DCD")]
        public bool DisplayCalculatedDifference
        {
            get => _displayCalculatedDifference;
            set
            {
                if (_displayCalculatedDifference == value) return;
                _displayCalculatedDifference = value;
                OnPropertyChanged();
            }
        }

        public KpiModel()
        {
            // These layout values carry no JsonProperty, so they are set here on every
            // construction, including the one the JSON reader performs. TileSize is qualified by
            // its namespace because the inherited property of the same name is assigned in the
            // same statement.
            DisplayOrder = TileDisplayOrder.BackgroundLowest;
            Position = PositionWrapper.Center;
            TileSize = Enumerables.TileSize.Size1x1;
            ExtendedHorizontalAlignment = true;
            ExtendedVerticalAlignment = true;
        }

        /// <summary>
        /// Takes any TileModel and passes it to the base constructor, then sets the same layout
        /// defaults as the parameterless constructor. The KPI settings are copied only when the
        /// source is itself a KpiModel; any other tile type leaves them as they were before this
        /// body ran.
        /// </summary>
        public KpiModel(TileModel model) : base(model)
        {
            DisplayOrder = TileDisplayOrder.BackgroundLowest;
            Position = PositionWrapper.Center;
            TileSize = Enumerables.TileSize.Size1x1;
            ExtendedHorizontalAlignment = true;
            ExtendedVerticalAlignment = true;

            // Each assignment goes through a setter, so a value that differs from the current one
            // raises PropertyChanged named after that property.
            if (model is KpiModel kpiModel)
            {
                // The filter, field and database object references are shared with the source tile
                // in the same way, and only the reference is assigned.
                BenchmarkValueSelectedField = kpiModel.BenchmarkValueSelectedField;
                MainValueSelectedField = kpiModel.MainValueSelectedField;
                BenchmarkValueFilter = kpiModel.BenchmarkValueFilter;
                MainValueFilter = kpiModel.MainValueFilter;
                BenchmarkValueSelectedDatabaseObject = kpiModel.BenchmarkValueSelectedDatabaseObject;
                MainValueSelectedDatabaseObject = kpiModel.MainValueSelectedDatabaseObject;
                BenchmarkValueAggregation = kpiModel.BenchmarkValueAggregation;
                MainValueAggregation = kpiModel.MainValueAggregation;
                BenchmarkValueSource = kpiModel.BenchmarkValueSource;
                MainValueSource = kpiModel.MainValueSource;
                BenchmarkValueFormatString = kpiModel.BenchmarkValueFormatString;
                MainValueFormatString = kpiModel.MainValueFormatString;
                ReverseCalculation = kpiModel.ReverseCalculation;
                DisplayCalculatedDifference = kpiModel.DisplayCalculatedDifference;
                BenchmarkTitle = kpiModel.BenchmarkTitle;
                MainTitle = kpiModel.MainTitle;
                // The threshold list is not copied; both tiles hold the same enumerable, so
                // editing a ThresholdModel in one shows in the other. The strings below are
                // immutable, so sharing them has no such effect.
                AvailableThresholds = kpiModel.AvailableThresholds;
                BenchmarkSql = kpiModel.BenchmarkSql;
                MainSql = kpiModel.MainSql;
                BenchmarkLua = kpiModel.BenchmarkLua;
                MainLua = kpiModel.MainLua;
            }
        }

        /// <summary>
        /// Sets the tile type and the starting KPI settings: three empty thresholds, the main value
        /// taken from SQL, and no benchmark source. The enum values are assigned straight to the
        /// wrapper properties, which compiles only because a conversion from KpiTileSource to
        /// KpiTileSourceWrapper is defined.
        /// </summary>
        protected override void Initialization()
        {
            TileType = Enumerables.TileType.KPI;

            // Three slots are created, the same count InitializeData restores when a stored tile
            // has none.
            AvailableThresholds = new List<ThresholdModel>() { new ThresholdModel(), new ThresholdModel(), new ThresholdModel() };
            MainValueSource = KpiTileSource.Sql;
            BenchmarkValueSource = KpiTileSource.None;
        }

        /// <summary>
        /// As an iterator this runs only when enumerated and always yields exactly two items, main
        /// first and benchmark second. A null script is yielded as null rather than skipped, so
        /// callers must handle null entries.
        /// </summary>
        public override IEnumerable<string> GetLua()
        {
            yield return MainLua;
            yield return BenchmarkLua;
        }

        /// <summary>
        /// The layer the tile is drawn in; a KPI tile lies in the lowest background layer.
        /// </summary>
        public TileDisplayOrder DisplayOrder { get; set; }

        /// <summary>
        /// Where the tile's content sits inside the tile.
        /// </summary>
        public PositionWrapper Position { get; set; }

        /// <summary>
        /// True when the content stretches over the tile's whole width.
        /// </summary>
        public bool ExtendedHorizontalAlignment { get; set; }

        /// <summary>
        /// True when the content stretches over the tile's whole height.
        /// </summary>
        public bool ExtendedVerticalAlignment { get; set; }

        /// <summary>
        /// Raised by OnPropertyChanged from the setters; the event itself carries no JsonProperty
        /// and is never written to JSON.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so a call from the
        /// MainSql setter reports "MainSql"; called with no handlers attached, the null-conditional
        /// invoke does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs after the tile was read from its JSON: a tile saved without thresholds gets the
        /// three empty threshold slots a new tile starts with.
        /// </summary>
        public void InitializeData()
        {
            // Any() is checked only after the null test, so a null list never reaches it. A stored
            // list with two thresholds is kept as two and is not padded to three; only a missing
            // or empty list is replaced by three new slots.
            if (AvailableThresholds == null || !AvailableThresholds.Any())
                AvailableThresholds = new List<ThresholdModel>() { new ThresholdModel(), new ThresholdModel(), new ThresholdModel() };
        }
    }
}
