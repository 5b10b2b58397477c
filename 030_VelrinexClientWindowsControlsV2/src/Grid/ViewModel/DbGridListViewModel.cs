/*
 * View model holding the settings of a database-backed grid list: object name, filter, field
 * names, sort order, record limit, column widths, alignments and calculated-column edit settings.
 * Most setters compare the new value with the current one and call OnPropertyChanged only when
 * they differ. MaxRecords notifies on every assignment, and the calculated-column dictionary never
 * notifies.
 */
using Velrinex.Client.Windows.ControlsV2.Common;
using Velrinex.Database;
using DevExpress.Xpf.Editors.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;

public class DbGridListViewModel: ViewModelBase
{

    private string _DatabaseObjectName;

    private cFilter _Filter;

    private cFieldNames _FieldNames;

    private Dictionary<string, double> _ColumnsWidth;

    private int _MaxRecords;

    private cOrderBy _OrderBy;

    private Dictionary<string, HorizontalAlignment> _HorizontalAlignments;

    public Dictionary<string, HorizontalAlignment> HorizontalAlignments
    {
        get => _HorizontalAlignments;
        set
        {
            // SequenceEqual compares key/value pairs in enumeration order, so the same entries in
            // a different order count as a change. While no value is held, any assignment
            // notifies; once one is held, the new value must not be null.
            if (_HorizontalAlignments == null || !_HorizontalAlignments.SequenceEqual(value))
            {
                _HorizontalAlignments = value;
                OnPropertyChanged(nameof(HorizontalAlignments));
            }
        }
    }
    public cOrderBy OrderBy
    {
        get => _OrderBy;
        set
        {
            // Only OrderByFields is compared, so two orders with equal fields count as equal even
            // if they differ elsewhere.
            if (_OrderBy == null || !_OrderBy.OrderByFields.SequenceEqual(value.OrderByFields))
            {
                _OrderBy = value;
                OnPropertyChanged(nameof(OrderBy));
            }
        }

    }

    public int MaxRecords
    {
        // A limit that is unset or zero reads as 150, so setting 0 restores the default; any other
        // value, including a negative one, is returned as stored.
        get => _MaxRecords == 0 ? 150 : _MaxRecords;
        set
        {
            _MaxRecords = value;
            OnPropertyChanged(nameof(MaxRecords));
        }

    }

    /// <summary>
    /// Gets or sets the name of the underlying database object.
    /// </summary>
    public string DatabaseObjectName
    {
        get => _DatabaseObjectName;
        set
        {
            // This comparison is ordinal and case-sensitive, so a name that differs only in case
            // is stored and notified.
            if(_DatabaseObjectName == null || !_DatabaseObjectName.Equals(value))
            {
                _DatabaseObjectName = value;
                OnPropertyChanged(nameof(DatabaseObjectName));
            }
        }
    }

    public cFilter Filter
    {
        get => _Filter;
        set
        {
            // Only the filter's Comparisons are compared, in order.
            if(_Filter ==null || !_Filter.Comparisons.SequenceEqual(value.Comparisons)) 
            { 
                _Filter = value; 
                OnPropertyChanged(nameof(Filter)); 
            }
        }

    }

    public cFieldNames FieldNames
    {
        get => _FieldNames;
        set
        {
            if (_FieldNames == null || !_FieldNames.SequenceEqual(value))
            {
                _FieldNames = value;
                OnPropertyChanged(nameof(FieldNames));
            }
        }
    }

    /// <summary>
    /// The display settings of calculated columns, by column name; null when there are none.
    /// </summary>
    public Dictionary<string, BaseEditSettings> ColumnFormatConditionDictionaryForCalculatedFields { get; set; }

    public Dictionary<string,double> ColumnsWidth
    {
        get => _ColumnsWidth;
        set 
        { 
            if(_ColumnsWidth == null || !_ColumnsWidth.SequenceEqual(value))
            {
                _ColumnsWidth = value;
                OnPropertyChanged(nameof(ColumnsWidth));
            }

        }

    }
}
