/*
 * Keeps one fixed identifier string, named Actual, for callers to share.
 */
namespace Velrinex.Types
{
    public static class cBAS_Models
    {
		public const string Actual = "b1e0706b-7f45-4f2a-bbda-49c59845ce37";
    }
}
