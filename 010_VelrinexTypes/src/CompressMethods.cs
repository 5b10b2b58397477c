/*
 * Compresses text or bytes with Deflate and frames the result with a 4-byte prefix holding the
 * uncompressed length. The decompress methods read that prefix to size their output buffer, then
 * inflate the bytes that follow it. Input to either decompress method must therefore be in the
 * framed layout that Compress writes. The prefix uses BitConverter's byte order, which is the
 * machine's own.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Velrinex.Types
{
	public abstract class CompressMethods
	{
		public static byte[] Compress(string text)
		{
			return Compress(Encoding.UTF8.GetBytes(text));
		}

		public static byte[] Compress(byte[] buffer)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// leaveOpen keeps memoryStream usable after the DeflateStream is disposed.
				// Disposing it is what flushes the final compressed block, so the stream is read
				// only after this block closes.
				using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress, leaveOpen: true))
				{
					deflateStream.Write(buffer, 0, buffer.Length);
				}
				memoryStream.Position = 0L;
				byte[] compressed = new byte[memoryStream.Length];
				memoryStream.Read(compressed, 0, compressed.Length);
				byte[] framed = new byte[compressed.Length + 4];
				// For example, a 10-byte input gets the prefix 0A 00 00 00 on a little-endian
				// machine, followed by the compressed bytes.
				Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, framed, 0, 4);
				Buffer.BlockCopy(compressed, 0, framed, 4, compressed.Length);
				return framed;
			}
		}

		public static string Decompress(byte[] gzBuffer)
		{
			string? result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				int originalLength = BitConverter.ToInt32(gzBuffer, 0);
				memoryStream.Write(gzBuffer, 4, gzBuffer.Length - 4);
				byte[] array = new byte[originalLength];
				memoryStream.Position = 0L;
				using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
				{
					int offset = 0;
					int read;
					// Read may return fewer bytes than requested, so this loops. It stops when
					// originalLength bytes are filled or the stream ends. If the stream ends
					// early, the remaining bytes stay zero.
					while (offset < array.Length && (read = deflateStream.Read(array, offset, array.Length - offset)) > 0)
					{
						offset += read;
					}
				}

				result = Encoding.UTF8.GetString(array);
			}

			return result;
		}

		/// <summary>
		/// This works like Decompress but returns the raw inflated bytes without UTF-8 decoding.
		/// </summary>
		public static byte[] DecompressByte(byte[] gzBuffer)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				int originalLength = BitConverter.ToInt32(gzBuffer, 0);
				memoryStream.Write(gzBuffer, 4, gzBuffer.Length - 4);
				byte[] array = new byte[originalLength];
				memoryStream.Position = 0L;
				using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
				{
					int offset = 0;
					int read;
					while (offset < array.Length && (read = deflateStream.Read(array, offset, array.Length - offset)) > 0)
					{
						offset += read;
					}
				}
				result = array;
			}

			return result;
		}
	}
}
