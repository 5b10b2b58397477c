using System;
using Velrinex.Types; 
using DevExpress.Xpf.Editors.Settings; 

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EFieldTypeExtensions
    {
        /// <summary>
        /// Picks the DevExpress editor for a field type; every date-like type, including time,
        /// shares a date editor.
        /// </summary>
        public static BaseEditSettings GetEditorSettings(this eFieldType eFieldType)
        {
            switch (eFieldType)
                {
                    case eFieldType.boolean:
                        return new CheckEditSettings();
                    case eFieldType.date:
                        return new DateEditSettings();
                    case eFieldType.datetime:
                        return new DateEditSettings();
                    case eFieldType.smalldatetime:
                        return new DateEditSettings();
                    case eFieldType.memo:
                        return new MemoEditSettings();
                    case eFieldType.none:
                        return new TextEditSettings();
                    // Numbers get a plain text editor, not a numeric one, so input is not
                    // restricted to digits here.
                    case eFieldType.number:
                        return new TextEditSettings();
                    case eFieldType.time:
                        return new DateEditSettings();
                    // varchar, nvarchar, bigint, smallint and any unlisted type fall back to a
                    // text editor.
                    default:
                        return new TextEditSettings();
                }
        }

        /// <summary>
        /// Gives the CLR type used for values of a field type; unlisted types are treated as
        /// string.
        /// </summary>
        public static Type GetSystemType(this eFieldType eFieldType)
        => 
            eFieldType switch 
                {
                    eFieldType.none         => typeof(    string                               ),
                    eFieldType.varchar      => typeof(    string                               ),
                    eFieldType.nvarchar     => typeof(    string                               ),
                    eFieldType.boolean      => typeof(    bool                                 ),
                    eFieldType.date         => typeof(    DateTime                             ),
                    eFieldType.datetime     => typeof(    DateTime                             ),
                    eFieldType.smalldatetime => typeof(   DateTime                             ),
                    eFieldType.number       => typeof(    double                               ),
                    eFieldType.bigint       => typeof(    int                                  ),
                    eFieldType.smallint     => typeof(    short                                ),
                    eFieldType.time         => typeof(    TimeSpan                             ),
                    eFieldType.memo         => typeof(    string                               ),
                    _                       => typeof(    string                               ),
            };
    }
}
