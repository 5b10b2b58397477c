using System;
using System.IO;
using PluginAttribute;

namespace Velrinex.Client.Common.IO.DeflateStream
{
  /// <summary>
  /// Implements the <see cref="System.IO.Compression.DeflateStream"/>
  /// </summary>
  public interface IDeflateStream : IDisposable
  {
    /// <summary>
    /// Reads a number of decompressed bytes into the specified byte array.
    /// </summary>
    /// <param name="buffer">The array to store the decompressed data.</param>
    /// <param name="start">The byte offset in the <code>buffer</code> parameter at which to begin reading.</param>
    /// <param name="length">The maximum number of bytes to read.</param>
    /// <returns>int</returns>
    [ReturnType(typeof(int))]
    int Read(byte[] buffer, int start, int length);

    /// <summary>
    /// Writes compressed bytes to the underlying stream from the specified byte array.
    /// </summary>
    /// <param name="buffer">The data to compress.</param>
    /// <param name="start">The byte offset in the array to read from.</param>
    /// <param name="length">The maximum number of bytes to write.</param>
    [ImportInterfaceMethod]
    void Write(byte[] buffer, int start, int length);

    /// <summary>
    /// Creates an instance of <see cref="IDeflateStream"/>
    /// </summary>
    /// <param name="stream">The underlying stream to which compressed data is written.</param>
    /// <param name="mode">One of the enumeration values that indicates whether to compress or decompress the stream.</param>
    /// <returns>IDeflateStream</returns>
    [ReturnType(typeof(IDeflateStream))]
    IDeflateStream CreateInstance(Stream stream, CompressionMode mode);

    /// <summary>
    /// Creates an instance of <see cref="IDeflateStream"/>
    /// </summary>
    /// <param name="stream">The underlying stream to which compressed data is written.</param>
    /// <param name="mode">One of the enumeration values that indicates whether to compress or decompress the stream.</param>
    /// <param name="leaveOpen">True to leave the stream object open after disposing the IDeflateStream object; otherwise, false.</param>
    /// <returns>IDeflateStream</returns>
    [ReturnType(typeof(IDeflateStream))]
    IDeflateStream CreateInstance(Stream stream, CompressionMode mode, bool leaveOpen);
  }
}
