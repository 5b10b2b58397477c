/*
 * Exposes a KPI tile's settings to an editor by passing each property straight through to a shared
 * KpiModel, so the model is the only store for the values. Each setter writes the model and then
 * raises a change notice named TileModel. Filters are edited through two lazily built
 * TileFieldFilterViewModel instances, one for the main value and one for the benchmark. Each one
 * is seeded from the model on first read, and its Filter changes are copied back into the model by
 * a handler. TileModel must be set before any other member is read, since every accessor
 * dereferences it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public class KpiSettingsViewModel : ModelBase
{
    private KpiModel _tileModel;

    /// <summary>
    /// Plain field-backed property with no notification. Replacing the model later does not rebuild
    /// filter view models that already exist, so they keep the database object and filter they were
    /// seeded with.
    /// </summary>
    public KpiModel TileModel
    {
        get => _tileModel;
        set => _tileModel = value;
    }

    public string MainTitle
    {
        get => TileModel.MainTitle;
        set
        {
            TileModel.MainTitle = value;
            // The notice carries the name TileModel rather than MainTitle, and every model-backed
            // setter below does the same. Listeners therefore see each edit as a change to
            // TileModel.
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public bool DisplayCalculatedDifference
    {
        get => TileModel.DisplayCalculatedDifference;
        set
        {
            TileModel.DisplayCalculatedDifference = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string MainValueFormatString
    {
        get => TileModel.MainValueFormatString;
        set
        {
            TileModel.MainValueFormatString = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string BenchmarkTitle
    {
        get => TileModel.BenchmarkTitle;
        set
        {
            TileModel.BenchmarkTitle = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string BenchmarkValueFormatString
    {
        get => TileModel.BenchmarkValueFormatString;
        set
        {
            TileModel.BenchmarkValueFormatString = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    /// <summary>
    /// Builds a new sequence on every read by passing false. AvailableSourceSettings passes true.
    /// </summary>
    public IEnumerable<KpiTileSourceWrapper> AvailableSourceSettingsWithoutNone =>
        KpiTileSourceWrapper.GetAllKpiSourceSettings(false);

    public KpiTileSourceWrapper MainValueSource
    {
        get => TileModel.MainValueSource;
        set
        {
            TileModel.MainValueSource = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }


    public IEnumerable<KpiTileSourceWrapper> AvailableSourceSettings =>
        KpiTileSourceWrapper.GetAllKpiSourceSettings(true);

    public KpiTileSourceWrapper BenchmarkValueSource
    {
        get => TileModel.BenchmarkValueSource;
        set
        {
            TileModel.BenchmarkValueSource = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public bool ReverseCalculation
    {
        get => TileModel.ReverseCalculation;
        set
        {
            TileModel.ReverseCalculation = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    /// <summary>
    /// Each read maps the model's thresholds through the factory into a new list. Callers get fresh
    /// ThresholdViewModel instances every time, not cached ones.
    /// </summary>
    public IEnumerable<ThresholdViewModel> AvailableThresholds
    {
        get
        {
            return TileModel.AvailableThresholds
                .Select(ThresholdViewModelFactory.CreateThresholdViewModel).ToList();
        }
    }

    public string MainSql
    {
        get => TileModel.MainSql;
        set
        {
            TileModel.MainSql = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string BenchmarkSql
    {
        get => TileModel.BenchmarkSql;
        set
        {
            TileModel.BenchmarkSql = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string MainLua
    {
        get => TileModel.MainLua;
        set
        {
            TileModel.MainLua = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public string BenchmarkLua
    {
        get => TileModel.BenchmarkLua;
        set
        {
            TileModel.BenchmarkLua = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    /// <summary>
    /// Read only when a filter view model is first created, so a connector assigned after that does
    /// not reach either filter view model.
    /// </summary>
    private IServerConnector _connector;

    public DatabaseObjectModel MainValueSelectedDatabaseObject
    {
        get => TileModel.MainValueSelectedDatabaseObject;
        set
        {
            TileModel.MainValueSelectedDatabaseObject = value;
            OnPropertyChanged(nameof(TileModel));
            // Runs after the model write, so if this access creates the filter view model lazily,
            // it is already seeded with the new object. The assignment then repeats the same
            // value.
            MainValueTileFieldFilterViewModel.SelectedDatabaseObject = value;
        }
    }

    public IServerConnector Connector
    {
        get => _connector;
        set
        {
            _connector = value;
            OnPropertyChanged();
        }
    }

    public cField MainValueSelectedField
    {
        get => TileModel.MainValueSelectedField;
        set
        {
            TileModel.MainValueSelectedField = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public cField BenchmarkValueSelectedField
    {
        get => TileModel.BenchmarkValueSelectedField;
        set
        {
            TileModel.BenchmarkValueSelectedField = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public IEnumerable<AggregationWrapper> AvailableAggregations =>
        AggregationWrapper.GetAvailableAggregations();

    public AggregationWrapper MainValueAggregation
    {
        get => TileModel.MainValueAggregation;
        set
        {
            TileModel.MainValueAggregation = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public AggregationWrapper BenchmarkValueAggregation
    {
        get => TileModel.BenchmarkValueAggregation;
        set
        {
            TileModel.BenchmarkValueAggregation = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    /// <summary>
    /// Written only by OnMainValueFilterChanged, which keeps the model's filter in step with the
    /// filter view model.
    /// </summary>
    private cFilter MainValueFilter
    {
        get => TileModel.MainValueFilter;
        set
        {
            TileModel.MainValueFilter = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }
    private cFilter BenchmarkValueFilter
    {
        get => TileModel.BenchmarkValueFilter;
        set
        {
            TileModel.BenchmarkValueFilter = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    private TileFieldFilterViewModel _mainValueTileFieldFilterViewModel;

    /// <summary>
    /// Created on first read from the current Connector, main database object and main filter, in
    /// setting mode with dynamic values allowed. The same instance is returned afterwards.
    /// </summary>
    public TileFieldFilterViewModel MainValueTileFieldFilterViewModel
    {
        get
        {
            if (_mainValueTileFieldFilterViewModel is null)
            {
                var tileField = new TileFieldFilterViewModel
                {
                    Connector = Connector,
                    SelectedDatabaseObject = MainValueSelectedDatabaseObject,
                    Filter = MainValueFilter,
                    SettingMode = true,
                    AllowDynamicValues = true
                };
                // Without this subscription, filter edits made in the view model would never reach
                // the model.
                tileField.PropertyChanged += OnMainValueFilterChanged;
                _mainValueTileFieldFilterViewModel = tileField;
            }
            return _mainValueTileFieldFilterViewModel;
        }
    }

    void OnMainValueFilterChanged(object sender, PropertyChangedEventArgs e)
    {
        // The nameof expression yields "Filter", so notices for any other property of the filter
        // view model are ignored.
        if (e.PropertyName != nameof(_mainValueTileFieldFilterViewModel.Filter)) return;
        // Assigning through the private property also raises the TileModel notice.
        MainValueFilter = MainValueTileFieldFilterViewModel.Filter;
    }

    private TileFieldFilterViewModel _benchmarkValueTileFieldFilterViewModel;

    /// <summary>
    /// Mirrors the main-value filter view model, but is seeded from the benchmark database object
    /// and filter. It is likewise built once, on first read.
    /// </summary>
    public TileFieldFilterViewModel BenchmarkValueTileFieldFilterViewModel
    {
        get
        {
            if (_benchmarkValueTileFieldFilterViewModel is null)
            {
                var tileField = new TileFieldFilterViewModel
                {
                    Connector = Connector,
                    SelectedDatabaseObject = BenchmarkValueSelectedDatabaseObject,
                    Filter = BenchmarkValueFilter,
                    SettingMode = true,
                    AllowDynamicValues = true
                };
                tileField.PropertyChanged += OnBenchmarkValueFilterChanged;
                _benchmarkValueTileFieldFilterViewModel = tileField;
            }
            return _benchmarkValueTileFieldFilterViewModel;
        }
    }

    void OnBenchmarkValueFilterChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only Filter notices are copied back, here into the benchmark filter on the model.
        if (e.PropertyName != nameof(_benchmarkValueTileFieldFilterViewModel.Filter)) return;
        BenchmarkValueFilter = BenchmarkValueTileFieldFilterViewModel.Filter;
    }

    public DatabaseObjectModel BenchmarkValueSelectedDatabaseObject
    {
        get => TileModel.BenchmarkValueSelectedDatabaseObject;
        set
        {
            TileModel.BenchmarkValueSelectedDatabaseObject = value;
            OnPropertyChanged(nameof(TileModel));
            // As with the main value, the model is written first, so a lazily created filter view
            // model starts with the new database object.
            BenchmarkValueTileFieldFilterViewModel.SelectedDatabaseObject = value;
        }
    }

    /// <summary>
    /// Calls the wrapper again on every read instead of holding a cached list.
    /// </summary>
    public IEnumerable<ColorWrapper> AvailableColors => ColorWrapper.GetAvailableTileBackgrounds();
}
