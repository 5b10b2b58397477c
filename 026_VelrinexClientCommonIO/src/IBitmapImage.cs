using System.IO;
using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements a IO bitmap image.
  /// </summary>
  public interface IBitmapImage
  {
    /// <summary>
    /// Stream
    /// </summary>
    Stream StreamSource { get; set; }

    /// <summary>
    /// Freeze
    /// </summary>
    void Freeze();

    /// <summary>
    /// Begin Init
    /// </summary>
    void BeginInit();

    /// <summary>
    /// End Init
    /// </summary>
    void EndInit();

    /// <summary>
    /// Convert image
    /// </summary>
    /// <param name="value">The object value</param>
    /// <returns>IBitmapImage</returns>
    IBitmapImage ConvertImage(object value);
  }
}
