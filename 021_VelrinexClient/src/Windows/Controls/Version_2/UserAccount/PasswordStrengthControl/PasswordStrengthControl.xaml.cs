/*
 * Exposes a bindable Password dependency property. Its change callback pushes each new value into
 * the control's view model, which recomputes the strength that the converters display.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount.PasswordStrengthControl
{
    public partial class PasswordStrengthControl : UserControl
    {
        public string Password { get { return (string)GetValue(PasswordProperty); } set { SetValue(PasswordProperty, value); } }

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(PasswordStrengthControl), new PropertyMetadata(string.Empty, PasswordPropertyChangedCallback));

        /// <summary>
        /// Runs whenever the bound Password differs from its previous value, so the view model sees
        /// every edit.
        /// </summary>
        private static void PasswordPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as PasswordStrengthControl).ViewModel.Password = (string)e.NewValue; }

        public PasswordStrengthControlViewModel ViewModel { get; private set; }
    }
}
