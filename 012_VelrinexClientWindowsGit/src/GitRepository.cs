/*
 * Wraps a LibGit2Sharp repository behind IGitRepository and runs each blocking libgit2 call on the
 * thread pool through Task.Run. Clone writes a new local copy but does not attach this instance to
 * it. Connect opens an existing working directory, checks that the branch exists, and stores the
 * repository, the branch and a credentials callback as shared state. Commit, Pull and Push all
 * read that state, so Connect must finish before any of them is called. Dispose releases the
 * opened repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LibGit2Sharp;
using LibGit2Sharp.Handlers;
using Velrinex.Client.Common.Git;
using Velrinex.Client.Common.Git.Credentials;
using Velrinex.Client.Common.Git.Exceptions;
using Signature = Velrinex.Client.Common.Git.Signature;

namespace Velrinex.Client.Windows.Git
{
    public class GitRepository : IGitRepository
    {
        /// <summary>
        /// Set only by Connect. Commit, Pull and Push dereference it without a null check.
        /// </summary>
        private Repository? _repository;
        /// <summary>
        /// Built once in Connect and passed to both Pull and Push, so every remote call uses the
        /// same username and password.
        /// </summary>
        private CredentialsHandler? _credentialsHandler;
        /// <summary>
        /// The branch resolved in Connect. Push always sends this branch, even if HEAD has since
        /// moved to another one.
        /// </summary>
        private Branch? _branch;
        private string _workingDirectory;
        private CredentialsBase _credentials;
        private string _url;

        public string WorkingDirectory
        {
            get => _workingDirectory;
            set => _workingDirectory = value;
        }

        public CredentialsBase Credentials
        {
            get => _credentials;
            set => _credentials = value;
        }

        public string Url 
        { 
            get => _url;
            set => _url = value;
        }

        public async Task Clone(string url, UserPassCredentials credentials, string workingDirectory)
        {
            await Task.Run(() =>
            {
                // The callback ignores the URL and username libgit2 offers and always answers with
                // the supplied username and password.
                CloneOptions options = new CloneOptions
                {
                    FetchOptions =
                    {
                        CredentialsProvider = (remoteUrl, user, pass) => new UsernamePasswordCredentials
                        {
                            Username = credentials.Username,
                            Password = credentials.Password
                        }
                    }
                };
                // Only writes the clone to disk. _repository stays unset, so Connect must still be
                // called on workingDirectory before committing or pushing.
                Repository.Clone(url, workingDirectory, options);
            });
        }

        public async Task Commit(string message, Signature author, Signature commiter)
        {
            await Task.Run(() =>
            {
                // When nothing has changed, it returns early, so no empty commit is created and no
                // error is raised.
                if (!_repository.RetrieveStatus().IsDirty)
                    return;

                // The "*" pathspec stages every change under the working directory, including new
                // and deleted files, before committing.
                Commands.Stage(_repository, "*", new StageOptions());
                _repository.Commit(message, new LibGit2Sharp.Signature(author.Name, author.Email, DateTimeOffset.Now), new LibGit2Sharp.Signature(commiter.Name, commiter.Email, DateTimeOffset.Now));
            });
        }

        public async Task<IGitRepository> Connect(string url, UserPassCredentials credentials, string workingDirectory, string branch = "master")
        {
            // Assigned before the background work starts, so the property is updated even if
            // opening the repository or finding the branch fails.
            WorkingDirectory = workingDirectory;
            return await Task.Run(() =>
            {
                _repository = new Repository(workingDirectory);
                // Accepts either form of the name: for branch "master" this matches the canonical
                // "refs/heads/master" or the friendly "master".
                if (!_repository.Branches.Any(b => b.CanonicalName == branch || b.FriendlyName == branch))
                {
                    throw new BranchDoesNotExistException{ Branch = branch };
                }
                _branch = _repository.Branches[branch];
                _credentialsHandler = (remoteUrl, usernameFromUrl, types) => new UsernamePasswordCredentials
                {
                    Username = credentials.Username,
                    Password = credentials.Password
                };

                // Returns the same instance, so callers can chain calls on the connected
                // repository.
                return this;
            });
        }

        public void Dispose()
        {
            // Does nothing if Connect never ran.
            _repository?.Dispose();
        }

        public Task Fetch()
        {
            throw new NotSupportedException();
        }

        public Task<IGitRepository> Fork(string url, UserPassCredentials credentials, string workingDirectory, string branch)
        {
            throw new NotSupportedException();
        }

        public Task Merge()
        {
            throw new NotSupportedException();
        }

        public async Task Pull(Signature signature)
        {
            await Task.Run(() =>
            {
                // Fetches, then merges into the current HEAD. Any merge commit is signed with the
                // given name and the current local time.
                Commands.Pull(_repository, new LibGit2Sharp.Signature(
                        signature.Name,
                        signature.Email,
                        DateTimeOffset.Now
                    ), new PullOptions
                    {
                        FetchOptions = new FetchOptions
                        {
                            CredentialsProvider = _credentialsHandler
                        }
                    });
                    
            });
        }

        public async Task Push()
        {
            await Task.Run(() =>
            {
                PushOptions pushOptions = new PushOptions
                {
                    CredentialsProvider = _credentialsHandler
                };
                // Sends only the branch chosen in Connect, using the stored credentials callback.
                _repository.Network.Push(_branch, pushOptions);
            });
        }

        public Task Stage(IEnumerable<string> filePaths)
        {
            throw new NotSupportedException();
        }

        public Task Stage(string filePath)
        {
            throw new NotSupportedException();
        }

        public Task StartAutoStage(string directoryPath)
        {
            throw new NotSupportedException();
        }

        public Task StopAutoStage()
        {
            throw new NotSupportedException();
        }
    }
}
