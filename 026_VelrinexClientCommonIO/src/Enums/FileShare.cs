namespace Velrinex.Client.Common.IO.Enums
{
  /// <summary>
  /// Implements <see cref="System.IO.FileShare"/>
  /// </summary>
  public enum FileShare
  {
    /// <summary>
    /// Allows subsequent opening of the file for reading. If this flag is not specified, 
    /// any request to open the file for reading (by this process or another process) will 
    /// fail until the file is closed. However, even if this flag is specified, additional 
    /// permissions might still be needed to access the file.
    /// </summary>
    Read
  }
}
