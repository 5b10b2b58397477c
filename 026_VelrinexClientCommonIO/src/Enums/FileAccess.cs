namespace Velrinex.Client.Common.IO.Enums
{
  /// <summary>
  /// Implements <see cref="System.IO.FileAccess"/>
  /// </summary>
  public enum FileAccess
  {
    /// <summary>
    /// Allows read access to the file. Data can be read from the file. Combine with Write for read/write access.
    /// </summary>
    Read
  }
}
