/*
 * Describes one column by its display caption and the kind of value it holds.
 */
namespace Velrinex.Client.Common.Lua.Utilities
{
    public class ColumnModel : IColumnModel
    {
        private string _caption;
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        /// <summary>
        /// ToEFieldType maps only Int, Double and Text to field types.
        /// </summary>
        private LuaType _columnType;
        public LuaType ColumnType
        {
            get { return _columnType; }
            set { _columnType = value; }
        }


    }
}
