namespace Velrinex.Client.Common.Basics
{
    /// <summary>
    /// Fixed values the client compares against.
    /// </summary>
    public static class ClientDefaults
    {
        /// <summary>
        /// GUID of the database object "ObjectRoot", the root object that every document object
        /// hangs below (see DatabaseObjectModel.IsDocument).
        /// </summary>
        public const string OBJECT_ROOT = "0b7e3c2a-5d41-4f8e-9a6c-1e2f3d4c5b6a";
    }
}
