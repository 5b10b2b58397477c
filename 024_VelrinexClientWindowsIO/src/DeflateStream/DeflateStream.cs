/*
 * Adapts System.IO.Compression.DeflateStream to the IDeflateStream interface, turning the client's
 * CompressionMode into the framework enum; anything other than Compress becomes Decompress. An
 * instance built with the parameterless constructor holds no stream and serves as a factory.
 * CreateInstance returns new wrappers around a given stream, and Read, Write and Dispose forward
 * to the inner stream.
 */
using System;
using System.IO;
using Velrinex.Client.Common.IO.DeflateStream;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Windows.IO.DeflateStream
{
    [UsedByPlugins]
    public class DeflateStream : IDeflateStream, IDisposable
    {
        private readonly System.IO.Compression.DeflateStream _stream;

        public DeflateStream()
        {
        }

        public DeflateStream(Stream stream, CompressionMode compression)
        {
            _stream = new System.IO.Compression.DeflateStream(stream, (compression == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress));
        }

        public DeflateStream(Stream stream, CompressionMode compression, bool leaveOpen)
        {
            _stream = new System.IO.Compression.DeflateStream(stream, (compression == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress), leaveOpen);
        }

        public IDeflateStream CreateInstance(Stream stream, CompressionMode mode)
        {
            return new DeflateStream(stream, mode);
        }

        /// <summary>
        /// The flag is passed as leaveOpen, so true keeps the underlying stream open after this
        /// wrapper is disposed.
        /// </summary>
        public IDeflateStream CreateInstance(Stream stream, CompressionMode mode, bool flag)
        {
            return new DeflateStream(stream, mode, flag);
        }

        public int Read(byte[] buffer, int start, int length)
        {
            return _stream.Read(buffer, start, length);
        }

        public void Write(byte[] buffer, int start, int length)
        {
            _stream.Write(buffer, start, length);
        }

        /// <summary>
        /// Skips the factory-only instance, whose inner stream was never created.
        /// </summary>
        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
            }
        }
    }
}
