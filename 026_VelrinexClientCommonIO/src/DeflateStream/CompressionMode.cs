namespace Velrinex.Client.Common.IO.DeflateStream
{
  /// <summary>
  /// Implements the <see cref="System.IO.Compression.CompressionMode"/>
  /// </summary>
  public enum CompressionMode
  {
    /// <summary>
    /// Compress the DeflateStream.
    /// </summary>
    Compress,
    
    /// <summary>
    /// Decompress the DeflateStream.
    /// </summary>
    Decompress
  }
}
