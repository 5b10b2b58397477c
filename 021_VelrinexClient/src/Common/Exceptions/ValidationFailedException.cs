using Velrinex.Client.Common.Util;
using System;

namespace Velrinex.Client.Common.Exceptions
{
    /// <summary>
    /// Validierungsfehler
    /// Für Eingaben des Nutzer
    /// In dieses Exception sollten keine Übersetzungen für die UI erscheitnen mit dict (User interface text)
    /// sondern der "Originaltext" des Programmierer
    /// </summary>
    public class ValidationFailedException : BaseException
    {
        /// <summary>
        /// The message should be the programmer's own text, not a translated UI string; the
        /// caller's member name is filled in by the compiler.
        /// </summary>
        public ValidationFailedException(object instance, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
            : base(instance, msg, callerMemberName)
        {
        }

        /// <summary>
        /// Use from static validation code, passing the type in place of an instance.
        /// </summary>
        public ValidationFailedException(Type type, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(type, msg, callerMemberName)
        { }
        /// <summary>
        /// For callers that only have the class name as a string.
        /// </summary>
        public ValidationFailedException(string className, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(className, msg, callerMemberName)
        { }
    }
}
