/*
 * Filters dashboard variables down to those whose field type fits a field of the given type.
 * Variables without a field type are dropped.
 */
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class DashboardVariableExtensions
    {
        public static IEnumerable<DashboardVariableModel> GetVariablesForField(this IEnumerable<DashboardVariableModel> variables, eFieldType type, CriteriaWrapper criteria)
        {
            // Where is deferred, so this predicate runs only when the result is enumerated.
            return variables.Where(v =>
            {
                // Variables without a type are never offered, which also keeps the later FieldType.Type
                // reads from dereferencing null.
                if (v.FieldType == null)
                    return false;

                if (v.FieldType.Type == type)
                    return true;

                // Direction matters here: a Date variable is offered for a DateTime field, but a
                // DateTime variable is not offered for a Date field.
                if (v.FieldType.Type == eFieldType.Date && type == eFieldType.DateTime)
                    return true;

                if (v.FieldType.Type == eFieldType.Memo && type == eFieldType.Text)
                    return true;

                // Together with the Memo case above, Memo and Text match in both directions.
                return v.FieldType.Type == eFieldType.Text && type == eFieldType.Memo;
            });
        }
    }
}
