/*
 * Holds a database object name and a record GUID as plain settable strings, implementing
 * IObjectSearchRecord.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    public class ObjectSearchRecord : IObjectSearchRecord
    {
        string databaseObject;
        public string DatabaseObject
        {
            get
            {
                return databaseObject;
            }
            set
            {
                databaseObject = value;
            }
        }

        /// <summary>
        /// No format check is made; any string, including null, is stored as given.
        /// </summary>
        string recordGUID;
        public string RecordGUID
        {
            get
            {
                return recordGUID;
            }
            set
            {
                recordGUID = value;
            }
        }
    }
}
