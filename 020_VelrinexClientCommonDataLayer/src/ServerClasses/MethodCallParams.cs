/*
 * Holds a method name together with its data string as a mutable pair. Both values are stored as
 * given, with no check for null or empty text.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public class MethodCallParams
    {
        private string FName;
        private string FData;

        /// <summary>
        /// Konstruktor für die Methodenparameter
        /// </summary>
        /// <param name="name">Methodenname</param>
        /// <param name="data">Datenstring</param>
        public MethodCallParams(string name, string data)
        {
            // Assigns through the public setters, so construction and later writes share one path.
            Name = name;
            Data = data;
        }

        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                FName = value;
            }
        }

        public string Data
        {
            get
            {
                return FData;
            }
            set
            {
                FData = value;
            }
        }
    }
}
