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
    }
}
