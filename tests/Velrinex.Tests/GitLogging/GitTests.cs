using System;
using System.IO;
using System.Threading.Tasks;
using LibGit2Sharp;
using Velrinex.Client.Common.Git;
using Velrinex.Client.Common.Git.Credentials;
using Velrinex.Client.Common.Git.Exceptions;
using Xunit;
using Signature = Velrinex.Client.Common.Git.Signature;

namespace Velrinex.Tests.GitLogging
{
    public class GitTests
    {
        private readonly UserPassCredentials _credentials = new UserPassCredentials { Username = "tester", Password = "secret" };

        // A repository with one commit, so that its branch exists.
        private static string NewRepository(out string branch)
        {
            // A fresh folder per call, so no two tests share a repository.
            var dir = Path.Combine(Path.GetTempPath(), "velrinex-git-" + Guid.NewGuid().ToString("N"));
            Repository.Init(dir);
            using var repo = new Repository(dir);
            File.WriteAllText(Path.Combine(dir, "readme.txt"), "start");
            Commands.Stage(repo, "readme.txt");
            var signature = new LibGit2Sharp.Signature("tester", "tester@example.org", DateTimeOffset.Now);
            repo.Commit("start", signature, signature);
            // The branch name is taken from the repository because git configuration decides the
            // default name.
            branch = repo.Head.FriendlyName;
            return dir;
        }

        [Fact]
        public async Task FileCommittedThroughTheFactoryIsClonedBack()
        {
            var source = NewRepository(out var branch);
            var factory = new GitRepositoryFactory();
            var author = new Signature { Name = "tester", Email = "tester@example.org" };

            // The client's folders (DirectoryProvider) end with a separator; Commit stages that folder.
            using (var repository = await factory.Connect(source, _credentials, source + Path.DirectorySeparatorChar, branch))
            {
                // Written after Connect and before Commit; Commit must stage it.
                File.WriteAllText(Path.Combine(source, "note.txt"), "hello");
                await repository.Commit("add note", author, author);
            }

            // The clone goes into a new folder next to the source.
            var target = source + "-clone";
            await factory.Clone(source, _credentials, target);
            // Reading from the clone's working tree shows the commit reached the branch that was
            // cloned.
            Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "note.txt")));
        }

        [Fact]
        public async Task FileCommittedWithAPlainWorkingDirectoryIsInTheHeadCommit()
        {
            var source = NewRepository(out var branch);
            var author = new Signature { Name = "tester", Email = "tester@example.org" };

            // The working directory here has no trailing separator and gives the same result.
            using (var repository = await new GitRepositoryFactory().Connect(source, _credentials, source, branch))
            {
                File.WriteAllText(Path.Combine(source, "note.txt"), "hello");
                await repository.Commit("add note", author, author);
            }

            using var repo = new Repository(source);
            // The tree entry is null if the file was not committed.
            Assert.NotNull(repo.Head.Tip["note.txt"]);
        }

        [Fact]
        public async Task ConnectingToAMissingBranchFails()
        {
            var source = NewRepository(out _);

            var ex = await Assert.ThrowsAsync<BranchDoesNotExistException>(
                () => new GitRepositoryFactory().Connect(source, _credentials, source, "no-such-branch"));
            // The exception carries the name of the branch that was asked for.
            Assert.Equal("no-such-branch", ex.Branch);
        }
    }
}
