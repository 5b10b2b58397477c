namespace Velrinex.Client.Common.Basics
{
    /// <summary>
    /// Fixed values the client compares against.
    /// </summary>
    public static class ClientDefaults
    {
        /// <summary>
        /// GUID of the database object "ObjectRoot", the root object that every document object
        /// hangs below (see DatabaseObjectModel.IsDocument). The GUID is the database's own: it is
        /// asked from the connector by the object's name each time, an empty string while no object of that name
        /// is known.
        /// </summary>
        public static string OBJECT_ROOT
        {
            get
            {
                return Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetDatabaseObjectGUID("ObjectRoot");
            }
        }
    }
}
