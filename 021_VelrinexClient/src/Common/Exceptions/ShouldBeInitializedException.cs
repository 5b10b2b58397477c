using Velrinex.Client.Common.Util;
using System;

namespace Velrinex.Client.Common.Exceptions
{
    /// <summary>
    /// Um etwas in einem Objekt mit etwas zu versehen bzw. einzustellen,
    ///  muss ein Objekt vollständig mit Daten bzw. Objekten
    ///  initialisert sein, dies ist bei manchen Objekten in diesem
    ///  System nicht der Fall. Die Exception kann sein, da diese Objekte
    ///  z.b. noch nicht komplett geladen wurden.
    ///
    /// Beispiele:
    /// 
    /// Wenn ich z.b. im VelrinexHcpAgent eine Gruppe und einen Agent auf einem Server stelle,
    /// so MUSS die Gruppe vorher geladen sein sonst kann ich nicht
    /// anlegen welche Gruppe es haben soll
    /// </summary>
    public class ShouldBeInitializedException : BaseException
    {
        /// <summary>
        /// The object that is not yet fully loaded is passed on, so the base class can name where
        /// setup was missing; the caller's member name is added by the compiler.
        /// </summary>
        public ShouldBeInitializedException(object instance, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
            : base(instance, msg, callerMemberName)
        {
        }

        /// <summary>
        /// For static members, where only the type of the object that needs setup is known.
        /// </summary>
        public ShouldBeInitializedException(Type type, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(type, msg, callerMemberName)
        { }
        /// <summary>
        /// Accepts the class name as text when no instance or Type is available; message and caller
        /// name behave as in the other constructors.
        /// </summary>
        public ShouldBeInitializedException(string className, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
             : base(className, msg, callerMemberName)
        { }
    }
}
