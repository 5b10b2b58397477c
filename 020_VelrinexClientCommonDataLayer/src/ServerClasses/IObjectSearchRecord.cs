/*
 * One result of GetFilteredRecordGUIDS: a database object and a record GUID.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IObjectSearchRecord
    {
        string DatabaseObject { get; set; }
        string RecordGUID { get; set; }
    }
}
