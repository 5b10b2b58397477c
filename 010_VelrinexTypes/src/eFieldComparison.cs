/*
 * Comparison operators numbered by position from Equal = 0, so In is 5 and NotIn is 23; inserting
 * a member renumbers every later one.
 */
namespace Velrinex.Types
{
    public enum eFieldComparison
    {
        Equal = 0,
        Unequal,
        Contains,
        BeginsWith,
        EndsWith,
        In,
        EqualCaseSensitive,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
        IsEmpty,
        IsNotEmpty,
        FullText,
        Between,
        NotContains,
        NotBeginsWith,
        NotEndsWith,
        ContainWords,
        NotContainWords,
        BeginsWithInText,
        ContainText,
        NotContainText,
        NotIn
    }
}
