/*
 * Index kinds numbered implicitly: Normal 0, Unique 1, Fulltext 2.
 */
namespace Velrinex.Types
{
    public enum eIndexType
    {
        Normal,
        Unique,
        Fulltext

    }
}
