using Velrinex.Client.Common.Util;
using System;

namespace Velrinex.Client.Common.Exceptions
{
    /// <summary>
    /// Die Inhalte enthalten  Fehlinformationen, z.B. können Wrongparameters ersetzt werden.
    /// Beispiele:
    /// 
    /// geht ein gesperrter Benutzername durch und der Login wird nicht eingeschlossen
    /// Zustände im Programmablauf sind nicht korrekt
    /// </summary>
    public class InvalidDataException : BaseException
    {
        /// <summary>
        /// Called with the object that found the bad data; the base class receives it together with
        /// the message and the calling member's name, which the compiler fills in.
        /// </summary>
        public InvalidDataException(object instance, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(instance, msg, callerMemberName)
        {
        }

        /// <summary>
        /// For static code without an instance, the type stands in for the reporting object.
        /// </summary>
        public InvalidDataException(Type type, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(type, msg, callerMemberName)
        { }
        /// <summary>
        /// Takes the class name as plain text, for places where neither an instance nor a Type is
        /// at hand.
        /// </summary>
        public InvalidDataException(string className, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(className, msg, callerMemberName)
        { }
    }
}
