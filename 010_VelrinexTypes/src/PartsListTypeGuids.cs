/*
 * Holds the two GUID strings identifying production and supply parts lists.
 */
namespace Velrinex.Types
{
    public static class PartsListTypeGuids
    {
        public const string Production = "6abab64f-6e6a-459c-9997-76a3c0ea3d7c";
        public const string Supply = "aafd19fe-86c4-4923-b6fa-8e0bc7ec429f";
    }
}
