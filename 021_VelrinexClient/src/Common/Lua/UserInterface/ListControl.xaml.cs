/*
 * Holds one row of up to 32 untyped cell values plus an identifier string, for display through
 * property-change notification. A caller builds a row with the constructor, which copies a
 * variable-length argument list into numbered slots through the integer indexer. The indexer maps
 * each index to one named ColumnN property, so positional and by-name access share the same 32
 * backing fields. Every ColumnN setter raises a change notification through the inherited
 * OnPropertyChanged when the stored reference changes, so a write through the indexer notifies
 * just like a write to the property.
 */
using System;

namespace Velrinex.Client.Common.Lua.UserInterface
{
    /// <summary>
    /// The row's shape is fixed at 32 slots regardless of how many values were supplied. Slots past
    /// the supplied count stay null but remain readable and writable.
    /// </summary>
    public class ListRow : Utils.NotifyPropertyChanged
    {
        /// <summary>
        /// Plain storage for the identifier passed to the constructor; nothing else in the class
        /// reads it.
        /// </summary>
        private string _guid;

        /// <summary>
        /// Fields 0 through 31 back the properties Column0 through Column31 one to one. All start
        /// as null, which the setters rely on when the constructor fills them.
        /// </summary>
        private object _column0;
        private object _column1;
        private object _column2;
        private object _column3;
        private object _column4;
        private object _column5;
        private object _column6;
        private object _column7;
        private object _column8;
        private object _column9;
        private object _column10;
        private object _column11;
        private object _column12;
        private object _column13;
        private object _column14;
        private object _column15;
        private object _column16;
        private object _column17;
        private object _column18;
        private object _column19;
        private object _column20;
        private object _column21;
        private object _column22;
        private object _column23;
        private object _column24;
        private object _column25;
        private object _column26;
        private object _column27;
        private object _column28;
        private object _column29;
        private object _column30;
        private object _column31;

        /// <summary>
        /// Records how many values the constructor received, not how many slots are non-null.
        /// </summary>
        private int _columnCount;

        /// <summary>
        /// Every ColumnN property follows the same pattern: return the field, and on set skip the
        /// write and the notification when the new value is the same reference.
        /// </summary>
        public object Column0
        {
            get => _column0;
            set
            {
                // Because both sides are typed object, == here compares references, not values. A
                // boxed int 5 replacing another boxed int 5 is a different reference, so it is
                // stored and notifies. The same holds for two equal strings that are separate
                // instances. Writing the exact same instance, or null over null, is a no-op.
                if (_column0 == value) return;
                _column0 = value;
                // The name passed must equal the property's own name, or listeners bound to this
                // property by name will not see the update. Properties 0 to 9 use nameof, which
                // yields "Column0" and so on.
                OnPropertyChanged(nameof(ListRow.Column0));
            }
        }
        public object Column1
        {
            get => _column1;
            set
            {
                if (_column1 == value) return;
                _column1 = value;
                OnPropertyChanged(nameof(ListRow.Column1));
            }
        }
        public object Column10
        {
            get => _column10;
            set
            {
                if (_column10 == value) return;
                _column10 = value;
                OnPropertyChanged(nameof(ListRow.Column10));
            }
        }

