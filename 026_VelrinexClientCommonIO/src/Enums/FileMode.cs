namespace Velrinex.Client.Common.IO.Enums
{
  /// <summary>
  /// Implements <see cref="System.IO.FileMode"/>
  /// </summary>
  public enum FileMode
  {
    /// <summary>
    /// Opens an existing file. A System.IO.FileNotFoundException is thrown if the file does not exist.
    /// </summary>
    Open
  }
}
