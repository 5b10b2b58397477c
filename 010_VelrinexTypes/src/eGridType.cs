/*
 * Grid kinds, numbered implicitly from Normal 0 to BI 5.
 */
namespace Velrinex.Types
{
    public enum eGridType
    {
        Normal,
        DropDown,
        Detail,
        Selection,
        MultiSelection,
        BI
    }
}
