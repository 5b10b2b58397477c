/*
 * Converts between the text tokens for field comparisons, conjunctions, field types, authorization
 * settings and control types and their enum values, in both directions. Each text-to-enum switch
 * starts from a default and replaces it only on an exact, case-sensitive match, so unknown, empty
 * or null input quietly returns that default instead of failing. Comparisons and conjunctions are
 * mapped by hand in both directions, so a token added to one switch must also be added to its
 * mirror for a round trip to hold. Field types, authorization settings and control types are
 * turned into text with the enum name. Control types can also be resolved from a fixed GUID
 * string, and that lookup, unlike the others, throws on an unrecognised value.
 */
namespace Velrinex.Types
{
    /// <summary>
    /// Holds no fields, so any instance gives the same results and calls need no particular order.
    /// </summary>
    public class TypeConverter
    {
        /// <summary>
        /// Matches the whole string exactly and by case, so "contains" or "CONTAINS " (with a
        /// trailing space) falls through to the default and comes back as Equal, not ContainText.
        /// </summary>
        public eFieldComparison GetFieldComparison(string Comparison)
        {
            // Equal is both the result for "=" and the fallback for every unlisted token,
            // including null and the empty string, so a caller cannot tell a real "=" from bad
            // input by the result alone.
            eFieldComparison r = eFieldComparison.Equal;

            switch (Comparison)
            {
                case "=":
                    r = eFieldComparison.Equal;
                    break;
                // "CONTAINS" gives ContainText while "CONTAINS VALUE" gives Contains. Because the
                // switch compares whole strings, the longer token never lands on the shorter case.
                case "CONTAINS":
                    r = eFieldComparison.ContainText;
                    break;
                case "NOT CONTAINS":
                    r = eFieldComparison.NotContainText;
                    break;
                // "STARTS WITH" gives BeginsWithInText, and the separate token "STARTS WITH TEXT"
                // further down gives BeginsWith. The two are easy to mix up when adding tokens.
                case "STARTS WITH":
                    r = eFieldComparison.BeginsWithInText;
                    break;
                case "CONTAINS ALL WORDS":
                    r = eFieldComparison.ContainWords;
                    break;
                case "DOES NOT CONTAIN WORDS":
                    r = eFieldComparison.NotContainWords;
                    break;
                case "CONTAINS VALUE":
                    r = eFieldComparison.Contains;
                    break;
                case "NOT CONTAINS VALUE":
                    r = eFieldComparison.NotContains;
                    break;
                case "ISEMPTY":
                    r = eFieldComparison.IsEmpty;
                    break;
                case "ISNOTEMPTY":
                    r = eFieldComparison.IsNotEmpty;
                    break;
                case "<":
                    r = eFieldComparison.Less;
                    break;
                case "<=":
                    r = eFieldComparison.LessEqual;
                    break;
                case ">":
                    r = eFieldComparison.Greater;
                    break;
                case ">=":
                    r = eFieldComparison.GreaterEqual;
                    break;
                case "STARTS WITH TEXT":
                    r = eFieldComparison.BeginsWith;
                    break;
                case "ENDS WITH TEXT":
                    r = eFieldComparison.EndsWith;
                    break;
                case "NOT STARTS WITH TEXT":
                    r = eFieldComparison.NotBeginsWith;
                    break;
                case "NOT ENDS WITH TEXT":
                    r = eFieldComparison.NotEndsWith;
                    break;
                case "IN":
                    r = eFieldComparison.In;
                    break;
                case "NOT IN":
                    r = eFieldComparison.NotIn;
                    break;
                // The token is "=" followed by a lowercase phrase and must be passed exactly like
                // that. A plain "=" resolves to Equal instead.
                case "=case sensitive":
                    r = eFieldComparison.EqualCaseSensitive;
                    break;
                case "<>":
                    r = eFieldComparison.Unequal;
                    break;
                case "SIMILAR TO":
                    r = eFieldComparison.FullText;
                    break;
                // The single token "TO" yields Between. Its mirror in GetTextFieldComparison
                // writes "TO" back, so the pair round-trips.
                case "TO":
                    r = eFieldComparison.Between;
                    break;
                default:
                    break;
            }

            return r;
        }

        /// <summary>
        /// Accepts only uppercase "AND" and "OR". Input such as "or" or null returns AND because of
        /// the starting value.
        /// </summary>
        public eFieldConjunction GetFieldConjunction(string Conjunction)
        {
            eFieldConjunction r = eFieldConjunction.AND;

            switch (Conjunction)
            {
                case "AND":
                    r = eFieldConjunction.AND;
                    break;
                case "OR":
                    r = eFieldConjunction.OR;
                    break;
                default:
                    break;
            }

            return r;
        }

