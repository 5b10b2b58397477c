/*
 * Mutable set of appearance settings for a format condition: a field name, foreground and
 * background brushes, and an ApplyToRow flag. It performs no validation, so brushes may stay null.
 */
using System.Windows.Media;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public class Style
    {
        private string _fieldName;
        private Brush _foreground;
        private Brush _background;
        private bool _applyToRow;

        public string FieldName { get { return _fieldName; } set { _fieldName = value; } }
        public Brush Foreground { get { return _foreground; } set { _foreground = value; } }
        public Brush Background { get { return _background; } set { _background = value; } }
        public bool ApplyToRow { get { return _applyToRow; } set { _applyToRow = value; } }
    }
}
