/*
 * Declares a local database whose tables are named after database objects. Rows go in as cFields
 * and come back as IDataTable, either through Open or through raw SQL. NewlyCreated reports
 * whether the store was just made, and RemoveDbFile and Dispose end it.
 */
using System.Collections.Generic;
using Velrinex.Database;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface ILocalDatabaseConnection
    {
        bool NewlyCreated { get; }

        void CreateTable(string name, cFields fields, bool fullTable, bool addToSyncTable = true);
        bool TableExists(string tableName);
        void DropTable(string databaseObjectName);
        void Insert(string objectName, cFields fields);

        /// <summary>
        /// Both variants take the field names that make a row unique, one for a single row and one
        /// for many.
        /// </summary>
        void InsertIfNotExists(string objectName, cFields fields, cFieldNames uniqueFieldNames);

        void InsertManyIfNotExists(string objectName, IEnumerable<cFields> fields, cFieldNames uniqueFieldNames);

        /// <summary>
        /// Every argument after objectName is optional: the field, aggregate, filter and order
        /// arguments default to null, maxRecords defaults to -1, and getBlobFileValue defaults to
        /// false.
        /// </summary>
        IDataTable Open(string objectName, cFieldNames fieldNames = null, cAggregateFields aggregateFields = null, cFilter filter = null, cOrderBy orderBy = null, int maxRecords = -1, bool getBlobFileValue = false);

        void RemoveRecordsIfExists(string objectName, IEnumerable<string> enumerable);

        void InsertOrUpdate(string objectName, cFields fields);

        IDataTable RunSql(string sqlQuery);
        /// <summary>
        /// With params, callers can list any number of statements or pass an array.
        /// </summary>
        void RunSqlsWithoutResultInTransaction(params string[] sqls);
        void RemoveDbFile();

        void Dispose();
    }
}
