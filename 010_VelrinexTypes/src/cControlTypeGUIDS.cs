/*
 * Maps each control type name to a fixed identifier string in GUID text form, so code can refer to
 * a control type by name instead of by the raw value. The class holds only const fields, with no
 * state or logic. All 27 values differ, so each identifier leads back to exactly one name. The
 * values are lowercase and hyphenated, the same form Guid.ToString() produces by default, so a
 * Guid can be formatted and compared to them directly.
 */
namespace Velrinex.Types
{
    public static class cControlTypeGUIDS
    {
        public const string Text = "f2d2ef20-3d84-4bc1-9933-1f51a387a628";
        public const string Memo = "4b37017d-b30e-415d-95e0-637f9e3de4ae";
        public const string Number = "a433547c-4def-4e4b-91b6-e3c6ab7cdc7e";
        public const string DateTime = "ef87f760-2c5f-4eba-9b95-92cf01e99c37";
        public const string Date = "65c563e4-7ff7-4011-8834-c1027a86133c";
        public const string Time = "7c556397-e33c-4da3-995f-c3f3bf9529d4";
        public const string Phonenumber = "cdcc95e0-9ca1-42ba-af04-b3563eb60dbf";
        public const string File = "e653beac-0e75-45c0-b7af-18155eb5e062";
        public const string Picture = "de5c30cd-365c-44fc-8ce5-9f920b066bef";
        public const string TimeSpan = "29184786-1921-43f0-9f48-d06730a4f340";
        public const string Password = "1372cca7-9b41-4a9e-b2f7-9918527a3168";
        public const string EMail = "ec2ea251-917c-49e0-ad52-cc9ed7e0ef5d";
        public const string Filefolder = "fdd67ba1-7d76-4db7-b048-4adcb3ae12aa";
        public const string URL = "04573b91-8856-4b59-8eeb-291ef799f0b6";
        public const string Selectionbox = "1e8a7e72-4beb-498d-a4eb-cac1a1eb34db";
        public const string Checkbox = "8fd20a9e-df6b-434d-b7e7-2fa7f2d75b08";
        public const string Document = "c1f115ba-d9cb-44b4-b36e-becd90c97997";
        public const string RTF = "340e7403-41ae-46c0-964e-ffc70ca02207";
        public const string HTML = "6875ce31-db09-41ec-ae26-e4126ba50ac8";
        /// <summary>
        /// TextAutomatic sits beside Text but has its own value, so a check for Text by identifier
        /// does not also match TextAutomatic.
        /// </summary>
        public const string TextAutomatic = "91b9e25f-4687-4d53-a905-2a2705d6c50a";
        public const string WebBrowser = "6a9af227-e22f-4ddf-9020-3837909604bc";
        public const string Json = "a4ca0273-f426-4831-92b3-9244284fffd4";
        public const string Lua = "1f809531-b125-422a-836b-1be106cd9c00";
        public const string Xml = "86dca0d9-c079-4e6d-bf6a-7ba055931610";
        public const string Yaml = "0bf2544c-26cf-4b92-bb51-a962dc12f04e";
        public const string JavaScript = "e627f529-c253-48d6-b0c3-836611bac43b";
        public const string Sql = "78b24d32-250b-4a28-ae8f-5cb33a75a211";
    }
}