        public object Column11
        {
            get => _column11;
            set
            {
                if (_column11 == value) return;
                _column11 = value;
                // From Column10 onward the name is a string literal. It must be kept identical to
                // the property name by hand when renaming, since nothing checks it at compile
                // time.
                OnPropertyChanged("Column11");
            }
        }
        public object Column12
        {
            get => _column12;
            set
            {
                if (_column12 == value) return;
                _column12 = value;
                OnPropertyChanged("Column12");
            }
        }
        public object Column13
        {
            get => _column13;
            set
            {
                if (_column13 == value) return;
                _column13 = value;
                OnPropertyChanged("Column13");
            }
        }
        public object Column14
        {
            get => _column14;
            set
            {
                if (_column14 == value) return;
                _column14 = value;
                OnPropertyChanged("Column14");
            }
        }
        public object Column15
        {
            get => _column15;
            set
            {
                if (_column15 == value) return;
                _column15 = value;
                OnPropertyChanged("Column15");
            }
        }
        public object Column16
        {
            get => _column16;
            set
            {
                if (_column16 == value) return;
                _column16 = value;
                OnPropertyChanged("Column16");
            }
        }
        public object Column17
        {
            get => _column17;
            set
            {
                if (_column17 == value) return;
                _column17 = value;
                OnPropertyChanged("Column17");
            }
        }
        public object Column18
        {
            get => _column18;
            set
            {
                if (_column18 == value) return;
                _column18 = value;
                OnPropertyChanged("Column18");
            }
        }
        public object Column19
        {
            get => _column19;
            set
            {
                if (_column19 == value) return;
                _column19 = value;
                OnPropertyChanged("Column19");
            }
        }
        /// <summary>
        /// Declaration order is lexical (Column1, Column10 to Column19, then Column2) and has no
        /// effect. Positional lookup goes only through the indexer's switch.
        /// </summary>
        public object Column2
        {
            get => _column2;
            set
            {
                if (_column2 == value) return;
                _column2 = value;
                OnPropertyChanged(nameof(ListRow.Column2));
            }
        }
        public object Column20
        {
            get => _column20;
            set
            {
                if (_column20 == value) return;
                _column20 = value;
                OnPropertyChanged("Column20");
            }
        }
        public object Column21
        {
            get => _column21;
            set
            {
                if (_column21 == value) return;
                _column21 = value;
                OnPropertyChanged("Column21");
            }
        }
        public object Column22
        {
            get => _column22;
            set
            {
                if (_column22 == value) return;
                _column22 = value;
                OnPropertyChanged("Column22");
            }
        }
        public object Column23
        {
            get => _column23;
            set
            {
                if (_column23 == value) return;
                _column23 = value;
                OnPropertyChanged("Column23");
            }
        }
        public object Column24
        {
            get => _column24;
            set
            {
                if (_column24 == value) return;
                _column24 = value;
                OnPropertyChanged("Column24");
            }
        }
        public object Column25
        {
            get => _column25;
            set
            {
                if (_column25 == value) return;
                _column25 = value;
                OnPropertyChanged("Column25");
            }
        }
        public object Column26
        {
            get => _column26;
            set
            {
                if (_column26 == value) return;
                _column26 = value;
                OnPropertyChanged("Column26");
            }
        }
        public object Column27
        {
            get => _column27;
            set
            {
                if (_column27 == value) return;
                _column27 = value;
                OnPropertyChanged("Column27");
            }
        }
        public object Column28
        {
            get => _column28;
            set
            {
                if (_column28 == value) return;
                _column28 = value;
                OnPropertyChanged("Column28");
            }
        }
        public object Column29
        {
            get => _column29;
            set
            {
                if (_column29 == value) return;
                _column29 = value;
                OnPropertyChanged("Column29");
            }
        }
        public object Column3
        {
            get => _column3;
            set
            {
                if (_column3 == value) return;
                _column3 = value;
                OnPropertyChanged(nameof(ListRow.Column3));
            }
        }
        public object Column30
        {
            get => _column30;
            set
            {
                if (_column30 == value) return;
                _column30 = value;
                OnPropertyChanged("Column30");
            }
        }
        /// <summary>
        /// Column31 is the highest slot. The indexer has no case above 31, so a row can never carry
        /// a 33rd value.
        /// </summary>
        public object Column31
        {
            get => _column31;
            set
            {
                if (_column31 == value) return;
                _column31 = value;
                // Like the rest, this name string must match "Column31" exactly for listeners
                // keyed on that name.
                OnPropertyChanged("Column31");
            }
        }

