/*
 * Plain data carrier for an external user: two Guids, an external id and name, a description and
 * name parts.
 */
using System;

namespace Velrinex.Types.UserMapping
{
    public class ExternalUser
    {
        public Guid Guid { get; set; }

        public Guid UserGuid { get; set; }

        public string ExternalUserId { get; set; }

        public string Description { get; set; }

        public string ExternalUserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
