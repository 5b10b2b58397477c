using System.Windows;

namespace Velrinex.Client.Common.Lua.Common
{
    /// <summary>
    /// Succeed defaults to false, so a result counts as failed unless it is set explicitly.
    /// </summary>
    public class LuaTaskEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Stellt das Ergebnis des Skripts zur Verfügung
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// Obliegt hinschtlich einer Erfolge der Abarbeitung des Skripts
        /// </summary>
        public bool Succeed { get; set; }

        /// <summary>
        /// Fehlermeldung
        /// </summary>
        public string ExceptionMessage { get; set; }
    }
}
