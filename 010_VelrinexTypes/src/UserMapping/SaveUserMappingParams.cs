/*
 * Carries new users taken from the directory and mapped external users.
 */
namespace Velrinex.Types.UserMapping
{
    public class SaveUserMappingParams
    {
        public UserFromAd[] NewUsersFromAd { get; set; }

        public ExternalUser[] MappedUsers { get; set; }
    }
}
