/*
 * Maps each eFieldType value to a fixed GUID string and back, so that a field type can be stored
 * or passed around as text and restored later. Sixteen public constants hold the strings.
 * GetGUIDFromFieldType picks one with a switch, and GetFieldTypeFromGuid compares an incoming
 * string against each constant in turn. Both methods cover the same sixteen types, so a string
 * produced by the first turns back into the same type through the second.
 */
using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Declared abstract so it cannot be instantiated; every member is a constant or a static
    /// method.
    /// </summary>
    public abstract class cFieldTypeGUIDS
    {
        /// <summary>
        /// These are compile-time constants, so other assemblies that read them embed the string
        /// when they are built. If a stored string stops matching every constant after an edit
        /// here, GetFieldTypeFromGuid will throw on it.
        /// </summary>
        public const string GUID = "ab37df91-ef3d-49aa-9a00-968461703ca8";
        public const string Text = "d501b924-c126-41a7-96a5-edaa432c69c2";
        public const string Memo = "88601ff8-3aa3-49d6-9281-314448406822";
        public const string Boolean = "ef2fb446-f890-4c1a-b237-e1516a02b659";
        public const string DateTime = "51ee647d-68db-4fa4-a92d-ba3562f560a8";
        public const string Date = "ea957877-71ca-45ea-9cea-82c1e5c43fdc";
        public const string Time = "6a887349-9cef-43ac-a9cb-0dd51f5df645";
        public const string SmallInt = "5d06001f-4ae9-4f4c-b35e-b19319127d95";
        public const string Integer = "ef7dd047-35d1-4010-925b-e0a586d6bb92";
        public const string Double = "8787d89e-ebd5-4962-ad95-19a514f09622";
        public const string TimeSpan = "88353438-7d59-45fd-be09-e2d7d5673961";
        public const string Expression = "42c65e82-dc06-4851-a039-b5ac944d5191";
        public const string DataTable = "6ef86b25-6aff-4915-b5c8-09353ce07e2d";
        public const string Blob = "12233e67-e412-4dbd-9974-2557b2c374cc";
        public const string Object = "c3e47a2e-db90-4ab1-80d2-44836453c3e8";
        public const string Image = "73bdaa63-58f4-4349-b9ea-44d3467ca118";

        public static string GetGUIDFromFieldType(eFieldType fieldType)
        {
            // Starts as an empty string, so a value that has no case below, such as an integer
            // cast to eFieldType, returns an empty string instead of throwing.
            string result = string.Empty;

            switch (fieldType)
            {
                case eFieldType.Text: result = cFieldTypeGUIDS.Text; break;
                case eFieldType.Boolean: result = cFieldTypeGUIDS.Boolean; break;
                case eFieldType.DateTime: result = cFieldTypeGUIDS.DateTime; break;
                case eFieldType.Date: result = cFieldTypeGUIDS.Date; break;
                case eFieldType.Time: result = cFieldTypeGUIDS.Time; break;
                case eFieldType.SmallInt: result = cFieldTypeGUIDS.SmallInt; break;
                case eFieldType.Integer: result = cFieldTypeGUIDS.Integer; break;
                case eFieldType.Double: result = cFieldTypeGUIDS.Double; break;
                case eFieldType.Memo: result = cFieldTypeGUIDS.Memo; break;
                case eFieldType.Blob: result = cFieldTypeGUIDS.Blob; break;
                case eFieldType.Object: result = cFieldTypeGUIDS.Object; break;
                case eFieldType.GUID: result = cFieldTypeGUIDS.GUID; break;
                case eFieldType.TimeSpan: result = cFieldTypeGUIDS.TimeSpan; break;
                case eFieldType.Expression: result = cFieldTypeGUIDS.Expression; break;
                case eFieldType.DataTable: result = cFieldTypeGUIDS.DataTable; break;
                case eFieldType.Image: result = cFieldTypeGUIDS.Image; break;
            }

            return result;
        }

        /// <summary>
        /// Uses C# string equality, which is ordinal and case-sensitive. An upper-case form of a
        /// GUID, or one wrapped in braces, matches no constant and falls through to the exception.
        /// </summary>
        public static eFieldType GetFieldTypeFromGuid(string guid)
        {
            if (guid == GUID) return eFieldType.GUID;
            if (guid == Text) return eFieldType.Text;
            if (guid == Boolean) return eFieldType.Boolean;
            if (guid == DateTime) return eFieldType.DateTime;
            if (guid == Date) return eFieldType.Date;
            if (guid == Time) return eFieldType.Time;
            if (guid == SmallInt) return eFieldType.SmallInt;
            if (guid == Integer) return eFieldType.Integer;
            if (guid == Double) return eFieldType.Double;
            if (guid == Memo) return eFieldType.Memo;
            if (guid == Blob) return eFieldType.Blob;
            if (guid == Object) return eFieldType.Object;
            if (guid == TimeSpan) return eFieldType.TimeSpan;
            if (guid == Expression) return eFieldType.Expression;
            if (guid == DataTable) return eFieldType.DataTable;
            if (guid == Image) return eFieldType.Image;

            // Reached for null, for an empty string and for any unlisted string. With null the
            // message shows empty quotes, because concatenating null gives an empty string.
            throw new Exception("Unknown field type GUID '" + guid + "'.");
        }
    }
}
