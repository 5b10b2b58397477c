/*
 * View model for a single field control in a detail view. It wraps a field decorator, mirrors the
 * field's value into the detail view's current row, and exposes the control type, editability and
 * value forms for binding. Assigning DetailViewViewModel starts an async init that waits for the
 * data table to load and then sets read-only and tab-stop state. Assigning FieldDecorator
 * subscribes to the decorator, rebuilds the data provider, derives the control type and copies in
 * the value, so DetailViewViewModel must already be assigned by then. Selection-box fields can be
 * linked once to a SelectionBoxViewModel whose modified state feeds IsChanged and the detail view.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerExtensions;
using Velrinex.Client.Common.Utility.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.ComponentModel;
using static Velrinex.Client.Common.Utils.Helpers.GeneralHelpers;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.DetailView
{
    public class VelrinexControlFieldViewModel : Velrinex.Client.Common.Models.ModelBase
    {
        #region Constants

        /// <summary>
        /// Constants matching each bindable property's name via nameof, so PropertyChanged
        /// notifications can be matched without literal strings.
        /// </summary>
        public static class PropertyNames
        {
            public const string ControlType = nameof(ControlType);
            public const string DetailViewViewModel = nameof(DetailViewViewModel);
            public const string Field = nameof(Field);
            public const string FieldDataProvider = nameof(FieldDataProvider);
            public const string IsChanged = nameof(IsChanged);
            public const string IsReadOnly = nameof(IsReadOnly);
            public const string IsTabStop = nameof(IsTabStop);
            public const string IsVisible = nameof(IsVisible);
            public const string MaxLength = nameof(MaxLength);
            public const string Name = nameof(Name);
            public const string Value = nameof(Value);
            public const string ValueConverted = nameof(ValueConverted);
            public const string ValueDisplay = nameof(ValueDisplay);
        }

        #endregion

        /// <summary>
        /// Runs as async void once the detail view model is assigned, so editability is set only
        /// after the detail view's data table has finished loading. AllowEditing sets the base state first;
        /// FieldIsEditable overrides it only when it returns a value, since null means "no
        /// override".
        /// </summary>
        private async void Init()
        {
            Action<bool> setEditable = new Action<bool>(SetEditable);
            // The constructor's call ends here because no detail view is assigned yet; the
            // effective run comes from the DetailViewViewModel setter.
            if (DetailViewViewModel is null) return;
            await DetailViewViewModel.DataTableLoadedDfd.Task;
            bool? editable = AllowEditing();
            // AllowEditing returns a plain bool, so Value is always present at this point.
            setEditable(editable.Value);
            editable = FieldIsEditable();
            if (editable.HasValue) setEditable(editable.Value);
        }
        #region Fields

        private eControlType _ControlType;
        private DetailViewViewModel _DetailViewViewModel;
        private CFieldDecorator? _FieldDecorator;
        private FieldDataProviderWrapper _FieldDataProvider;
        private bool _IsChanged;
        private bool _IsReadOnly;
        private bool _IsTabStop;
        private bool _IsVisible;
        private string _Name;
        private object _Value;
        /// <summary>
        /// Set by the first SetupForSelectionBox call so that a second call on the same instance
        /// throws.
        /// </summary>
        private bool _IsSetupForSelectionBox;

        #endregion Fields

        #region Contructor

        public VelrinexControlFieldViewModel()
        {
            Init();
        }

        #endregion Contructor

        #region Private Methods

        /// <summary>
        /// Decides base editability in order: a new record (edit mode None or AddNew) on an
        /// editable object, then the field's AlwaysEditable, IsCustomField or a false
        /// ControlReadOnly flag each grant editing. Only read-only fields reach the dotted-name
        /// checks below.
        /// </summary>
        private bool AllowEditing()
        {
            eDataSetEditMode editMode = DetailViewViewModel.EditMode;
            DatabaseObjectModel databaseObject = DetailViewViewModel.DatabaseObject;
            bool newRecord = editMode == eDataSetEditMode.None || editMode == eDataSetEditMode.AddNew;
            if (newRecord && databaseObject.AllowEdit) return true;
            if (Field.AlwaysEditable) return true;
            if (Field.IsCustomField) return true;
            if (!Field.ControlReadOnly) return true;

            // A name with no dot stays read-only, and one with two or more dots is editable.
            // Exactly one dot, as in "Order.Number", means the part before the dot names a related
            // table.
            int dotCount = FieldName.Count(ch => ch == '.');
            if (dotCount < 1) return false;
            if (dotCount > 1) return true;

            string relatedTable = FieldName.Substring(0, FieldName.IndexOf(".", StringComparison.Ordinal));
            // The parent's flag decides only when the relation entry for that table names this
            // exact field. For example, if RelationFieldNames["Order"] is "Order.Number", then
            // Order's decorator is checked next; any other entry makes the field editable.
            if (CollectionHelpers.TryFetchValueR<string, string>(DetailViewViewModel.RelationFieldNames, relatedTable, null) != FieldName) return true;

            CFieldDecorator? relatedTableField = CollectionHelpers.TryFetchValueR<string, CFieldDecorator>(DetailViewViewModel.FieldDecorators, relatedTable, null);
            // With no decorator for the related table, the field stays read-only; otherwise it
            // inherits the inverse of that decorator's ControlReadOnly.
            if (relatedTableField is null) return false;
            return !relatedTableField.ControlReadOnly;
        }

        /// <summary>
        /// Per-object override applied after AllowEditing: true or false replaces the base result,
        /// and null leaves it unchanged.
        /// </summary>
        private Nullable<bool> FieldIsEditable()
        {
            if (DatabaseObject.Name == "Untersuchung")
            {
                // These two fields become editable only while RestrictFieldEditing is off.
                if (!Config.Instance.RestrictFieldEditing)
                {
                    if ((FieldName == "Untersuchungskategorie_FK") || (FieldName == "Name"))
                    {
                        return true;
                    }
                }
                // These two fields are forced read-only whatever the configuration says.
                if ((FieldName == "Kapselung_FK") || (FieldName == "Entsorgung_FK"))
                {
                    return false;
                }
            }
            return default(Nullable<bool>);
        }


        public eControlType ControlType
        {
            get => _ControlType;
            private set
            {
                if (_ControlType == value) return;
                _ControlType = value;
                OnPropertyChanged(nameof(ControlType));
            }
        }

        private eControlType CalcControlType()
        {
            return CalcControlType_NewSolution();
        }

        /// <summary>
        /// Uses the parent relation field's control type when this field is the one the relation
        /// names for that parent. Otherwise the field keeps its own type.
        /// </summary>
        private eControlType CalcControlType_NewSolution()
        {
            CFieldDecorator? relatedField = FieldDecorator.GetParentFieldDecorator(DetailViewViewModel.FieldDecorators);
            if (relatedField is null) return Field.ControlType;

            if (CollectionHelpers.TryFetchValueR<string, string>(DetailViewViewModel.RelationFieldNames, relatedField.Name, null) != FieldName) return Field.ControlType;

            if (relatedField.ControlType != eControlType.Selectionbox)
            {
                // Only logs; the parent's control type is still returned below.
                this.LogWarning("The related field is expected to be shown as a selection box.", null, nameof(CalcControlType_NewSolution));
            }
            return relatedField.ControlType;
        }

        private eControlType CalcControlType_FromRelatedFields()
        {
            CFieldDecorator? relatedField = FieldDecorator.GetRelatedFieldDecorators(DetailViewViewModel.FieldDecorators, false).FirstOrDefault();
            if (relatedField is null) return Field.ControlType;

            if (FieldType == eFieldType.Text) return relatedField.ControlType;
            if (Field.ControlType == eControlType.Checkbox) return Field.ControlType;
            if (Field.ControlType == eControlType.Picture) return Field.ControlType;
            if (Field.ControlType == eControlType.Document) return Field.ControlType;
            if (Field.Type == eFieldType.Double) return relatedField.ControlType;
            if (Field.Type == eFieldType.Time) return relatedField.ControlType;
            if (Field.Type == eFieldType.Date) return relatedField.ControlType;
            return Field.ControlType;
        }
        #endregion Private Methods

        #region Properties

        public DetailViewViewModel DetailViewViewModel
        {
            get => _DetailViewViewModel;
            private set
            {
                if (_DetailViewViewModel == value) return;
                _DetailViewViewModel = value;
                OnPropertyChanged(nameof(DetailViewViewModel));
                // Every assignment of a different detail view starts a fresh Init, which waits for
                // that view's data table.
                Init();
            }
        }

        public DatabaseObjectModel DatabaseObject => DetailViewViewModel.DatabaseObject;

        public cField? Field => FieldDecorator?.Core;

        public CFieldDecorator? FieldDecorator
        {
            get => _FieldDecorator;
            private set
            {
                if (_FieldDecorator == value) return;
                // Unsubscribing before the swap stops the old decorator from pushing values into
                // this instance.
                if (_FieldDecorator is not null) _FieldDecorator.PropertyChanged -= OnFieldDecoratorPropertyChanged;
                _FieldDecorator = value;

                // The provider, control type and value are rebuilt from the new Field in this
                // order. CalcControlType reads the detail view's FieldDecorators, and the Value
                // setter writes to its current row.
                FieldDataProvider = new FieldDataProviderWrapper(Field);
                ControlType = CalcControlType();
                Value = Field.Value;
                if (_FieldDecorator is not null) _FieldDecorator.PropertyChanged += OnFieldDecoratorPropertyChanged;
                OnPropertyChanged(nameof(Field));
            }
        }


        private void OnFieldDecoratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string? propertyName = e.PropertyName;
            // Only changes to the decorator's Value are mirrored; other property changes are
            // ignored.
            if (propertyName == FieldDecorator.PropertyName(x => x.Value))
            {
                Value = Field.Value;
            }
        }

        public string FieldName => Field.Name;

        public eFieldType FieldType => Field.Type;

        public bool IsRequired => Field.Required;

        public string Caption => Field.Caption;

        public FieldDataProviderWrapper? FieldDataProvider
        {
            get => _FieldDataProvider;
            private set
            {
                if (_FieldDataProvider == value) return;
                _FieldDataProvider = value;
                OnPropertyChanged(nameof(FieldDataProvider));
            }
        }

        public bool IsChanged
        {
            get => _IsChanged;
            private set
            {
                if (_IsChanged == value) return;
                _IsChanged = value;
                OnPropertyChanged(nameof(IsChanged));
            }
        }

        public bool IsReadOnly
        {
            get => _IsReadOnly;
            private set
            {
                if (_IsReadOnly == value) return;
                _IsReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public bool IsTabStop
        {
            get => _IsTabStop;
            private set
            {
                if (_IsTabStop == value) return;
                _IsTabStop = value;
                OnPropertyChanged(nameof(IsTabStop));
            }
        }

        public bool IsVisible
        {
            get => _IsVisible;
            private set
            {
                if (_IsVisible == value) return;
                _IsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public short MaxLength => Field.Length;

        public string Name
        {
            get => _Name;
            private set
            {
                if (_Name == value) return;
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public object Value
        {
            get => _Value;
            set
            {
                // The comparison treats empty strings and DBNull as equal, so assigning one where
                // the other is stored writes nothing. If the write to Field.Value echoes back
                // through the decorator, this check ends the loop because _Value already matches.
                if (!IsDifferent(Value, value)) return;
                _Value = GetPersistedValue(value);
                Field.Value = _Value;
                // The normalized value goes to both the field and the current row, so the two stay
                // in sync.
                DetailViewViewModel.CurrentRow[FieldName] = _Value;

                OnPropertyChanged(nameof(Value));
                // ValueConverted and ValueDisplay are computed on each read, so they are notified
                // whenever Value changes.
                OnPropertyChanged(nameof(ValueConverted));
                OnPropertyChanged(nameof(ValueDisplay));
            }
        }

        /// <summary>
        /// Returns false when both sides are equal, or when both normalize to DBNull. For example,
        /// a = "" and b = DBNull.Value gives false. However, a = null and b = DBNull.Value gives
        /// true, because null is not normalized.
        /// </summary>
        private bool IsDifferent(object? a, object? b)
        {
            if (Equals(a, b)) return false;
            a = GetPersistedValue(a);
            b = GetPersistedValue(b);
            if (!Convert.IsDBNull(a)) return true;
            if (Convert.IsDBNull(b)) return false;
            return true;
        }

        /// <summary>
        /// Gets the persisted value from <paramref name="a"/>
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private object? GetPersistedValue(object? a)
        {
            // Maps DBNull and the empty string to DBNull.Value; null and every other value are
            // returned unchanged.
            if (Convert.IsDBNull(a)) return DBNull.Value;
            if ((a as string) == string.Empty) return DBNull.Value;
            return a;
        }

        /// <summary>
        /// Gets the value in corresponding type for user interaction
        /// </summary>
        public object? ValueConverted
        {
            // Evaluated on each read by passing the field's data provider to the current row's
            // converter; nothing is cached.
            get => DetailViewViewModel.CurrentRow.ValueConverter.Convert(FieldDataProvider);
        }

        /// <summary>
        /// Gets the value in a displayable format
        /// </summary>
        public string? ValueDisplay
        {
            // Also evaluated on each read, through the current row's display formatter.
            get => DetailViewViewModel.CurrentRow.DisplayFormatter.Format(FieldDataProvider);
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Allowed only for fields whose computed control type is Selectionbox, and only once per
        /// instance; otherwise the call throws an InvalidOperationException logged with the method
        /// name.
        /// </summary>
        public void SetupForSelectionBox(SelectionBoxViewModel selectionBox)
        {
            if (ControlType != eControlType.Selectionbox)
            {
                throw this.LogException(new InvalidOperationException(string.Format("A selection box cannot be set up for control type {0}.", ControlType)), nameof(SetupForSelectionBox));
            }
            if (_IsSetupForSelectionBox)
            {
                throw this.LogException(WithData(new InvalidOperationException("buildFailure"), new { Owner = this, Name, Field.Name }), nameof(SetupForSelectionBox));
            }
            _IsSetupForSelectionBox = true;
            // Only IsModified changes are handled: they set IsChanged and then await the detail
            // view's selection box handler.
            selectionBox.PropertyChanged += async (sender, e) =>
            {
                if (e.PropertyName != nameof(SelectionBoxViewModel.IsModified)) return;
                IsChanged = selectionBox.IsModified;
                await DetailViewViewModel.OnSelectionBoxChangedAsync(selectionBox);
            };
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Keeps the two flags opposite, so an editable control is a tab stop and a read-only one
        /// is skipped.
        /// </summary>
        private void SetEditable(bool editable)
        {
            IsTabStop = editable;
            IsReadOnly = !editable;
        }

        #endregion
    }
}
