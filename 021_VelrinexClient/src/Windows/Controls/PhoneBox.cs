/*
 * A WPF user control that pairs a text box with phone and Skype buttons and presents them to
 * callers as one field. Its properties read and write straight through to the inner text box, grid
 * or button images, so the control keeps almost no values of its own. The private handlers pass
 * events from the inner controls on to the control's own events. The text-changed handler also
 * shows the new-phone button only while the text is blank.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Windows.Basics;
using Velrinex.Types;
using Velrinex.Types.Statics.Helpers.Extenders;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	///     Interaktionslogik für PhoneBox.xaml
	/// </summary>
	public partial class PhoneBox : UserControl
	{
		public event TextChangedEventHandler? TextChanged;
		public event RoutedEventHandler? ButtonPhoneClick;
		public event RoutedEventHandler? ButtonSkypeClick;
		/// <summary>
		/// These `new` events hide the inherited ones, so only subscribers holding a PhoneBox
		/// reference receive the forwarded inner events.
		/// </summary>
		public new event RoutedEventHandler? MouseDoubleClick;
		public new event RoutedEventHandler? GotKeyboardFocus;
		public new event RoutedEventHandler? PreviewMouseLeftButtonDown;

		/// <summary>
		/// The setter copies the brush to the grid and the text box so all three match. The getter
		/// reads only the control's own value.
		/// </summary>
		public new Brush Background
		{
			get
			{
				return GetValue(BackgroundProperty).As<Brush>();
			}
			set
			{
				SetValue(BackgroundProperty, value);

				MainGrid.SetValue(BackgroundProperty, value);
				TextBoxInput.SetValue(BackgroundProperty, value);
			}
		}

		public ImageSource ButtonSkypeImage
		{
			get
			{
				return this.ImageSourceSkype.GetValue(Image.SourceProperty).As<ImageSource>();
			}
			set
			{
				this.ImageSourceSkype.SetValue(Image.SourceProperty, value);
			}
		}

		public ImageSource ButtonPhoneImage
		{
			get
			{
				return this.ImageSourcePhone.GetValue(Image.SourceProperty).As<ImageSource>();
			}
			set
			{
				this.ImageSourcePhone.SetValue(Image.SourceProperty, value);
			}
		}

		public string Text
		{
			get
			{
				return TextBoxInput.GetValue(TextBox.TextProperty).As<string>();
			}
			set
			{
				TextBoxInput.SetValue(TextBox.TextProperty, value);
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return TextBoxInput.GetValue(TextBox.IsReadOnlyProperty).As<bool>();
			}
			set
			{
				TextBoxInput.SetValue(TextBox.IsReadOnlyProperty, value);
			}
		}

		public int MaxLength
		{
			get
			{
				return TextBoxInput.GetValue(TextBox.MaxLengthProperty).As<int>();
			}
			set
			{
				TextBoxInput.SetValue(TextBox.MaxLengthProperty, value);
			}
		}

		/// <summary>
		/// The style is applied to the inner text box rather than to this control, which keeps its
		/// own style unchanged.
		/// </summary>
		public new Style Style
		{
			get
			{
				return TextBoxInput.GetValue(TextBox.StyleProperty).As<Style>();
			}
			set
			{
				TextBoxInput.SetValue(TextBox.StyleProperty, value);
			}
		}

		public PhoneBox()
		{
			InitializeComponent();
		}

		private void ButtonDevPhone_Click(object sender, RoutedEventArgs e)
		{
			if (this.ButtonPhoneClick != null)
			{
				this.ButtonPhoneClick(sender, e);
			}
		}

		private void ButtonDevSkype_Click(object sender, RoutedEventArgs e)
		{
			if (this.ButtonSkypeClick != null)
			{
				this.ButtonSkypeClick(sender, e);
			}
		}

		/// <summary>
		/// This raises the same event as the device phone button, so subscribers can tell the two
		/// apart only by sender.
		/// </summary>
		private void ButtonPhoneNew_Click(object sender, RoutedEventArgs e)
		{
			if (this.ButtonPhoneClick != null)
			{
				this.ButtonPhoneClick(sender, e);
			}
		}

		private void TextBox_SelectionChanged(object sender, TextChangedEventArgs e)
		{
			if (this.TextChanged != null)
			{
				this.TextChanged(sender, e);
			}

			// Trimming first means text that is only spaces, such as "  ", still counts as blank
			// and keeps the button visible.
			if (string.IsNullOrEmpty(this.TextBoxInput.Text.Trim()))
			{
				this.ButtonPhoneNew.Visibility = Visibility.Visible;
			}
			else
			{
				this.ButtonPhoneNew.Visibility = Visibility.Collapsed;
			}
		}

		public void SelectAll()
		{
			this.TextBoxInput.SelectAll();
		}

		private void TextBoxInput_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (this.MouseDoubleClick != null)
			{
				this.MouseDoubleClick(sender, e);
			}
		}

		private void TextBoxInput_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.PreviewMouseLeftButtonDown != null)
			{
				this.PreviewMouseLeftButtonDown(sender, e);
			}
		}

		/// <summary>
		/// The focus arguments are passed on unchanged, so subscribers can cast them back to
		/// KeyboardFocusChangedEventArgs.
		/// </summary>
		private void TextBoxInput_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (this.GotKeyboardFocus != null)
			{
				this.GotKeyboardFocus(sender, e);
			}
		}
	}
}
