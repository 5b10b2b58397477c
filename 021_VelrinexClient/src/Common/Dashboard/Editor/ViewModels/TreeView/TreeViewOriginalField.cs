using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Types;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView
{
    /// <summary>
    /// The field a row's variable is shown with (the row's variable display field), as the row
    /// holds it: DBLabel and FieldType name the field in the variable's database object and stay as
    /// they are; TileField is the tile field made from it when the filter is applied, FullName that
    /// tile field's name.
    /// </summary>
    public class TreeViewOriginalField
    {
        private readonly string _dbLabel;
        private readonly eFieldType _fieldType;
        private TileFieldModel _tileField;

        /// <summary>
        /// A null display field leaves DBLabel null, so the row has no original field name.
        /// </summary>
        public TreeViewOriginalField(TileFieldModel displayField)
        {
            if (displayField != null)
            {
                _dbLabel = displayField.FieldName;
                _fieldType = displayField.FieldType;
            }
        }

        public string DBLabel => _dbLabel;

        public eFieldType FieldType => _fieldType;

        public TileFieldModel TileField
        {
            get => _tileField;
            set => _tileField = value;
        }

        /// <summary>
        /// The name of the tile field; it is null and cannot be set while there is no tile field.
        /// </summary>
        public string FullName
        {
            get => _tileField?.FieldName;
            set
            {
                if (_tileField != null) _tileField.FieldName = value;
            }
        }
    }
}
