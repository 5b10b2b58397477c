/*
 * Holds one grid column's settings as bindable properties: field name, caption, field type, format
 * string, alignment, visibility, position and width. Each setter compares the new value with the
 * stored one and calls OnPropertyChanged from ModelBase only when they differ, so assigning an
 * equal value raises nothing. Fields start as Invalid for the type, -1 for index and width,
 * visible, and left-aligned. ToString gives a one-line summary of the identifying properties.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Types;
using System;
using System.Windows;

namespace Velrinex.Client.Common.Grid.ColumnViewModels
{
    public class GridColumnViewModel : ModelBase
    {
        private string _displayName;

        public string DisplayName
        {
            get
            {
                // Falls back to FieldName while no caption is set, so a column with FieldName
                // "Price" and no DisplayName shows "Price"; assigning null restores this fallback.
                return _displayName ?? FieldName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }

        private string _fieldName;

        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                if (_fieldName != value)
                {
                    _fieldName = value;
                    OnPropertyChanged(nameof(FieldName));
                }
            }
        }

        /// <summary>
        /// Stays Invalid until a type is assigned, so code reading FieldType can tell an unset
        /// column from a typed one.
        /// </summary>
        private eFieldType _fieldType = eFieldType.Invalid;

        public eFieldType FieldType
        {
            get
            {
                return _fieldType;
            }
            set
            {
                if (_fieldType != value)
                {
                    _fieldType = value;
                    OnPropertyChanged(nameof(FieldType));
                }
            }
        }

        private string _formatString;

        public string FormatString
        {
            get
            {
                return _formatString;
            }
            set
            {
                if (_formatString != value)
                {
                    _formatString = value;
                    OnPropertyChanged(nameof(FormatString));
                }
            }
        }

        private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Left;

        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                if (_horizontalAlignment != value)
                {
                    _horizontalAlignment = value;
                    OnPropertyChanged(nameof(HorizontalAlignment));
                }
            }
        }

        private bool _isVisible = true;

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }

        /// <summary>
        /// Starts at -1 until an index is assigned.
        /// </summary>
        private int _visibleIndex = -1;

        public int VisibleIndex
        {
            get
            {
                return _visibleIndex;
            }
            set
            {
                if (_visibleIndex != value)
                {
                    _visibleIndex = value;
                    OnPropertyChanged(nameof(VisibleIndex));
                }
            }
        }

        /// <summary>
        /// Starts at -1 until a width is assigned.
        /// </summary>
        private double _width = -1;

        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Widths are compared with a 0.001 tolerance instead of exact equality, so
                // floating-point noise does not count as a change: going from 100 to 100.0005
                // keeps 100 and raises nothing, while 100 to 100.01 stores the new value and
                // notifies.
                if (Math.Abs(_width - value) > 0.001)
                {
                    _width = value;
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        public override string ToString()
        {
            // The anonymous type's ToString yields "{ FieldName = Price, FieldType = ...,
            // IsVisible = True, VisibleIndex = -1 }", and the two replacements strip the outer
            // braces and spaces.
            var properties = new { FieldName, FieldType, IsVisible, VisibleIndex }.ToString()
                .Replace("{ ", string.Empty, StringComparison.Ordinal)
                .Replace(" }", string.Empty, StringComparison.Ordinal);

            // GetType() returns the runtime type, so a subclass instance prints its own class
            // name, for example "ListTileColumnViewModel: FieldName = Price, ...".
            return string.Format("{0}: {1}", GetType().Name, properties);
        }

    }
}
