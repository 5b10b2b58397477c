/*
 * Exposes System.IO file operations as instance methods behind IFile and holds no state; each
 * async method runs its synchronous counterpart on the thread pool through Task.Run, and
 * CreateInstance returns a new instance.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.IO
{
    [UsedByPlugins]
    public class File : IFile
    {
        public StreamWriter Append(string path)
        {
            // AppendText creates the file if it is missing and writes after any existing content.
            return System.IO.File.AppendText(path);
        }

        public StreamWriter Create(string path)
        {
            // File.Create empties an existing file; disposing the returned writer also closes the
            // underlying stream.
            return new StreamWriter(System.IO.File.Create(path));
        }

        public async Task<StreamWriter> CreateAsync(string path)
        {
            return await Task.Run(() => Create(path));
        }

        public IFile CreateInstance()
        {
            return new File();
        }

        public bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public async Task<bool> ExistsAsync(string path)
        {
            return await Task.Run(() => Exists(path));
        }

        public string GetExtension(string path)
        {
            // The result keeps the leading dot: "notes.txt" gives ".txt".
            return Path.GetExtension(path);
        }

        public DateTime GetLastWriteTimeUtc(string filename)
        {
            return System.IO.File.GetLastWriteTimeUtc(filename);
        }

        public StreamReader Open(string path)
        {
            return new StreamReader(System.IO.File.OpenRead(path));
        }

        public void Remove(string path)
        {
            System.IO.File.Delete(path);
        }

        public async Task RemoveAsync(string path)
        {
            await Task.Run(() => Remove(path));
        }
    }
}
