using System.Threading.Tasks;
using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements the directory.
  /// </summary>
  public interface IDirectory
  {
    /// <summary>
    /// Check if directory exists.
    /// </summary>
    /// <param name="path">The directory path.</param>
    /// <returns>bool</returns>
    [ReturnType(typeof(bool))]
    bool Exists(string path);
    
    /// <summary>
    /// Check if directory exists asynchronous.
    /// </summary>
    /// <param name="path">The directory path.</param>
    /// <returns>bool</returns>
    [ReturnType(typeof(Task<bool>))]
    Task<bool> ExistsAsync(string path);
    
    /// <summary>
    /// Create directory.
    /// </summary>
    /// <param name="path">The directory path.</param>
    [ImportInterfaceMethod]
    void Create(string path);
    
    /// <summary>
    /// Create directory asynchronous.
    /// </summary>
    /// <param name="path">The directory path.</param>
    [ImportInterfaceMethod]
    Task CreateAsync(string path);
    
    /// <summary>
    /// Remove directory.
    /// </summary>
    /// <param name="path">The file path.</param>
    [ImportInterfaceMethod]
    void Remove(string path);

    /// <summary>
    /// Remove directory asynchronous.
    /// </summary>
    /// <param name="path">The file path.</param>
    [ImportInterfaceMethod]
    Task RemoveAsync(string path);
    
    /// <summary>
    /// Get the velrinex application data directory.
    ///
    /// %appdata%/Velrinex
    /// </summary>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string GetAppDataVelrinexDirectory();

    /// <summary>
    /// Get the Velrinex Documents Directory.
    /// </summary>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string GetDocumentsVelrinexDirectory();

    /// <summary>
    /// Gets the temporary velrinex app data directory.
    ///
    /// %Temp%/Velrinex
    /// </summary>
    [ReturnType(typeof(string))]
    string GetTempDataVelrinexDirectory();

    /// <summary>
    /// Returns the operating system of the platform;
    /// </summary>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string GetOs();

    /// <summary>
    /// Gets the directory name from a path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string GetDirectoryName(string path);

    /// <summary>
    /// Creates an instance of <see cref="IDirectory"/>
    /// </summary>
    [ReturnType(typeof(IDirectory))]
    IDirectory CreateInstance();
  }
}
