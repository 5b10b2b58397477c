/*
 * Maps a field type both to the DevExpress editor settings used to edit it and to the .NET type
 * its values take. One field type can therefore supply a column's editor and its data type. Both
 * methods fall back to plain text or string for types they do not list.
 */
using System;
using Velrinex.Types; 
using DevExpress.Xpf.Editors.Settings; 

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EFieldTypeExtensions
    {
        public static BaseEditSettings GetEditorSettings(this eFieldType eFieldType)
        {
            // Date, DateTime and Time share a date editor, Boolean gets a check editor and Memo a
            // memo editor. Invalid and Double use plain text editors, so no numeric editor is
            // chosen here. Each call returns a new settings object.
            switch (eFieldType)
                {
                    case eFieldType.Boolean:
                        return new CheckEditSettings();
                    case eFieldType.Date:
                        return new DateEditSettings();
                    case eFieldType.DateTime:
                        return new DateEditSettings();
                    case eFieldType.Memo:
                        return new MemoEditSettings();
                    case eFieldType.Invalid:
                        return new TextEditSettings();
                    case eFieldType.Double:
                        return new TextEditSettings();
                    case eFieldType.Time:
                        return new DateEditSettings();
                    // Text, Long, SmallInt and any unlisted type fall back to a text editor.
                    default:
                        return new TextEditSettings();
                }
        }

        /// <summary>
        /// Long maps to the 32-bit int, SmallInt to short and Time to TimeSpan. Invalid, Text, Memo
        /// and unknown values all give string.
        /// </summary>
        public static Type GetSystemType(this eFieldType eFieldType)
        => 
            eFieldType switch 
                {
                    eFieldType.Invalid      => typeof(    string                               ),
                    eFieldType.Text         => typeof(    string                               ),
                    eFieldType.Boolean      => typeof(    bool                                 ),
                    eFieldType.Date         => typeof(    DateTime                             ),
                    eFieldType.DateTime     => typeof(    DateTime                             ),
                    eFieldType.Double       => typeof(    double                               ),
                    eFieldType.Long         => typeof(    int                                  ),
                    eFieldType.SmallInt     => typeof(    short                                ),
                    eFieldType.Time         => typeof(    TimeSpan                             ),
                    eFieldType.Memo         => typeof(    string                               ),
                    _                       => typeof(    string                               ),
            };
    }
}
