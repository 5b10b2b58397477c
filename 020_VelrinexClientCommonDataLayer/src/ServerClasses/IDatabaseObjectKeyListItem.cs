/*
 * Binds a keyboard shortcut, made of a key plus Alt, Control and Shift flags, to a database object
 * with its captions and an offline flag.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IDatabaseObjectKeyListItem
    {
        bool Alt { get; set; }
        bool Control { get; set; }
        bool Shift { get; set; }
        string Key { get; set; }

        string DatabaseObjectName { get; set; }

        string CaptionPlural { get; set; }

        string CaptionSingular { get; set; }

        string IsBIObject { get; set; }

        bool Offline { get; set; }
    }

}
