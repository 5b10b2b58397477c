/*
 * A modal dialog that reads a password and accepts it only if it passes an optional check. OK
 * copies the password box text into InputText and runs ValidationCriteria when one is set. On
 * failure it calls ValidationFailed and leaves the dialog open; otherwise it sets DialogResult to
 * true. Both delegates have internal setters, so only code in this assembly can attach them, and
 * they must be set before OK is pressed.
 */
using System;
using System.Windows;
using Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public partial class WindowPasswordInput : Window
    {

        private string inputText;

        private Action? validationFailed;

        private Func<string, Boolean>? validationCriteria;

        public string InputText
        {
            get => inputText; 
            set => inputText = value; }

        public Action? ValidationFailed { get => validationFailed; internal set => validationFailed = value; }

        public Func<string, bool>? ValidationCriteria { get => validationCriteria; internal set => validationCriteria = value; }

        public WindowPasswordInput(string title, string inputText)
        {
            InitializeComponent();
            this.labelTitle.Content = title;
            this.labelCaption.Content = inputText;
            this.passwordBoxInput.Focus();

            DataContext = this;

            buttonOk.ButtonPathIconKey = ButtonPathIconKeys.CheckIconKey;
            buttonCancel.ButtonPathIconKey = ButtonPathIconKeys.CancelIconKey;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            this.InputText = this.passwordBoxInput.Password;
            var validation = this.ValidationCriteria;
            // A null ValidationCriteria accepts any input, including an empty password.
            bool isValid = validation == null || validation(this.InputText);
            if (!isValid)
            {
                var onInvalid = this.ValidationFailed;
                onInvalid?.Invoke();
                // Returning without setting DialogResult keeps the window open so the user can try
                // again.
                return;
            }

            DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