        public object Column4
        {
            get => _column4;
            set
            {
                if (_column4 == value) return;
                _column4 = value;
                OnPropertyChanged(nameof(ListRow.Column4));
            }
        }
        public object Column5
        {
            get => _column5;
            set
            {
                if (_column5 == value) return;
                _column5 = value;
                OnPropertyChanged(nameof(ListRow.Column5));
            }
        }
        public object Column6
        {
            get => _column6;
            set
            {
                if (_column6 == value) return;
                _column6 = value;
                OnPropertyChanged(nameof(ListRow.Column6));
            }
        }
        public object Column7
        {
            get => _column7;
            set
            {
                if (_column7 == value) return;
                _column7 = value;
                OnPropertyChanged(nameof(ListRow.Column7));
            }
        }
        public object Column8
        {
            get => _column8;
            set
            {
                if (_column8 == value) return;
                _column8 = value;
                OnPropertyChanged(nameof(ListRow.Column8));
            }
        }
        public object Column9
        {
            get => _column9;
            set
            {
                if (_column9 == value) return;
                _column9 = value;
                // Column9 closes the set of nameof-based properties. Together with Column10 to
                // Column31 this gives 32 properties, matching the 32 fields and the 32 indexer
                // cases.
                OnPropertyChanged(nameof(ListRow.Column9));
            }
        }
        /// <summary>
        /// Unlike the column properties, the setter raises no change notification. A listener will
        /// not be told if the identifier is reassigned after construction.
        /// </summary>
        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
            }
        }

        /// <summary>
        /// The setter is private and only the constructor assigns it. Later writes through the
        /// indexer to higher slots do not change this count. For example, a row built with two
        /// values keeps ColumnCount 2 even after row[5] is set.
        /// </summary>
        public int ColumnCount
        {
            get => _columnCount;
            private set => _columnCount = value;
        }

        /// <summary>
        /// Maps a zero-based position to the matching ColumnN property. Valid indexes are 0 to 31
        /// inclusive, independent of ColumnCount. Reading row[10] on a two-column row returns null
        /// rather than throwing.
        /// </summary>
        public object this[int index]
        {
            get
            {
                // Each case reads through the property rather than the field. Reads stay
                // consistent with any logic placed in the getters.
                switch (index)
                {
                    case 0: return this.Column0;
                    case 1: return this.Column1;
                    case 2: return this.Column2;
                    case 3: return this.Column3;
                    case 4: return this.Column4;
                    case 5: return this.Column5;
                    case 6: return this.Column6;
                    case 7: return this.Column7;
                    case 8: return this.Column8;
                    case 9: return this.Column9;
                    case 10: return this.Column10;
                    case 11: return this.Column11;
                    case 12: return this.Column12;
                    case 13: return this.Column13;
                    case 14: return this.Column14;
                    case 15: return this.Column15;
                    case 16: return this.Column16;
                    case 17: return this.Column17;
                    case 18: return this.Column18;
                    case 19: return this.Column19;
                    case 20: return this.Column20;
                    case 21: return this.Column21;
                    case 22: return this.Column22;
                    case 23: return this.Column23;
                    case 24: return this.Column24;
                    case 25: return this.Column25;
                    case 26: return this.Column26;
                    case 27: return this.Column27;
                    case 28: return this.Column28;
                    case 29: return this.Column29;
                    case 30: return this.Column30;
                    case 31: return this.Column31;

                    // Any index below 0 or above 31 throws ArgumentOutOfRangeException on read.
                    default: throw new ArgumentOutOfRangeException("Invalid column index.");
                }
            }
            // Writes route through the property setters, so they keep the same-reference check and
            // raise the same notification as assigning ColumnN directly.
            set
            {
                switch (index)
                {
                    case 0: this.Column0 = value; break;
                    case 1: this.Column1 = value; break;
                    case 2: this.Column2 = value; break;
                    case 3: this.Column3 = value; break;
                    case 4: this.Column4 = value; break;
                    case 5: this.Column5 = value; break;
                    case 6: this.Column6 = value; break;
                    case 7: this.Column7 = value; break;
                    case 8: this.Column8 = value; break;
                    case 9: this.Column9 = value; break;
                    case 10: this.Column10 = value; break;
                    case 11: this.Column11 = value; break;
                    case 12: this.Column12 = value; break;
                    case 13: this.Column13 = value; break;
                    case 14: this.Column14 = value; break;
                    case 15: this.Column15 = value; break;
                    case 16: this.Column16 = value; break;
                    case 17: this.Column17 = value; break;
                    case 18: this.Column18 = value; break;
                    case 19: this.Column19 = value; break;
                    case 20: this.Column20 = value; break;
                    case 21: this.Column21 = value; break;
                    case 22: this.Column22 = value; break;
                    case 23: this.Column23 = value; break;
                    case 24: this.Column24 = value; break;
                    case 25: this.Column25 = value; break;
                    case 26: this.Column26 = value; break;
                    case 27: this.Column27 = value; break;
                    case 28: this.Column28 = value; break;
                    case 29: this.Column29 = value; break;
                    case 30: this.Column30 = value; break;
                    case 31: this.Column31 = value; break;

                    // Out-of-range writes throw before any field is touched, so the row is left
                    // unchanged by the failed assignment.
                    default: throw new ArgumentOutOfRangeException("Invalid column index.");
                }
            }
        }

        /// <summary>
        /// The guid and the values are stored as given. Calling it with only a guid yields an empty
        /// params array, so ColumnCount is 0 and all slots are null. Passing a null array in place
        /// of the values fails when its Length is read.
        /// </summary>
        public ListRow(string guid, params object[] columns)
        {
            this.Guid = guid;
            // The count is assigned before the loop runs. If more than 32 values are passed,
            // ColumnCount has already been set to the full length when the indexer throws at index
            // 32.
            this.ColumnCount = columns.Length;

            // Example: new ListRow("r1", "Alice", 30) sets ColumnCount to 2, Column0 to "Alice"
            // and Column1 to a boxed 30. Slots 2 through 31 stay null.
            for (int i = 0; i < columns.Length; i++)
            {
                // Each assignment goes through the indexer and the property setter. A non-null
                // value replaces the initial null and raises a notification for that column. A
                // null value equals the initial null, so no notification fires.
                this[i] = columns[i];
            }
        }
    }
}
