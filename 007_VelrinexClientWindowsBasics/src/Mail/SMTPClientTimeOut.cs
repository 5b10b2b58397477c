/*
 * Holds one process-wide timeout value, 100000 by default, that any caller can read or change.
 */
namespace Velrinex.Client.Windows.Basics.Mail
{
    public abstract class SMTPClientTimeOut
    {
        private static int _TimeOut = 100000;

        public static int TimeOut
        {
            get { return _TimeOut; }
            set { _TimeOut = value; }
        }
    }
}
