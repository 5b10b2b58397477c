/*
 * Declares the contract for a disposable Git repository handle: cloning, connecting or forking by
 * URL with user/password credentials and a working directory, then staging, committing, fetching,
 * merging, pulling and pushing.
 */
using Velrinex.Client.Common.Git.Credentials;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Git
{
    public interface IGitRepository : IDisposable
    {
        string Url { get; set; }

        CredentialsBase Credentials { get; set; }

        Task Clone(string url, UserPassCredentials credentials, string workingDirectory);

        Task Commit(string message, Signature author, Signature commiter);

        Task<IGitRepository> Connect(string url, UserPassCredentials credentials, string workingDirectory, string branch);

        Task Fetch();

        Task Merge();

        Task Pull(Signature signature);

        Task Push();

        Task Stage(string filePath);

        Task Stage(IEnumerable<string> filePaths);

        /// <summary>
        /// Paired with StopAutoStage; it takes a directory path, unlike the Stage overloads, which
        /// take file paths.
        /// </summary>
        Task StartAutoStage(string directoryPath);

        Task StopAutoStage();

        Task<IGitRepository> Fork(string url, UserPassCredentials credentials, string workingDirectory, string branch);
    }
}
