/*
 * Pairs two fixed identifier strings, Net and Gross, for callers to share.
 */
namespace Velrinex.Types
{
    public static class cBAS_PriceLists
    {
        public const string Net = "0434e25b-d9ff-4d24-be15-b9c98f0d6ecd";
        public const string Gross = "3ace4538-12fe-4cf6-890f-11dc0ded032c";
    }
}
