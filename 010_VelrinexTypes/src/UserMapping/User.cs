using System;

namespace Velrinex.Types.UserMapping
{
    /// <summary>
    /// An application user, keyed by a Guid Id.
    /// </summary>
    public class User
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string[] Groups { get; set; }

        /// <summary>
        /// The directory Sid of a user that came from a directory.
        /// </summary>
        public string Sid { get; set; }

        public string Domain { get; set; }

        public string Email { get; set; }

        public bool ChangedSincePreview { get; set; }
    }
}
