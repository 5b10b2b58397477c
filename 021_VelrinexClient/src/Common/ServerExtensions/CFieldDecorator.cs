// ReSharper disable HeuristicUnreachableCode

using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using Velrinex.Client.Common.Utility.Helpers;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.ServerExtensions
{
    /// <summary>
    /// Wraps one cField and exposes its properties for binding: every getter and setter reads or
    /// writes the wrapped field directly, and change notifications are produced only when
    /// CheckChanged compares the field with a stored snapshot, so callers must call CheckChanged
    /// after any changes for listeners to hear about them.
    /// </summary>
    public class CFieldDecorator : NotifyPropertyChanged
    {
        /// <summary>
        /// Constant property names for subscribers to match against the PropertyName of raised
        /// events; each constant equals the identifier it is named after, so it matches the names
        /// CheckChanged raises.
        /// </summary>
        public static class PropertyNames
        {
            public const string Caption        = nameof(Caption);
            public const string CaptionLong    = nameof(CaptionLong);
            public const string Changed        = nameof(Changed);
            public const string ControlReadOnly = nameof(ControlReadOnly);
            public const string ControlType    = nameof(ControlType);
            public const string ControlVisible = nameof(ControlVisible);
            public const string DecimalPlaces  = nameof(DecimalPlaces);
            public const string Description    = nameof(Description);
            public const string Events         = nameof(Events);
            public const string ExistsInDatabase = nameof(ExistsInDatabase);
            public const string FilterField    = nameof(FilterField);
            public const string IsIndexed      = nameof(IsIndexed);
            public const string Length         = nameof(Length);
            public const string LinkDatabaseObject = nameof(LinkDatabaseObject);
            public const string Name           = nameof(Name);
            public const string Protected      = nameof(Protected);
            public const string Required       = nameof(Required);
            public const string ThousandSeparator  = nameof(ThousandSeparator);
            public const string Type           = nameof(Type);
            public const string UniqueIndexField   = nameof(UniqueIndexField);
            public const string Value          = nameof(Value);
        } 
        
        /// <summary>
        /// The wrapped field, fixed for the decorator's lifetime; all property accessors, Copy and
        /// GetParentField go through it.
        /// </summary>
        private readonly cField _core;
        /// <summary>
        /// Snapshot of the wrapped field taken at construction and after each CheckChanged;
        /// CheckChanged compares the live values against it.
        /// </summary>
        private          cField _referenceClone;

        public cField Core => _core;

        /// <summary>
        /// Readable from outside, but only UpdateReferenceClone replaces it, so the snapshot can
        /// only move forward through construction or CheckChanged.
        /// </summary>
        public cField ReferenceClone
        {
            get => _referenceClone;
            private set => _referenceClone = value;
        }

        /// <summary>
        /// The snapshot is taken here, so a decorator made around a field starts with no pending
        /// changes; changes already on the field before construction are never reported.
        /// </summary>
        public CFieldDecorator(cField field)
        {
            _core = field; 
            // Must run before any CheckChanged call, since CheckChanged reads _referenceClone for
            // every comparison and would fail on a null snapshot.
            UpdateReferenceClone();
        }

        /// <summary>
        /// Raises one PropertyChanged per property whose current value differs from the snapshot,
        /// in the order listed below, then resnapshots. For example, if Caption goes from "A" to
        /// "B" on the core, the first call raises Caption and a second call raises nothing, because
        /// the new snapshot already holds "B". A property changed and then changed back between two
        /// calls raises nothing.
        /// </summary>
        public void CheckChanged()
        {
            // String comparisons here use C# string equality, so a new string instance with the
            // same text does not count as a change.
            if (_core.Caption != _referenceClone.Caption)
            {
                base.OnPropertyChanged(nameof(Caption));
            }

            if (_core.CaptionLong != _referenceClone.CaptionLong)
            {
                OnPropertyChanged(nameof(CaptionLong));
            }

            if (_core.Changed != _referenceClone.Changed)
            {
                OnPropertyChanged(nameof(Changed));
            }

            if (_core.ControlReadOnly != _referenceClone.ControlReadOnly)
            {
                OnPropertyChanged(nameof(ControlReadOnly));
            }
                
            if (_core.ControlType != _referenceClone.ControlType)
            {
                OnPropertyChanged(nameof(ControlType));
            }

            if (_core.ControlVisible != _referenceClone.ControlVisible)
            {
                OnPropertyChanged(nameof(ControlVisible));
            }

            if (_core.DecimalPlaces != _referenceClone.DecimalPlaces)
            {
                OnPropertyChanged(nameof(DecimalPlaces));
            }

            if (_core.Description !=    _referenceClone.Description)
            {
                OnPropertyChanged(nameof(Description));
            }

            if (_core.Events != _referenceClone.Events)
            {
                OnPropertyChanged(nameof(Events));
            }

            if (_core.ExistsInDatabase != _referenceClone.ExistsInDatabase)
            {
                OnPropertyChanged(nameof(ExistsInDatabase));
            }

            if (_core.FilterField != _referenceClone.FilterField)
            {
                OnPropertyChanged(nameof(FilterField));
            }

            if (_core.IsIndexed != _referenceClone.IsIndexed)
            {
                OnPropertyChanged(nameof(IsIndexed));
            }

            if (_core.Length != _referenceClone.Length)
            {
                OnPropertyChanged(nameof(Length));
            }

            if (_core.LinkDatabaseObject != _referenceClone.LinkDatabaseObject)
            {
                OnPropertyChanged(nameof(LinkDatabaseObject));
            }

            if (_core.Name != _referenceClone.Name)
            {
                OnPropertyChanged(nameof(Name));
            }

            if (_core.Protected != _referenceClone.Protected)
            {
                OnPropertyChanged(nameof(Protected));
            }

            if (_core.Required != _referenceClone.Required)
            {
                OnPropertyChanged(nameof(Required));
            }

            if (_core.ThousandSeparator != _referenceClone.ThousandSeparator)
            {
                OnPropertyChanged(nameof(ThousandSeparator));
            }

            if (_core.Type != _referenceClone.Type)
            {
                OnPropertyChanged(nameof(Type));
            }
                
            if (_core.UniqueIndexField != _referenceClone.UniqueIndexField)
            {
                OnPropertyChanged(nameof(UniqueIndexField));
            }
                
            if (_core.Value != _referenceClone.Value)
            {
                OnPropertyChanged(nameof(Value));
            }

            // Taken last so that every comparison above sees the old snapshot; resnapshotting
            // earlier would make all later comparisons equal and suppress their events.
            UpdateReferenceClone();
        }

        /// <summary>
        /// Replaces the snapshot with a fresh copy of the core, so later edits to the core do not
        /// alter the snapshot and can be detected.
        /// </summary>
        private void UpdateReferenceClone()
        {
            ReferenceClone = _core.Copy();
            // CaptionLong and Changed are set explicitly on the snapshot so that it holds the
            // core's current values for both, whatever Copy carries over; CheckChanged then does
            // not report them again on the next call.
            _referenceClone.CaptionLong = _core.CaptionLong;
            _referenceClone.Changed = _core.Changed;
        }

        /// <summary>
        /// Resolves the parent of this field to its decorator instead of its raw cField, so callers
        /// stay within the notifying wrappers. The dictionary is keyed by field name.
        /// </summary>
        public CFieldDecorator GetParentFieldDecorator(IReadOnlyDictionary<string, CFieldDecorator> fieldDecorators)
        {
            var name = _core.GetParentFieldName();
            // Returns null without a lookup when the core reports no parent name; otherwise the
            // lookup of that name is left to TryFetchValueR with null as its second argument.
            return name == null ? null : fieldDecorators.TryFetchValueR(name, null);
        }

        /// <summary>
        /// Writing through these setters changes the core immediately but raises no event by
        /// itself; the notification comes from the next CheckChanged.
        /// </summary>
        public string Caption
        {
            get => _core.Caption;
            set => _core.Caption = value;
        }

        public string CaptionLong
        {
            get => _core.CaptionLong;
            set => _core.CaptionLong = value;
        }

        public bool Changed
        {
            get => _core.Changed;
            set => _core.Changed = value;
        }
        
        public bool ControlReadOnly
        {
            get => _core.ControlReadOnly;
            set => _core.ControlReadOnly = value;
        }

        public eControlType ControlType
        {
            get => _core.ControlType;
            set => _core.ControlType = value;
        }

        public bool ControlVisible
        {
            get => _core.ControlVisible;
            set => _core.ControlVisible = value;
        }

        public object DecimalPlaces
        {
            get => _core.DecimalPlaces;
            set => _core.DecimalPlaces = value;
        }

        public string Description
        {
            get => _core.Description;
            set => _core.Description = value;
        }

        public bool Events
        {
            get => _core.Events;
            set => _core.Events = value;
        }

        public bool ExistsInDatabase
        {
            get => _core.ExistsInDatabase;
            set => _core.ExistsInDatabase = value;
        }

        public bool FilterField
        {
            get => _core.FilterField;
            set => _core.FilterField = value;
        }

        public bool IsIndexed
        {
            get => _core.IsIndexed;
            set => _core.IsIndexed = value;
        }

        public short Length
        {
            get => _core.Length;
            set => _core.Length = value;
        }

        public string LinkDatabaseObject
        {
            get => _core.LinkDatabaseObject;
            set => _core.LinkDatabaseObject = value;
        }

        public string Name
        {
            get => _core.Name;
            set => _core.Name = value;
        }

        public bool Protected
        {
            get => _core.Protected;
            set => _core.Protected = value;
        }

        public bool Required
        {
            get => _core.Required;
            set => _core.Required = value;
        }

        public object ThousandSeparator
        {
            get => _core.ThousandSeparator;
            set => _core.ThousandSeparator = value;
        }

        public eFieldType Type
        {
            get => _core.Type;
            set => _core.Type = value;
        }

        public bool UniqueIndexField
        {
            get => _core.UniqueIndexField;
            set => _core.UniqueIndexField = value;
        }

        /// <summary>
        /// Untyped raw value; the typed Value properties below read the same core value, so setting
        /// it here also changes what they return.
        /// </summary>
        public object Value
        {
            get => _core.Value;
            set => _core.Value = value;
        }

        /// <summary>
        /// The typed reads have no setters; a value can only be changed through Value.
        /// </summary>
        public bool ValueBool => _core.ValueBool;

        public DateTime ValueDateTime => _core.ValueDateTime;

        public double ValueDouble => _core.ValueDouble;

        public int ValueInt => _core.ValueInt;

        public short ValueShort => _core.ValueShort;

        public string ValueString => _core.ValueString;

        /// <summary>
        /// Returns a copy of the core field itself, not a new decorator, so the result has no
        /// snapshot and raises no notifications.
        /// </summary>
        public cField Copy()
        {
            return _core.Copy();
        }

        /// <summary>
        /// Unlike GetParentFieldDecorator, this searches a cFields collection and returns the raw
        /// parent field by delegating to the core.
        /// </summary>
        public cField GetParentField(cFields fields)
        {
            return _core.GetParentField(fields);
        }
    }
}
