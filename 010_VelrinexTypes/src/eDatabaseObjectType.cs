/*
 * Kind of database object; unset fields read as Table (0).
 */
namespace Velrinex.Types
{
    public enum eDatabaseObjectType
    {
        Table = 0,
        Query = 1,
        DynamicQuery = 2

    }
}
