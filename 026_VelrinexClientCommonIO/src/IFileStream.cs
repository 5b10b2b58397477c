using System.IO;
using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements <see cref="FileStream"/>
  /// </summary>
  public interface IFileStream
  {
    /// <summary>
    /// Creates a new instance of <see cref="IFileStream"/>
    /// </summary>
    /// <param name="fileName">The name of the file to create.</param>
    /// <param name="fileMode">File mode</param>
    /// <param name="fileAccess">File access</param>
    /// <param name="fileShare">File share</param>
    /// <returns>IFileStream</returns>
    [ReturnType(typeof(IFileStream))]
    IFileStream Create(string fileName, Enums.FileMode fileMode, Enums.FileAccess fileAccess, Enums.FileShare fileShare);

    /// <summary>
    /// Gets the stream from fileStream
    /// </summary>
    /// <returns>Stream</returns>
    [ReturnType(typeof(Stream))]
    Stream GetStream();
    
    /// <summary>
    /// Flush this instance.
    /// </summary>
    [ImportInterfaceMethod]
    void Flush();

    /// <summary>
    /// Close this instance.
    /// </summary>
    [ImportInterfaceMethod]
    void Close();

    /// <summary>
    /// Dispose this instance.
    /// </summary>
    [ImportInterfaceMethod]
    void Dispose();
  }
}
