/*
 * Cell display kinds stored as a byte. None is zero, so it is also the enum's default value.
 */
namespace Velrinex.Client.Common.Grid.Instruments;

public enum GridCellViewType : byte {
    None        = 0,
    TextField   = 1,
    CheckBox    = 2,
    ImageView   = 3,
    DateTime    = 4,
    TimeSpan    = 5,
    Number      = 6,
    TextArea    = 7,
    StaticFirst = 8,
    StaticLast  = 9,
}
