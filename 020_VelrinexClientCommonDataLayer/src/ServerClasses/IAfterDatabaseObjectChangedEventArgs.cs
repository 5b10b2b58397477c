/*
 * Event data for AfterDatabaseObjectChanged, holding only the changed object's name.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IAfterDatabaseObjectChangedEventArgs
    {
        string DatabaseObjectName { get; set; }
    }
}
