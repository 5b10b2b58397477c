/*
 * Declares an exception type that adds nothing to BaseException.
 */
using Velrinex.Client.Common.Util;

namespace Velrinex.Client.Common.Utils.Exceptions
{
    public class PseudoNonAbstractException : BaseException
    {
    }
}
