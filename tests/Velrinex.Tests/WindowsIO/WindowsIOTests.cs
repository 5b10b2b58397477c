using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.IO.DeflateStream;
using Velrinex.Client.Windows.IO.Compiler;
using Velrinex.Client.Windows.IO.Encryption;
using Xunit;
using DeflateStream = Velrinex.Client.Windows.IO.DeflateStream.DeflateStream;
using Directory = Velrinex.Client.Common.IO.Directory;
using File = Velrinex.Client.Common.IO.File;

namespace Velrinex.Tests.WindowsIO
{
    /// <summary>
    /// Tests sharing this collection run one at a time, because Factory is static and every test
    /// replaces its handlers.
    /// </summary>
    [Collection("IO Factory")]
    public class WindowsIOTests
    {
        // The program's start hands the Factory 024's handlers beside 026's own; the two bitmap
        // handlers are WPF only and stay null here.
        private static void SetUpFactory() =>
            Factory.Create(new File(), new Directory(), null, null, new CompilerParametersDesktop(), new CodeDomProviderDesktop(),
                new DateTimeHelper(), new EncryptionHelperDesktop(), new FileInfoHandler(), new FileStreamHandler(), new ThreadHelper());

        [Fact]
        public void TextEncryptedThroughTheFactoryDecryptsWithItsPasswordOnly()
        {
            SetUpFactory();
            var cipher = Factory.AESEncrypt("Grüße an alle", "secret");

            Assert.NotEqual("Grüße an alle", cipher);
            Assert.Equal("Grüße an alle", Factory.AESDecrypt(cipher, "secret"));
            // A wrong password must throw rather than return garbled text.
            Assert.Throws<CryptographicException>(() => Factory.AESDecrypt(cipher, "wrong"));
            // Input that is not base64 fails before any decryption is tried.
            Assert.Throws<FormatException>(() => Factory.AESDecrypt("no base64!", "secret"));
        }

        [Fact]
        public void DeflatedBytesInflateToTheSameBytes()
        {
            // 1000 repeats of a 9-byte text give 9000 repetitive bytes, so the deflated output
            // must be smaller.
            var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("Velrinex ", 1000)));
            var compressed = new MemoryStream();
            // Disposing the stream writes the final block. The true keeps compressed open for
            // reading back.
            using (var deflate = new DeflateStream().CreateInstance(compressed, CompressionMode.Compress, true))
                deflate.Write(data, 0, data.Length);
            Assert.True(compressed.Length < data.Length);

            compressed.Position = 0;
            // One spare byte makes any surplus output show up as a mismatch instead of being cut
            // off.
            var read = new byte[data.Length + 1];
            int total = 0, n;
            // Read may return fewer bytes than asked, so this loops until it returns 0.
            using (var inflate = new DeflateStream().CreateInstance(compressed, CompressionMode.Decompress))
                while ((n = inflate.Read(read, total, read.Length - total)) > 0)
                    total += n;
            Assert.Equal(data, read.Take(total));
        }

        [Fact]
        public void CompilingThroughTheFactoryReachesTheFrameworkCompiler()
        {
            SetUpFactory();
            var provider = Factory.CreateCodeDomProvider("CSharp");

            // .NET 10 has no CodeDom compiler, so the framework refuses the parameters handed on.
            Assert.Throws<PlatformNotSupportedException>(() =>
                provider.CompileAssemblyFromSource(Factory.CreateCompilerParameters(), "public class A { }"));
        }
    }
}
