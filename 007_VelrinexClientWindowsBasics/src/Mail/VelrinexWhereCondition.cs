using System.Collections.Generic;

namespace Velrinex.Database.Types
{
    /// <summary>
    /// Conditions on fields, all of which must hold, sent as JSON with a query for one value
    /// (GetData1).
    /// </summary>
    public class VelrinexWhereCondition
    {
        public List<VelrinexWhereConditionItem> Conditions { get; set; } = new List<VelrinexWhereConditionItem>();

        public void AddCondition(string fieldName, string comparison, string value)
        {
            Conditions.Add(new VelrinexWhereConditionItem { FieldName = fieldName, Comparison = comparison, Value = value });
        }
    }
}
