using System.Collections.Generic;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IServerObject
    {
        // IsDocumentObject
        bool IsDocumentObject { get; set; }

        // Name
        string Name { get; set; }

        /// <summary>
        /// Whether the object is unknown (it has no name).
        /// </summary>
        bool IsEmpty { get; }
    }

    /// <summary>
    /// List of server objects that can also be looked up by name.
    /// </summary>
    public interface IServerObjects : IList<IServerObject>
    {
        /// <summary>
        /// Gets the object with the given name.
        /// </summary>
        IServerObject Item(string name);
    }
}
