namespace Velrinex.Client.Common.Lua.Utilities
{
    using System.Collections.Generic;
    using UserInterface;

    /// <summary>
    /// The lua type.
    /// </summary>
    public enum LuaType
    {

        /// <summary>
        /// The int.
        /// </summary>
        Int,

        /// <summary>
        /// The double.
        /// </summary>
        Double,

        /// <summary>
        /// The text.
        /// </summary>
        Text
    }

    /// <summary>
    /// The ListData interface.
    /// </summary>
    public interface IListData
    {

        /// <summary>
        /// Gets the columns.
        /// </summary>
        List<IColumnModel> Columns { get; }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        List<object> Rows { get; }

        /// <summary>
        /// The add column.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <param name="fieldType">
        /// The field type.
        /// </param>
        void AddColumn(string caption, LuaType fieldType);

        /// <summary>
        /// The add row.
        /// </summary>
        /// <param name="row">
        /// The row.
        /// </param>
        void AddRow(ListRow row);
    }

    /// <summary>
    /// The ColumnModel interface.
    /// </summary>
    public interface IColumnModel
    {

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Gets or sets the column type.
        /// </summary>
        LuaType ColumnType { get; set; }
    }
}
