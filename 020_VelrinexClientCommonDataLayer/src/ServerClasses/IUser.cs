/*
 * Holds a user's GUID string and bitmap image.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IUser
    {
        // GUID
        string GUID { get; set; }

        // Image
        IBitmapImage Image { get; set; }
    }
}
