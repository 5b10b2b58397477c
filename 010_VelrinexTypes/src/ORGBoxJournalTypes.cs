/*
 * Names five fixed GUID strings, one per journal entry type: news, attachment, like, comment and
 * announcement, all kept as string constants.
 */
namespace Velrinex.Types
{
    public static class ORGBoxJournalTypes
    {
        public const string News = "0023dbaa-bc5d-451f-8937-54abf5f9d70b";
        public const string AddAttachment = "69d79690-54c9-4ff5-925d-d25ca0d2e1c5";
        public const string AddLike = "5199131a-d7a3-4b97-ade4-d2f30ba90fd3";
        public const string AddComment = "e5662753-946b-4bba-9ab9-28f9d50bdc8e";
        public const string AddAnnouncement = "25b0edb2-3668-4048-947e-84bb0e22a2f7";
    }
}
