using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements <see cref="System.IO.FileInfo"/>
  /// </summary>
  public interface IFileInfo
  {
    /// <summary>
    /// Gets the file length.
    /// </summary>
    [ReturnType(typeof(long))]
    long Length { get; }

    /// <summary>
    /// Creates or opens a file for write access.
    /// </summary>
    /// <returns>IFileInfo</returns>
    [ReturnType(typeof(IFileInfo))]
    IFileInfo Create(string fileName);
  }
}