        /// <summary>
        /// GUID is the fallback, so a misspelled or differently cased name such as "integer" or
        /// "Int" is read as GUID rather than rejected. The case labels equal the enum member names,
        /// so text made by GetTextFieldType for these members parses back to the same value.
        /// </summary>
        public eFieldType GetFieldType(string Type)
        {
            eFieldType r = eFieldType.GUID;

            switch (Type)
            {
                case "Integer":
                    r = eFieldType.Integer;
                    break;
                case "SmallInt":
                    r = eFieldType.SmallInt;
                    break;
                case "Double":
                    r = eFieldType.Double;
                    break;
                case "Text":
                    r = eFieldType.Text;
                    break;
                case "Date":
                    r = eFieldType.Date;
                    break;
                case "DateTime":
                    r = eFieldType.DateTime;
                    break;
                case "Time":
                    r = eFieldType.Time;
                    break;
                case "TimeSpan":
                    r = eFieldType.TimeSpan;
                    break;
                case "Boolean":
                    r = eFieldType.Boolean;
                    break;
                case "GUID":
                    r = eFieldType.GUID;
                    break;
                case "Memo":
                    r = eFieldType.Memo;
                    break;
                case "Blob":
                    r = eFieldType.Blob;
                    break;
                case "Image":
                    r = eFieldType.Image;
                    break;
                case "Expression":
                    r = eFieldType.Expression;
                    break;
                default:
                    break;
            }

            return r;
        }

        /// <summary>
        /// Any string other than the three exact names, null included, returns Default, the same
        /// value that "Default" itself gives.
        /// </summary>
        public eAuthorizationSettingType GetAuthorizationSettingType(string Type)
        {
            eAuthorizationSettingType r = eAuthorizationSettingType.Default;

            switch (Type)
            {
                case "Default":
                    r = eAuthorizationSettingType.Default;
                    break;
                case "Allow":
                    r = eAuthorizationSettingType.Allow;
                    break;
                case "Deny":
                    r = eAuthorizationSettingType.Deny;
                    break;
                default:
                    break;
            }

            return r;
        }

        /// <summary>
        /// Unlike the other parsers, this one delegates to the generic enum helper and passes
        /// eControlType.Text along with the input. How the helper matches strings is decided there,
        /// not here.
        /// </summary>
        public eControlType GetControlType(string type) => Helpers.Utils.Helpers.EnumHelper<eControlType>.GetEnumFromString(type, eControlType.Text);

        /// <summary>
        /// Reverses GetFieldComparison case by case. The tokens here must stay identical to the
        /// ones in that method, or text written here will parse back as Equal.
        /// </summary>
        public string GetTextFieldComparison(eFieldComparison Comparison)
        {
            // A value with no case, such as an integer cast to eFieldComparison that names no
            // listed member, returns this empty string. GetFieldComparison would then read that
            // empty string as Equal.
            var r = string.Empty;

            switch (Comparison)
            {
                case eFieldComparison.Equal:
                    r = "=";
                    break;
                case eFieldComparison.ContainText:
                    r = "CONTAINS";
                    break;
                case eFieldComparison.NotContainText:
                    r = "NOT CONTAINS";
                    break;
                case eFieldComparison.BeginsWithInText:
                    r = "STARTS WITH";
                    break;
                case eFieldComparison.ContainWords:
                    r = "CONTAINS ALL WORDS";
                    break;
                case eFieldComparison.NotContainWords:
                    r = "DOES NOT CONTAIN WORDS";
                    break;
                case eFieldComparison.Contains:
                    r = "CONTAINS VALUE";
                    break;
                case eFieldComparison.NotContains:
                    r = "NOT CONTAINS VALUE";
                    break;
                case eFieldComparison.IsEmpty:
                    r = "ISEMPTY";
                    break;
                case eFieldComparison.IsNotEmpty:
                    r = "ISNOTEMPTY";
                    break;
                case eFieldComparison.Less:
                    r = "<";
                    break;
                case eFieldComparison.LessEqual:
                    r = "<=";
                    break;
                case eFieldComparison.Greater:
                    r = ">";
                    break;
                case eFieldComparison.GreaterEqual:
                    r = ">=";
                    break;
                case eFieldComparison.BeginsWith:
                    r = "STARTS WITH TEXT";
                    break;
                case eFieldComparison.EndsWith:
                    r = "ENDS WITH TEXT";
                    break;
                case eFieldComparison.NotBeginsWith:
                    r = "NOT STARTS WITH TEXT";
                    break;
                case eFieldComparison.NotEndsWith:
                    r = "NOT ENDS WITH TEXT";
                    break;
                case eFieldComparison.In:
                    r = "IN";
                    break;
                case eFieldComparison.NotIn:
                    r = "NOT IN";
                    break;
                case eFieldComparison.EqualCaseSensitive:
                    r = "=case sensitive";
                    break;
                case eFieldComparison.Unequal:
                    r = "<>";
                    break;
                case eFieldComparison.FullText:
                    r = "SIMILAR TO";
                    break;
                case eFieldComparison.Between:
                    r = "TO";
                    break;
                default:
                    break;
            }


            return r;
        }

