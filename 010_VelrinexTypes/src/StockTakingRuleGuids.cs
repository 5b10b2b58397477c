namespace Velrinex.Types
{
    /// <summary>
    /// Holds GUID strings for three stock-taking rules: first in first out, last in first out, and
    /// first expire first out.
    /// </summary>
    public static class StockTakingRuleGuids
    {
        public const string FirstInFirstOut = "47d06509-bd13-496e-bddb-740aeb99450f";
        public const string LastInFirstOut = "d9e8dbdc-22a4-4d54-bea7-40375e568eb3";
        public const string FirstExpireFirstOut = "9bf2cd07-fcf8-4802-b778-3dde610f1088";
    }
}
