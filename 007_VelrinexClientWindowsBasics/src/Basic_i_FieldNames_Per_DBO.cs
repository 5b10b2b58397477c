using System.Collections.Generic;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// The fields to show for a record of a database object, or of its main table, when its detail
    /// view opens (ClientMethods.GetFieldsForShowDetailView). Empty until entries are added; an
    /// object without an entry shows its own fields.
    /// </summary>
    public static class Basic_i_FieldNames_Per_DBO
    {
        public static Dictionary<string, cFieldNames> DisplayFieldNames { get; } = new Dictionary<string, cFieldNames>();
    }
}
