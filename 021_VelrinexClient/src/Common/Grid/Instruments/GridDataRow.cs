/*
 * Wraps an IDataRow and forwards reads and writes to it, while keeping two per-field caches:
 * converted values, and display strings built from those converted values. Writes made through
 * this wrapper clear the matching cache entries. Writes made directly on Core bypass the wrapper
 * and leave stale entries. Equality and hashing go by the wrapped core, so wrappers over one row
 * compare equal.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Grid.Utilities;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
namespace Velrinex.Client.Common.Grid.Instruments;
public class GridDataRow : IDataRow
{
    /// <summary>
    /// Blocks parameterless construction, so subclasses must chain to the constructor taking a core
    /// row.
    /// </summary>
    protected GridDataRow() => throw new UnexpectedCaseException(this);
    public GridDataRow(IDataRow core)
    {
        Core = core;
        // The caches receive this wrapper rather than a value snapshot, so they read Core lazily
        // on each cache miss.
        ConvertedValues = new(this);
        DisplayValues = new(this);
    }
    public IDataRow Core { get; protected set; }

    public object this[string fieldName]
    {
        get => Core[fieldName];
        set
        {
            Core[fieldName] = value;
            // Only this field's entries are dropped, since both caches are keyed by field name.
            ConvertedValues.InvalidateFor(fieldName);
            DisplayValues.InvalidateFor(fieldName);
        }
    }
    public object this[int fieldId]
    {
        get => Core[fieldId];
        set
        {
            Core[fieldId] = value;
            // The caches are keyed by name, and an index cannot be matched to a name here, so
            // every entry is cleared.
            ConvertedValues.InvalidateAll();
            DisplayValues.InvalidateAll();
        }
    }
    public object[] ItemArray
    {
        get => Core.ItemArray;
        set
        {
            Core.ItemArray = value;
            ConvertedValues.InvalidateAll();
            DisplayValues.InvalidateAll();
        }
    }
    public IDataTable Table => Core.Table;
    public object BaseDataRow => Core.BaseDataRow;
    public T Field<T>(string name) => Core.Field<T>(name);
    /// <summary>
    /// A wrapper also equals the bare core it wraps, because a GridDataRow argument is unwrapped
    /// before comparing, for example new GridDataRow(r).Equals(r) is true.
    /// </summary>
    public override bool Equals(object obj) => obj != null && (ReferenceEquals(this, obj) || (obj is IDataRow dr && Equals(Core, dr is GridDataRow gdr ? gdr.Core : dr)));
    public override int GetHashCode() => Core?.GetHashCode() ?? 0;
    public static bool operator ==(GridDataRow left, GridDataRow right) => Equals(left, right);
    public static bool operator !=(GridDataRow left, GridDataRow right) => !Equals(left, right);
    public override string ToString() => $"DR(Type: {GetType().NiceName()}, Core: {Core})";
    #region Nested
    public ConvertedValueClass ConvertedValues { get; protected set; }
    public DisplayValueClass DisplayValues { get; protected set; }
    public abstract class ValueHelperBase
    {
        protected abstract object DoConversion(IGridFieldDataProvider gridColumn);
        protected readonly GridDataRow GridDataRow;
        /// <summary>
        /// Entries persist until invalidated. A cached null still counts as a hit, because
        /// TryGetValue succeeds.
        /// </summary>
        protected readonly Dictionary<string, object> Data;
        public ValueHelperBase(GridDataRow gridDataRow)
        {
            Data = new();
            GridDataRow = gridDataRow;
        }
        public void InvalidateFor(string fieldName) => Data.Remove(fieldName);
        public void InvalidateAll() => Data.Clear();
        public ExpandoObject AsExpandoObject()
        {
            EnsureFullCache();
            return new ExpandoObject().Import(Data);
        }
        public Dictionary<string, object> AsDictionary()
        {
            EnsureFullCache();
            return Data;
        }
        protected virtual void EnsureFullCache() => throw new UnimplementedException(this);
    }
    public class ConvertedValueClass : ValueHelperBase
    {
        public ConvertedValueClass(GridDataRow gridDataRow) : base(gridDataRow) { }
        public object this[IGridFieldDataProvider gridColumn] => Data.TryGetValue(gridColumn.FieldName, out var res) ? res : DoConversion(gridColumn);
        /// <summary>
        /// The assignment expression both caches the converted value and returns it.
        /// </summary>
        protected override object DoConversion(IGridFieldDataProvider gridColumn) => Data[gridColumn.FieldName] = GridDataRow.Core[gridColumn.FieldName].ConvertValue(gridColumn);
    }
    public class DisplayValueClass : ValueHelperBase
    {
        public DisplayValueClass(GridDataRow gridDataRow) : base(gridDataRow) { }
        public string this[IGridFieldDataProvider gridColumn] => Data.TryGetValue(gridColumn.FieldName, out var res) ? (string)res : (string)DoConversion(gridColumn);
        /// <summary>
        /// A display cache miss first goes through the ConvertedValues indexer, which may itself
        /// convert from Core and cache the result. The display string is then stored under the same
        /// field name.
        /// </summary>
        protected override object DoConversion(IGridFieldDataProvider gridColumn) => GridDataRow.ConvertedValues[gridColumn].ToDisplayValue(gridColumn, null, false).Let(res => Data[gridColumn.FieldName] = res);
    }
    #endregion
}
