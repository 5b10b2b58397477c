using System.Collections.Generic;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Reads the records a print is made of through the current connection.
    /// </summary>
    public class DataLayerMediator
    {
        static readonly DataLayerMediator instance = new DataLayerMediator();

        public static DataLayerMediator GetInstance()
        {
            return instance;
        }

        public ServerConnectorDataTable ExecReadDefinitionSQLFields(string objectName, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, Language language)
        {
            return ExecReadDefinitionSQLFields(objectName, listUniqueFieldValues, orderBy, false, language);
        }

        /// <summary>
        /// The records of the object that one of the unique field values picks (each by its field
        /// and value), in the given order; all records when none is given. The server answers in
        /// the session's language, so language is not sent; the flag asks for nothing else.
        /// </summary>
        public ServerConnectorDataTable ExecReadDefinitionSQLFields(string objectName, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool allValues, Language language)
        {
            var filter = new cFilter();
            foreach (UniqueFieldValues values in listUniqueFieldValues ?? new List<UniqueFieldValues>())
            {
                if (!string.IsNullOrEmpty(values.FieldName))
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, values.FieldName, eFieldComparison.Equal, values.Value));
            }
            var table = new ServerConnectorDataTable(ServerConnector.CurrentConnector, objectName);
            table.Open(filter, orderBy, null).GetAwaiter().GetResult();
            return table;
        }
    }
}
