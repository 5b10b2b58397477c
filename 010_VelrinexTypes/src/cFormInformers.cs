/*
 * Defines three fixed lookup lists of options: informer content types, informer messaging types
 * and source code types. Each entry pairs a GUID string with a display name. Each list class
 * declares its GUIDs as public constants and builds its static list once, in a static constructor,
 * in declaration order. Items then hands out that single list. The small item classes carry only
 * the GUID and the name, plus a code string for source code types.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class cINF_InformerContentType
    {
        private string guid;
        private string name;

        /// <summary>
        /// Each setter returns early when the new value equals the current one and otherwise stores
        /// it. The result is the same as a plain assignment.
        /// </summary>
        public string GUID { get { return guid; } set { if (guid == value) return; guid = value; } }
        public string Name { get { return name; } set { if (name == value) return; name = value; } }

        /// <summary>
        /// Assigns through the property setters with no checks, so a null guid or name is stored as
        /// given.
        /// </summary>
        public cINF_InformerContentType(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }
    }

    public abstract class cINF_InformerContentTypes
    {
        /// <summary>
        /// A single list shared by every caller for the life of the application domain. It is
        /// filled only by the static constructor.
        /// </summary>
        private static System.Collections.Generic.List<cINF_InformerContentType> items;

        public const string Text = "52d65f77-19d9-405a-9d6b-cb015b87f9dd";
        public const string HTML = "fe280e02-9b61-41c2-ac7d-90f4432a6970";

        /// <summary>
        /// Runs once, before the first access to Items. Reading only the Text or HTML constants
        /// does not trigger it, because const values are compiled into the calling code.
        /// </summary>
        static cINF_InformerContentTypes()
        {
            items = new List<cINF_InformerContentType>();
            items.Add(new cINF_InformerContentType(Text, "Text"));
            items.Add(new cINF_InformerContentType(HTML, "HTML"));
        }

        /// <summary>
        /// Returns the list object itself, not a copy. An Add or Remove made by one caller is
        /// therefore seen by every later caller.
        /// </summary>
        public static System.Collections.Generic.List<cINF_InformerContentType> Items { get { return items; } }
    }

    public class cINF_InformerMessagingType
    {
        private string guid;
        private string name;

        public string GUID { get { return guid; } set { if (guid == value) return; guid = value; } }
        public string Name { get { return name; } set { if (name == value) return; name = value; } }

        public cINF_InformerMessagingType(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }
    }

    public abstract class cINF_InformerMessagingTypes
    {
        private static System.Collections.Generic.List<cINF_InformerMessagingType> items;

        public const string SendGrid = "52d65f77-19d9-405a-9d6b-cb015b87f9dd";
        public const string Twilio = "fe280e02-9b61-41c2-ac7d-90f4432a6970";
        public const string SMTP = "ac4d1417-d411-4569-a82f-47975d00c670";

        /// <summary>
        /// Entries are added in a fixed order, so Items[0] is SendGrid, Items[1] is Twilio and
        /// Items[2] is SMTP.
        /// </summary>
        static cINF_InformerMessagingTypes()
        {
            items = new List<cINF_InformerMessagingType>();
            items.Add(new cINF_InformerMessagingType(SendGrid, "SendGrid"));
            items.Add(new cINF_InformerMessagingType(Twilio, "Twilio"));
            items.Add(new cINF_InformerMessagingType(SMTP, "SMTP"));
        }

        public static System.Collections.Generic.List<cINF_InformerMessagingType> Items { get { return items; } }
    }

    public class cINT_SourceCodeType
    {
        private string guid;
        private string name;
        private string code;

        /// <summary>
        /// Code is a separate field from Name, although the three built-in entries set both to the
        /// same text.
        /// </summary>
        public cINT_SourceCodeType(string guid, string name, string code)
        {
            GUID = guid;
            Name = name;
            Code = code;
        }

        public string GUID { get { return guid; } set { if (guid == value) return; guid = value; } }
        public string Name { get { return name; } set { if (name == value) return; name = value; } }
        public string Code { get { return code; } set { if (code == value) return; code = value; } }
    }

    /// <summary>
    /// Not abstract, and it has a public parameterless constructor, but an instance holds no data.
    /// The list is reached only through the static Items property.
    /// </summary>
    public class cINT_SourceCodeTypes
    {
        private static System.Collections.Generic.List<cINT_SourceCodeType> items;

        public const string SQL = "70726863-961f-4e4d-aeb1-c8b9e95eb1a0";
        public const string Lua = "08d192d9-6504-4643-94c5-939847ec6211";
        public const string CSharp = "edc0d7e5-30ab-4bf6-aad3-4894a0d41d0d";

        /// <summary>
        /// Runs once, before the first access to Items, and fills the list in the order SQL, Lua,
        /// C#. The C# entry uses "C#" as both its name and its code.
        /// </summary>
        static cINT_SourceCodeTypes()
        {
            items = new List<cINT_SourceCodeType>();
            items.Add(new cINT_SourceCodeType(SQL, "SQL", "SQL"));

            items.Add(new cINT_SourceCodeType(Lua, "Lua", "Lua"));

            items.Add(new cINT_SourceCodeType(CSharp, "C#", "C#"));
        }

        public cINT_SourceCodeTypes()
        {
        }

        /// <summary>
        /// Returns the shared list itself, so changes a caller makes to it persist for all later
        /// callers.
        /// </summary>
        public static System.Collections.Generic.List<cINT_SourceCodeType> Items { get { return items; } }
    }
}
