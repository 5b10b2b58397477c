/*
 * A login input control that wraps the inner TextBoxText with a bindable Header and passes text
 * access, focus, selection and change notifications through to that box. Whenever focus reaches
 * the control, all of its text is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client
{
	/// <summary>
	/// Interaction logic for LoginTextBox.xaml
	/// </summary>
	public partial class LoginTextBox : UserControl
	{
		/// <summary>
		/// A dependency property, so XAML can bind or style it. It defaults to an empty string.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register(nameof(Header), typeof(string), typeof(LoginTextBox), new UIPropertyMetadata(string.Empty));

		public object Value
		{
			get => this.TextBoxText.Text;
			set
			{
				// Non-string values, including null, clear the box instead of throwing. Setting 5,
				// for example, leaves the text as "".
				string? text = value as string;
				this.TextBoxText.Text = text ?? string.Empty;
			}
		}

		public string Header
		{
			get => (string)GetValue(HeaderProperty);
			set => SetValue(HeaderProperty, value);
		}

		public string Text
		{
			get => this.TextBoxText.Text;
			set => this.TextBoxText.Text = value;
		}

		public LoginTextBox()
		{
			InitializeComponent();
			// Both focus events select all the text, so tabbing in and clicking in each highlight
			// the existing entry.
			this.GotKeyboardFocus += this.LoginTextBox_GotKeyboardFocus;
			this.GotFocus += this.LoginTextBox_GotFocus;
			this.TextBoxText.TextChanged += this.TextBoxText_TextChanged;
		}

		public new event TextChangedEventHandler? TextChanged;

		private void TextBoxText_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Subscribers see this control as the sender, but the event args come from the inner
			// box.
			TextChangedEventHandler? textChanged = this.TextChanged;
			if (textChanged != null)
				textChanged(this, e);
		}

		private void LoginTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			this.TextBoxText.SelectAll();
		}

		private void LoginTextBox_GotKeyboardFocus(object sender, RoutedEventArgs e)
		{
			this.TextBoxText.SelectAll();
		}

		/// <summary>
		/// Because this is `new` rather than an override, the redirect to the inner box only
		/// applies when the call is made through a LoginTextBox reference.
		/// </summary>
		public new void Focus()
		{
			this.TextBoxText.Focus();
		}

		public new void SelectAll()
		{
			this.TextBoxText.SelectAll();
		}
	}
}
