/*
 * Base exception for Git errors; a repository address is set after construction through RepoUrl.
 */
using System;

namespace Velrinex.Client.Common.Git.Exceptions
{
    public class GitException : Exception
    {
        private string _repoUrl;

        public string RepoUrl
        {
            get => _repoUrl;
            set => _repoUrl = value;
        }
    }
}
