/*
 * Mutable name and data pair with no constructor arguments. Both properties are null until set,
 * and the setters store values without any checks.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public class ServerMethod
    {
        private string FMethodName;
        private string FData;

        public string Name
        {
            get
            {
                return FMethodName;
            }
            set
            {
                FMethodName = value;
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
