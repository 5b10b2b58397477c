/*
 * Git exception that carries a branch name, which is set after construction through Branch.
 */
namespace Velrinex.Client.Common.Git.Exceptions
{
    public class BranchDoesNotExistException : GitException
    {
        private string _branch;

        public string Branch
        {
            get => _branch;
            set => _branch = value;
        }
    }
}
