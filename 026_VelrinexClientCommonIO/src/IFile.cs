using System;
using System.IO;
using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements <see cref="File"/>
  /// </summary>
  public interface IFile
  {
    /// <summary>
    /// Check if file exists.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>bool</returns>
    [ReturnType(typeof(bool))]
    bool Exists(string path);
    
    /// <summary>
    /// Check if file exists asynchronous.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>bool</returns>
    [ReturnType(typeof(System.Threading.Tasks.Task<bool>))]
    System.Threading.Tasks.Task<bool> ExistsAsync(string path);

    /// <summary>
    /// Remove file.
    /// </summary>
    /// <param name="path">The file path.</param>
    [ImportInterfaceMethod]
    void Remove(string path);
    
    /// <summary>
    /// Remove file asynchronous.
    /// </summary>
    /// <param name="path">The file path.</param>
    [ImportInterfaceMethod]
    System.Threading.Tasks.Task RemoveAsync(string path);

    /// <summary>
    /// Creates or opens a file for write access, writing text to a stream.
    /// </summary>
    /// <returns>StreamWriter</returns>
    [ReturnType(typeof(StreamWriter))]
    StreamWriter Create(string path);

    /// <summary>
    /// Creates or opens a file for write access, writing text to a stream asynchronously.
    /// </summary>
    /// <returns>StreamWriter</returns>
    [ReturnType(typeof(StreamWriter))]
    System.Threading.Tasks.Task<StreamWriter> CreateAsync(string path);

    /// <summary>
    /// Appends to an existing file, writing text to a stream.
    /// </summary>
    /// <returns>StreamWriter</returns>
    [ReturnType(typeof(StreamWriter))]
    StreamWriter Append(string path);
    
    /// <summary>
    /// Opens a file for read access, reading text from a stream.
    /// </summary>
    /// <returns>StreamReader</returns>
    [ReturnType(typeof(StreamReader))]
    StreamReader Open(string path);

    /// <summary>
    /// Gets the file extension from path.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string GetExtension(string path);

    /// <summary>
    /// Creates a copy instance of <see cref="IFile"/>
    /// </summary>
    /// <returns>IFile</returns>
    [ReturnType(typeof(IFile))]
    IFile CreateInstance();

    /// <summary>
    /// Gets the datetime the file was last modified as universal time.
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <returns>DateTime</returns>
    [ReturnType(typeof(DateTime))]
    DateTime GetLastWriteTimeUtc(string filename);
  }
}
