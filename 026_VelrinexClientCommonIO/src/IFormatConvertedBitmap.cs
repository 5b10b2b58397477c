using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements the format converted bitmap.
  /// </summary>
  public interface IFormatConvertedBitmap
  {
    /// <summary>
    /// Gets the user image gray.
    /// </summary>
    /// <param name="userGuid">The user guid.</param>
    /// <returns>IFormatConvertTedBitmap</returns>
    [ReturnType(typeof(IFormatConvertedBitmap))]
    IFormatConvertedBitmap GetUserImageGray(string userGuid);

    /// <summary>
    /// Begin Init
    /// </summary>
    void BeginInit();

    /// <summary>
    /// End Init
    /// </summary>
    void EndInit();
  }
}
