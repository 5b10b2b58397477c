using System;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Defines a group of tables.
    /// </summary>
    public class TableGroup
    {
        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets the index by which the groups shall be ordered if shown to the user.
        /// </summary>
        public int Position { get; set; }
    }
}
