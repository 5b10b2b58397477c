/*
 * Gathers application users, directory users, groups and external users in one object, with the
 * names of domains listed as unavailable.
 */
namespace Velrinex.Types.UserMapping
{
    public class UserMappingData
    {
        public User[] Users { get; set; }

        public DomainUser[] DomainUsers { get; set; }

        public Group[] Groups { get; set; }

        public ExternalUser[] ExternalUsers { get; set; }

        public string[] UnavailableDomains { get; set; }
    }
}
