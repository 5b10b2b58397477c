/*
 * The delegate type of IServerConnector.AfterDatabaseObjectChanged, whose arguments name the
 * changed object.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public delegate void AfterDatabaseObjectChangedEventHandler(object sender, IAfterDatabaseObjectChangedEventArgs e);
}
