using Velrinex.Client.Common.Util;
using System;

namespace Velrinex.Client.Common.Exceptions
{
    /// <summary>
    /// Wird eine Methode unerwartet aufgerufen, so kann diese Exception ausgelöst werde
    /// Beispiele:
    /// Methode für den Servercode, der clienttyp wird aber nicht abgefragt
    /// 
    /// Methode für nicht generierte Funktionen, wird aber aufgerufen
    /// FNC053 Berechnung von Schichtübergreifenden Fehlzeiten wird am client aufgerufen
    /// 
    /// Methode wurde am client falsch aufgerufen z.b. geht ein gesperrter Benutzername durch und der Login wird nicht eingeschlossen
    /// </summary>
    public class ShouldNotBeCalledException : BaseException
    {
    }
}
