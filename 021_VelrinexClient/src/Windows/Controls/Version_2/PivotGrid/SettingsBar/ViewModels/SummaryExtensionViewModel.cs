using System.Collections.Generic;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Controls.PivotGrid.Wrappers;

namespace Velrinex.Client.Windows.Controls.Version_2.PivotGrid.SettingsBar.ViewModels
{
    /// <summary>
    /// Represents the view model for the summary extension in a PivotGrid settings bar
    /// </summary>
    public class SummaryExtensionViewModel : ModelBase
    {
        /// <summary>
        /// Private backing field for the associated PivotGrid control
        /// </summary>
        private Velrinex.Client.Windows.Controls.PivotGrid.PivotGrid _pivotGrid;
        /// <summary>
        /// Caption and FieldName are compared on each caption change to detect a manual edit.
        /// </summary>
        private string _fieldName;
        private string _caption;
        private string _expression;
        private bool _isAddEnabled;
        private bool _isExpressionEnabled;
        private bool _manualCaption;
        private SummaryDisplayTypeWrapper _fieldSummaryDisplayType;

        /// <summary>
        /// Gets the collection of available fields that can be used in expressions
        /// </summary>
        public IEnumerable<SummaryDisplayTypeWrapper> AvailableSummaryDisplayFields => SummaryDisplayTypeWrapper.GetAvailableSummaryDisplayFields();

        /// <summary>
        /// Gets or sets the currently selected summary display field
        /// </summary>
        public SummaryDisplayTypeWrapper SelectedSummaryDisplayField
        {
            get => _fieldSummaryDisplayType;
            set
            {
                _fieldSummaryDisplayType = value;

                // Only the Default display type allows a free expression; a null selection or any
                // other display type disables the expression box.
                if (value != null && value.Type == FieldSummaryDisplayType.Default)
                {
                    IsExpressionEnabled = true;
                }
                else
                {
                    IsExpressionEnabled = false;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the expression for the summary.
        /// </summary>
        public string Expression
        {
            get => _expression;
            set
            {
                _expression = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        public string FieldName
        {
            get => _fieldName;
            set
            {
                _fieldName = value;
                // While the caption has not been edited by hand it mirrors the field name, so
                // typing "Amount" also sets Caption to "Amount".
                if (!_manualCaption)
                {
                    Caption = value;
                }
                OnPropertyChanged();
                // Raised after the caption update, so the Add button is enabled only once a
                // non-empty field name exists; null and "" both disable it.
                IsAddEnabled = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Gets or sets the caption for the summary extension.
        /// </summary>
        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value;

                //Here we need to check if the Caption variable is the same as the FieldName if it isn't we need to disable
                //overriding the caption by the FieldName since that shows that the caption has been changed by the user
                //and as a result we need to turn off the feature where the field name and the caption are the same.
                if (_caption != _fieldName)
                {
                    // Once set, this flag stays true until Reset clears it; setting Caption back
                    // to the field name does not turn mirroring on again.
                    _manualCaption = true;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the "Add" button is enabled or not.
        /// </summary>
        public bool IsAddEnabled
        {
            get => _isAddEnabled;
            set
            {
                _isAddEnabled = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the expression textbox is editable or not.
        /// </summary>
        public bool IsExpressionEnabled
        {
            get => _isExpressionEnabled;
            set
            {
                _isExpressionEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the associated PivotGrid control.
        /// </summary>
        public Velrinex.Client.Windows.Controls.PivotGrid.PivotGrid PivotGrid
        {
            get => _pivotGrid;
            set
            {
                _pivotGrid = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryExtensionViewModel"/> class.
        /// </summary>
        public SummaryExtensionViewModel()
        {
            IsAddEnabled = false;
            // Starting on Default enables the expression box for a new form, matching the state
            // Reset restores.
            SelectedSummaryDisplayField = (SummaryDisplayTypeWrapper)FieldSummaryDisplayType.Default;
        }
        /// <summary>
        /// Resets the values in the view model
        /// </summary>
        public void Reset()
        {
            Expression = string.Empty;
            // Caption is cleared before the flag is reset, because the Caption setter can set
            // _manualCaption to true whenever the empty caption differs from the current field
            // name.
            Caption = string.Empty;
            _manualCaption = false;
            // FieldName is cleared after _manualCaption is reset, so the caption is mirrored back
            // to empty and the form returns to auto-caption mode.
            FieldName = string.Empty;
            IsAddEnabled = false;
            SelectedSummaryDisplayField = (SummaryDisplayTypeWrapper)FieldSummaryDisplayType.Default;
        }
    }
}
