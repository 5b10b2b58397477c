/*
 * A WPF user control that wraps an inner button (ButtonDummy) and exposes its look, content and
 * behaviour as dependency properties, which the markup reads because LayoutRoot's DataContext is
 * the control itself. ButtonClick runs on Enter through OnPreviewKeyDown. It checks the Active
 * flag, runs the bound RelayCommand and then raises the Click event. Mouse enter saves the current
 * brushes and swaps in the highlighted ones, and mouse leave puts the saved ones back. Inside a
 * VelrinexDetailViewEx, Tab and Shift+Tab are sent to that container's own focus order.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaction logic for VelrinexButton.xaml
	/// </summary>
	public partial class VelrinexButton : UserControl
	{

		/// <summary>
		/// Click uses this custom delegate as a plain CLR event, not a routed event, so it reaches
		/// only direct subscribers and does not bubble.
		/// </summary>
		public delegate void ClickHandler(object sender, RoutedEventArgs e);

		public event ClickHandler Click;


		#region dependency properties

		public DataTemplate ContentTemplate
		{
			get => (DataTemplate)GetValue(ContentTemplateProperty);
			set => SetValue(ContentTemplateProperty, value);
		}
	
		/// <summary>
		/// Typed as RelayCommand, not ICommand. ButtonClick calls CanExecute and Execute with a
		/// null parameter.
		/// </summary>
		public RelayCommand Command
		{
			get => (RelayCommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}
		
		public object Content
		{
			get => GetValue(ContentProperty);
			set => SetValue(ContentProperty, value);
		}

		public bool IsDefault
		{
			get => (bool)GetValue(IsDefaultProperty);
			set => SetValue(IsDefaultProperty, value);
		}
		
		public bool IsCancel
		{
			get => (bool)GetValue(IsCancelProperty);
			set => SetValue(IsCancelProperty, value);
		}
		
		public Brush BorderBrush
		{
			get => (Brush)GetValue(BorderBrushProperty);
			set => SetValue(BorderBrushProperty, value);
		}
		
		public Brush BorderBrushHighlighted
		{
			get => (Brush)GetValue(BorderBrushHighlightedProperty);
			set => SetValue(BorderBrushHighlightedProperty, value);
		}
		
		public Thickness BorderThickness
		{
			get => (Thickness)GetValue(BorderThicknessProperty);
			set => SetValue(BorderThicknessProperty, value);
		}

		/// <summary>
		/// A plain CLR wrapper that reads and writes ButtonDummy.Padding directly. It is not a
		/// dependency property, so it cannot be the target of a binding or a style setter.
		/// </summary>
		public Thickness ContentPadding
		{
			get => ButtonDummy.Padding;
			set => ButtonDummy.Padding = value;
		}
		
		public Brush Padding
		{
			get => (Brush)GetValue(PaddingProperty);
			set => SetValue(PaddingProperty, value);
		}

		public Brush Background
		{
			get => (Brush)GetValue(BackgroundProperty);
			set => SetValue(BackgroundProperty, value);
		}
		
		public Brush Foreground
		{
			get => (Brush)GetValue(ForegroundProperty);
			set => SetValue(ForegroundProperty, value);
		}
		
		public Brush ForegroundHighlighted
		{
			get => (Brush)GetValue(ForegroundHighlightedProperty);
			set => SetValue(ForegroundHighlightedProperty, value);
		}

		public bool HighlightBackgroundAutomatic
		{
			get => (bool)GetValue(HighlightBackgroundAutomaticProperty);
			set => SetValue(HighlightBackgroundAutomaticProperty, value);
		}

		public Visibility VisibilityMouseOver
		{
			get => (Visibility)GetValue(VisibilityMouseOverProperty);
			set => SetValue(VisibilityMouseOverProperty, value);
		}
		
		public Visibility FooText
		{
			get => Visibility.Collapsed;
			set => Visibility = value;
		}

		/// <summary>
		/// Content, IsDefault, IsCancel, Padding, Command and ContentTemplate are registered
		/// without metadata, so they start as null or false. The brushes start as Transparent or
		/// Black, and HighlightBackgroundAutomatic starts as true.
		/// </summary>
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(VelrinexButton));
		public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register("IsDefault", typeof(bool), typeof(VelrinexButton));
		public static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register("IsCancel", typeof(bool), typeof(VelrinexButton));
		public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(VelrinexButton), new PropertyMetadata(Brushes.Transparent));
		public static readonly DependencyProperty BorderBrushHighlightedProperty = DependencyProperty.Register("BorderBrushHighlighted", typeof(Brush), typeof(VelrinexButton), new PropertyMetadata(Brushes.Transparent));
		public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(VelrinexButton), new PropertyMetadata(new Thickness(0)));
		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(Brush), typeof(VelrinexButton));
		public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(VelrinexButton), new PropertyMetadata(Brushes.Transparent));
		public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(VelrinexButton), new PropertyMetadata(Brushes.Black));
		public static readonly DependencyProperty ForegroundHighlightedProperty = DependencyProperty.Register("ForegroundHighlighted", typeof(Brush), typeof(VelrinexButton), new PropertyMetadata(Brushes.Black));
		public static readonly DependencyProperty HighlightBackgroundAutomaticProperty = DependencyProperty.Register("HighlightBackgroundAutomatic", typeof(bool), typeof(VelrinexButton), new PropertyMetadata(true));
		public static readonly DependencyProperty VisibilityMouseOverProperty = DependencyProperty.Register("VisibilityMouseOver", typeof(Visibility), typeof(VelrinexButton), new PropertyMetadata(Visibility.Collapsed));
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(RelayCommand), typeof(VelrinexButton));
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(VelrinexButton));
		#endregion

		/// <summary>
		/// These hold the brushes from the last mouse enter so that mouse leave can restore them.
		/// For example, a Transparent background with a Black foreground is saved, then the
		/// highlighted brushes are shown, then the saved pair comes back.
		/// </summary>
		private Brush OriginalBackground;
		private Brush OriginalForeground;
		private Brush OriginalBorderBrush;

		/// <summary>
		/// Gates ButtonClick only. Visuals, hover effects and key handling stay the same while it
		/// is false.
		/// </summary>
		private bool Active;


		public VelrinexButton()
		{
			InitializeComponent();
			Active = true;
			// Binding the markup root to the control lets the markup bind straight to properties
			// such as Background and Content.
			LayoutRoot.DataContext = this;
			// The inner button is marked default no matter what this control's IsDefault property
			// holds.
			ButtonDummy.IsDefault = true;
			PreviewKeyDown += OnPreviewKeyDown;
			MouseEnter += MyBtnOnMouseEnter;
			MouseLeave += MyBtnOnMouseLeave;
		}





		/// <summary>
		/// Enable and Disable only flip Active. They do not change IsEnabled, so a disabled button
		/// still looks and hovers as normal.
		/// </summary>
		public void Enable()
		{
			Active = true;
		}

		public void Disable()
		{
			Active = false;
		}

		/// <summary>
		/// Enter is handled before the parent check, so it clicks the button in any container, and
		/// it marks the event handled.
		/// </summary>
		private void OnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			// Enter is marked handled even while Active is false, so the key is consumed without a
			// click.
			if (keyEventArgs.Key == Key.Enter)
			{
				ButtonClick(sender, keyEventArgs);
				keyEventArgs.Handled = true;
			}

			// Tab handling only applies when the direct logical parent is a VelrinexDetailViewEx;
			// inside any other container Tab falls through to normal WPF focus movement.
			var control = Parent as VelrinexDetailViewEx;
			if (control == null) return;

			if (keyEventArgs.Key != Key.Tab) return;

			// Modifiers must match exactly, so Ctrl+Tab or Ctrl+Shift+Tab is left unhandled and
			// WPF moves focus as usual.
			if (Keyboard.Modifiers == ModifierKeys.None)
			{
				control.FocusNextControl();
				keyEventArgs.Handled = true;
				return;
			}

			if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				control.FocusPreviousControl();
				keyEventArgs.Handled = true;
			}
		}

		/// <summary>
		/// The snapshot must come before the overwrites below, or mouse leave would restore the
		/// highlighted brushes. If a Background value is set while the mouse is over the button,
		/// mouse leave replaces it with the saved one.
		/// </summary>
		private void MyBtnOnMouseEnter(object sender, MouseEventArgs e)
		{
			OriginalBackground = Background;
			OriginalForeground = Foreground;
			OriginalBorderBrush = BorderBrush;
			if (HighlightBackgroundAutomatic)
				Background = Background.Lighten(0.3f);
			Foreground = ForegroundHighlighted;
			BorderBrush = BorderBrushHighlighted;
			// When the control's own Cursor is Wait, the global override is left alone so the busy
			// cursor is not replaced by the hand.
			if (Cursor == Cursors.Wait) return;
			Mouse.OverrideCursor = Cursors.Hand;
		}

		private void MyBtnOnMouseLeave(object sender, MouseEventArgs e)
		{
			Background = OriginalBackground;
			Foreground = OriginalForeground;
			BorderBrush = OriginalBorderBrush;
			if (Cursor == Cursors.Wait) return;
			// Clearing the override gives the cursor back to normal hit-testing. It is skipped
			// under Wait, matching the skip on enter.
			Mouse.OverrideCursor = null;
		}




		
		/// <summary>
		/// The command runs before the Click subscribers, and neither runs when Active is false.
		/// The log line is written on every call, including inactive ones.
		/// </summary>
		private void ButtonClick(object sender, RoutedEventArgs e)
		{
			this.LogDebug($"Button clicked, active: {Active}");
			if (Active == false) return;

			if (Command != null && Command.CanExecute(null))
				Command.Execute(null);

			var sw = new Stopwatch();
			sw.Start();
			
			// The local copy keeps the null check and the call on the same delegate, even if a
			// subscriber is removed in between.
			var handler = Click; // copy reference
			if (handler != null)
				handler(this, e);
			
			
			sw.Stop();
		}




	}
}
