/*
 * Holds the password being scored and derives an integer strength from it. It raises
 * PropertyChanged for Strength so that bound converters refresh their colours and text.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount.PasswordStrengthControl
{
    public class PasswordStrengthControlViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                // Setting Password is the only path that recomputes Strength, because the Strength
                // setter is private.
                Strength = GetStrengthOfPassword(_password);
            }
        }


        private int _strength;

        public int Strength
        {
            get
            {
                return _strength;
            }
            private set
            {
                _strength = value;
                // Only Strength raises a notification, so bindings watch Strength rather than
                // Password.
                OnPropertyChanged("Strength");
            }
        }


        public PasswordStrengthControlViewModel()
        {
        }

        /// <summary>
        /// Counts the separate runs of digits and adds one. "abc" gives 1, and "ab12cd3" has the
        /// runs "12" and "3" and gives 3. Adjacent digits form a single run, so "1234" scores only
        /// 2.
        /// </summary>
        private static int GetStrengthOfPassword(object password)
        {
            var containsNumeric = new Regex("[0-9]+");
            var containsNumericCount = containsNumeric.Matches((string)password);
            var strength = containsNumericCount.Count;
            return strength + 1;
        }
    }
}
