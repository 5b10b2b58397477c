/*
 * Creates Git repository objects from a shared Unity container that maps IGitRepository to
 * GitRepository, then hands connect, clone and fork requests to them. Each call resolves an
 * instance from the container and awaits that instance's method with the same arguments.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.Git.Credentials;
using Velrinex.Client.Windows.Git;
using Unity;

namespace Velrinex.Client.Common.Git
{
    public class GitRepositoryFactory
    {
        private static UnityContainer _unityContainer;

        /// <summary>
        /// Built on first read, with the mapping registered at that point; later reads return the
        /// same container.
        /// </summary>
        public static UnityContainer UnityContainer
        {
            get
            {
                if (_unityContainer is not null) return _unityContainer;
                _unityContainer = new();
                _unityContainer.RegisterType<IGitRepository, GitRepository>();
                return _unityContainer;
            }
        }

        /// <summary>
        /// Branch falls back to master when omitted; the returned repository is whatever the
        /// resolved instance's Connect yields.
        /// </summary>
        public virtual async Task<IGitRepository> Connect( string url, UserPassCredentials credentials,
                                                           string workingDirectory, string branch = "master" )
        {
            return await UnityContainer.Resolve<IGitRepository>()
                                       .Connect( url, credentials, workingDirectory, branch );
        }

        /// <summary>
        /// Unlike Connect and Fork, this returns no repository and only waits for the clone to
        /// finish.
        /// </summary>
        public virtual async Task Clone( string url, UserPassCredentials credentials, string workingDirectory )
        {
            await UnityContainer.Resolve<IGitRepository>().Clone( url, credentials, workingDirectory );
        }

        public virtual async Task<IGitRepository> Fork(
            string url,
            UserPassCredentials credentials,
            string workingDirectory,
            string branch )
        {
            return await UnityContainer.Resolve<IGitRepository>()
                                       .Fork( url, credentials, workingDirectory, branch );
        }
    }
}
