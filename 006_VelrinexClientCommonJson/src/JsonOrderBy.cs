/*
 * A list of sort fields built from a cOrderBy, keeping the source field order. A null cOrderBy
 * adds nothing, and new entries are appended after any already present.
 */
using System.Collections.Generic;
using Velrinex.Database;

namespace Velrinex.Client.Common.Json
{
    public class JsonOrderBy : List<JsonOrderByField>
    {
        public void CreateOrderBy(cOrderBy orderBy)
        {
            if (orderBy != null)
            {
                foreach (cOrderByField p in orderBy.OrderByFields)
                {
                    Add(new JsonOrderByField(p.FieldName, p.Ascending));
                }
            }
        }
    }
}
