/*
 * Wraps the PasswordBox TextBoxText in a user control. It exposes the password as a string, as a
 * SecureString and as an untyped Value, adds a Header dependency property, and selects all text on
 * focus and on load.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client;
/// <summary>
/// A user control for a password textbox
/// </summary>
public partial class LoginPasswordBox : UserControl {
									   
	public string Password
	{
		get { return TextBoxText.Password; }
		set { TextBoxText.Password = value; }
	}

	public SecureString SecurePassword
	{
		get { return TextBoxText.SecurePassword; }
	}

	public object Value {
		get { return TextBoxText.Password; }
		// Null or non-string values clear the box to an empty string.
		set { var s = value as string;
		TextBoxText.Password =  s!=null? s:"";} 
	}

	public string Header
	{
		get { return (string)GetValue(HeaderProperty); } 
		set { SetValue(HeaderProperty, value); }
	}

	/// <summary>
	/// Defaults the header to an empty string.
	/// </summary>
	public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(LoginPasswordBox), new UIPropertyMetadata(string.Empty));

	public LoginPasswordBox() {
		InitializeComponent();

		GotFocus += delegate
		{
			TextBoxText.SelectAll();
		};

		Loaded += delegate
		{
			TextBoxText.SelectAll();
		};
	}

	/// <inheritdoc />
	public void Focus()
	{
		// Sends focus to the inner box, not the wrapper.
		TextBoxText.Focus();
	}

	public void SelectAll()
	{
		TextBoxText.SelectAll();
	}
}
