/*
 * Maps each of the twelve calendar months, in calendar order, to a fixed GUID string, so code can
 * name a month record instead of writing a literal identifier. The constants are plain strings,
 * not Guid values, so a caller needing a Guid must parse them.
 */
namespace Velrinex.Types
{
    public static class MonthGuids
    {
        public const string January = "6706cf04-f77b-4b2d-9b67-1f235d1172a8";
        public const string February = "f67c8962-fcfa-4754-b4fb-bc7d0fea0f70";
        public const string March = "150fa456-c3b8-4f43-a0c5-4cc536a1f716";
        public const string April = "f1c54951-4502-45e4-a02d-0ae02dfe528e";
        public const string May = "33068ffd-098c-4f8a-b3f8-fe85ccda87b8";
        public const string June = "8f92f5b8-337f-42b0-bf2e-7acad861787b";
        public const string July = "88dc0ca6-4343-4726-a028-794838129f8d";
        public const string August = "5fe26e73-6ee3-4715-8dbe-2cbc98c15938";
        public const string September = "a476ad50-46ce-42ce-ad31-29fffd814544";
        public const string October = "89571b4d-c0c4-4ba1-aa63-0c1b7410b80a";
        public const string November = "ef095926-44bc-45c3-9171-f0041846efd4";
        public const string December = "92078761-dd4e-4526-9a83-bda1853b58a6";
    }
}
