using System;
using System.IO;
using Velrinex.Client.Common.IO;
using Xunit;
using Directory = Velrinex.Client.Common.IO.Directory;
using File = Velrinex.Client.Common.IO.File;

namespace Velrinex.Tests.Base
{
    /// <summary>
    /// Tests in one xUnit collection never run at the same time. Each test sets up the static
    /// Factory anew, so they must not overlap with others that reset it.
    /// </summary>
    [Collection("IO Factory")]
    public class IOTests
    {
        // The program hands the Factory one handler per job; the ones of later parts stay null here.
        private static void SetUpFactory() =>
            Factory.Create(new File(), new Directory(), null, null, null, null, new DateTimeHelper(), null, new FileInfoHandler(), new FileStreamHandler(), null);

        [Fact]
        public void FileWrittenThroughTheFactoryIsReadBack()
        {
            SetUpFactory();
            // A fresh directory name for each run keeps reruns and other runs from finding files
            // left behind.
            var dir = Path.Combine(Path.GetTempPath(), "velrinex-io-" + Guid.NewGuid().ToString("N"));
            var directories = Factory.CreateDirectoryHandler();
            var files = Factory.CreateFileHandler();

            directories.Create(dir);
            var path = Path.Combine(dir, "note.txt");
            using (var writer = files.Create(path))
                writer.Write("hello");
            using (var reader = files.Open(path))
                Assert.Equal("hello", reader.ReadToEnd());

            // 5 is the byte count of "hello" written with no byte-order mark.
            Assert.Equal(5, Factory.CreateFileInfo(path).Length);
            files.Remove(path);
            Assert.False(files.Exists(path));
            directories.Remove(dir);
        }

        [Fact]
        public void OpeningAMissingFileFails()
        {
            SetUpFactory();
            // A random name under the temp folder makes sure the file does not exist.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");

            Assert.Throws<FileNotFoundException>(() => Factory.CreateFileHandler().Open(path));
        }
    }
}