        /// <summary>
        /// Unlike GetTextFieldComparison, the fallback here is "AND" rather than an empty string.
        /// This matches the default that GetFieldConjunction uses when parsing.
        /// </summary>
        public string GetTextFieldConjunction(eFieldConjunction Conjunction)
        {
            var r = string.Empty;

            switch (Conjunction)
            {
                case eFieldConjunction.AND:
                    r = "AND";
                    break;
                case eFieldConjunction.OR:
                    r = "OR";
                    break;
                // Any value other than AND or OR, for example (eFieldConjunction)5, is still
                // written as "AND", so the output always parses back without error.
                default:
                    r = "AND";
                    break;
            }

            return r;
        }

        /// <summary>
        /// Relies on Enum.ToString, which returns the member name. For a value that is not a
        /// defined member it returns digits such as "42", and GetFieldType would then read that
        /// text as GUID.
        /// </summary>
        public string GetTextFieldType(eFieldType Type) => Type.ToString();

        /// <summary>
        /// Returns the member name, which GetAuthorizationSettingType parses back for Default,
        /// Allow and Deny.
        /// </summary>
        public string GetTextAuthorizationSettingType(eAuthorizationSettingType Type) => Type.ToString();

        /// <summary>
        /// Writes the member name. Whether GetControlType reads it back depends on the matching
        /// done by the enum helper.
        /// </summary>
        public string GetTextControlType(eControlType Type) => Type.ToString();

        /// <summary>
        /// Compares the raw string with each listed GUID, so the input must have the same
        /// lowercase, hyphenated form with no braces. An uppercase copy of a listed GUID, or the
        /// same GUID wrapped in braces, reaches the default case and throws.
        /// </summary>
        public eControlType GetControlTypeEnumByGuid(string controlTypeGuid)
        {
            switch (controlTypeGuid)
            {
                case "3f7f9b24-fd54-4d88-857d-633cd774ecb1":
                    return eControlType.Text;
                case "585eeaa0-9df9-437f-9f4a-8d3d6527f80f":
                    return eControlType.Memo;
                case "4e9b4c16-5b3f-49e6-af2d-e505cb6883bb":
                    return eControlType.Number;
                case "b7115afc-ecfd-4481-a0b3-4409895be2c2":
                    return eControlType.DateTime;
                case "ebcbc7c9-bc79-428d-a774-6e4079edb8d8":
                    return eControlType.Date;
                case "1ba96787-3361-42a3-9109-5099033d3da6":
                    return eControlType.Time;
                case "4b3ddf34-2be9-4d1b-9634-21370ab96084":
                    return eControlType.Phonenumber;
                case "c58090a3-d680-4daa-9236-703a4ced9077":
                    return eControlType.File;
                case "bdc1c11d-20c9-4b15-ba34-c10cbc2dc574":
                    return eControlType.Picture;
                case "f4e77c22-bb96-451b-a12c-74207bc72825":
                    return eControlType.TimeSpan;
                case "36b2758e-895d-40f3-8e16-4ae9b2236004":
                    return eControlType.Password;
                case "d087e4b7-b4c4-4671-8b4c-1e48b7a05ba9":
                    return eControlType.EMail;
                case "bc396dfe-44b7-44f9-a282-fe69fc33aa7c":
                    return eControlType.Filefolder;
                case "c5fb7414-d81f-418c-9147-16ac1f4529d8":
                    return eControlType.URL;
                case "d285e7e0-c55f-4220-9df9-a6df414d91fd":
                    return eControlType.Selectionbox;
                case "4b278d57-5419-48c9-b3f2-5ffa43ca0405":
                    return eControlType.Checkbox;
                case "9fa1688a-5399-4ae9-ba39-13fc9c0a8415":
                    return eControlType.Document;
                case "e9f80c2a-e926-4b74-a01a-1280f2ecd9d3":
                    return eControlType.RTF;
                case "03c0e751-d090-44e2-a942-7b3520d6fe94":
                    return eControlType.HTML;
                case "ada45b0e-2b2a-43b2-9012-35d5f99bfc74":
                    return eControlType.TextAutomatic;
                case "75d127bc-306f-407d-8ae4-fdf10147db00":
                    return eControlType.WebBrowser;
                case "0c2add28-95a5-456d-a138-67bd44ea8640":
                    return eControlType.Json;
                case "9033bf22-2f4b-40ab-95d0-185bfc2d3230":
                    return eControlType.Lua;
                case "64348e2f-a783-4a9b-83b3-b044c220fb67":
                    return eControlType.Yaml;
                case "d10742c7-ebe0-46c5-8c9b-9326ce357ab9":
                    return eControlType.JavaScript;
                case "e4afe7cc-8152-438d-9148-a972edc1c635":
                    return eControlType.Sql;
                case "85dfad0c-338d-4355-8df7-371c7953c220":
                    return eControlType.Xml;
                // Null and empty strings also land here, because a null string matches no case
                // label. The exception is the base System.Exception type, so a caller has to catch
                // Exception itself to handle an unknown GUID.
                default:
                    throw new System.Exception("Unknown ControlTypeGUID: " + controlTypeGuid + ". Did you add a new control type? Or is the guid wrong?");
            }
        }
    }
}
