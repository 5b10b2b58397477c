/*
 * Plain data carrier pairing a group's id with its name.
 */
namespace Velrinex.Types.UserMapping
{
    public class Group
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
