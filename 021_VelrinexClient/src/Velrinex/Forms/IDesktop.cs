/*
 * Navigation and filtering contract for a desktop: six cursor moves, each of which can extend the
 * selection, plus an asynchronous filter that takes text and a cFilter.
 */
using Velrinex.Database;
using System.Threading.Tasks;

namespace Velrinex.Forms
{
    public interface IDesktop
    {
        void MoveDown(bool extendSelection);
        void MoveUp(bool extendSelection);
        void MovePageDown(bool extendSelection);
        void MovePageUp(bool extendSelection);
        void MoveLeft(bool extendSelection);
        void MoveRight(bool extendSelection);
        Task Filter(string filtertext, cFilter filter);
    }
}
