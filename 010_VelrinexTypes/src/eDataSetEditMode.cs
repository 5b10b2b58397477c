/*
 * A data set's edit state; None = 0 is the default.
 */
namespace Velrinex.Types
{
    public enum eDataSetEditMode
    {
        None = 0,
        AddNew = 1,
        Edit = 2,
    }
}
