/*
 * Plain data carrier for one directory user: sid, id, name parts, domain, group names and email,
 * plus a flag named for a change since preview.
 */
namespace Velrinex.Types.UserMapping
{
    public class DomainUser
    {
        public string Sid { get; set; }

        public string Name { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Domain { get; set; }

        public string[] Groups { get; set; }

        public string Email { get; set; }

        public string Id { get; set; }

        public bool ChangedSincePreview { get; set; }
    }
}
