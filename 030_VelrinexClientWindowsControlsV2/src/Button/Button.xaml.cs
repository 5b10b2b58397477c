/*
 * A hover-aware button built on UserControl. It exposes its own dependency properties for content,
 * brushes, border, padding, font and a command, and on mouse down it runs the command and then
 * raises Click. When the pointer enters, the current background, foreground and border brushes are
 * saved and replaced with highlight values chosen by the enable flags. When the pointer leaves,
 * the saved brushes are put back. The isMouseEntered flag links the Background and Foreground
 * setters to that saved state, so a value set while hovered is the one restored on leave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.ControlsV2.Button
{
    /// <summary>
    /// Логика взаимодействия для Button.xaml
    /// </summary>
    public partial class Button : UserControl, Highlighting.IHighlightStyle
    {
        /// <summary>
        /// No default is registered, so if this is left unset, MouseEnter sets the border brush to
        /// null for the duration of the hover.
        /// </summary>
        public static readonly DependencyProperty BorderBrushHighlightedProperty = DependencyProperty.Register("BorderBrushHighlighted", typeof(System.Windows.Media.Brush), typeof(Button),
            new PropertyMetadata(default(System.Windows.Media.Brush)));

        public static readonly DependencyProperty ForegroundHighlightBrushProperty = DependencyProperty.Register("ForegroundHighlightBrush", typeof(System.Windows.Media.Brush), typeof(Button),
            new PropertyMetadata(default(System.Windows.Media.Brush)));

        /// <summary>
        /// Both enable flags default to false, so hovering changes neither background nor
        /// foreground until they are set; the border swap has no flag.
        /// </summary>
        public static readonly DependencyProperty BackgroundHighlightEnabledProperty = DependencyProperty.Register("BackgroundHighlightEnabled", typeof(System.Boolean), typeof(Button),
            new PropertyMetadata(default(System.Boolean)));

        public static readonly DependencyProperty ForegroundHighlightEnabledProperty = DependencyProperty.Register("ForegroundHighlightEnabled", typeof(System.Boolean), typeof(Button),
            new PropertyMetadata(default(System.Boolean)));

        public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register("IsDefault", typeof(System.Boolean), typeof(Button),
            new PropertyMetadata(default(System.Boolean)));
        public static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register("IsCancel", typeof(bool), typeof(Button), new PropertyMetadata(default(System.Boolean)));
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(System.Object), typeof(Button), new PropertyMetadata(default(System.Object)));
        /// <summary>
        /// Foreground, BorderBrush, BorderThickness, Padding and FontFamily are registered on this
        /// type and read through these fields, whereas Background below uses the inherited
        /// BackgroundProperty.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(System.Windows.Media.Brush), typeof(Button), new PropertyMetadata(default(System.Windows.Media.Brush)));

        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(System.Windows.Media.Brush), typeof(Button),
            new PropertyMetadata(default(System.Windows.Media.Brush)));

        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(System.Windows.Thickness), typeof(Button),
            new PropertyMetadata(default(System.Windows.Thickness)));

        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(System.Windows.Thickness), typeof(Button),
            new PropertyMetadata(default(System.Windows.Thickness)));

        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(System.Windows.Media.FontFamily), typeof(Button),
            new PropertyMetadata(default(System.Windows.Media.FontFamily)));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(Button),
            new PropertyMetadata(default(System.Windows.Input.ICommand)));

        public event RoutedEventHandler Click;

        /// <summary>
        /// These hold the brushes captured on MouseEnter and written back on MouseLeave. They stay
        /// null until the first MouseEnter.
        /// </summary>
        private Brush backgroundBrush;
        private Brush foregroundBrush;
        private Brush borderBrush;
        /// <summary>
        /// True from the end of MouseEnter until the start of MouseLeave; the Background and
        /// Foreground setters check it to decide whether to update the saved brushes.
        /// </summary>
        private bool isMouseEntered = false;
        /// <summary>
        /// Static, so one lock object is shared by every Button instance and their enter/leave
        /// bodies exclude each other.
        /// </summary>
        private static readonly object FramesLock = new object();

        public Button()
        {
            InitializeComponent();
        }

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool IsCancel
        {
            get { return (bool)GetValue(IsCancelProperty); }
            set { SetValue(IsCancelProperty, value); }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get { return (System.Windows.Media.FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Uses the inherited BackgroundProperty; only the setter adds behaviour.
        /// </summary>
        public new System.Windows.Media.Brush Background
        {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundProperty); }
            set
            {
                SetValue(BackgroundProperty, value); 
                // While hovered, the new value also becomes the brush to restore, so an outside
                // change during hover survives MouseLeave. MouseEnter assigns the faded brush
                // before the flag is set, so that brush is never saved here.
                if (isMouseEntered)
                {
                    backgroundBrush = value;
                }
            }
        }

        public bool BackgroundHighlightEnabled
        {
            get { return (bool)GetValue(BackgroundHighlightEnabledProperty); }
            set { SetValue(BackgroundHighlightEnabledProperty, value); }
        }

        /// <summary>
        /// Unlike Background and Foreground, this setter leaves the saved copy alone, so a value
        /// set during hover is replaced by the brush captured at MouseEnter once the pointer
        /// leaves.
        /// </summary>
        public new System.Windows.Media.Brush BorderBrush
        {
            get { return (System.Windows.Media.Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public System.Windows.Media.Brush BorderBrushHighlighted
        {
            get { return (System.Windows.Media.Brush)GetValue(BorderBrushHighlightedProperty); }
            set { SetValue(BorderBrushHighlightedProperty, value); }
        }

        public new System.Windows.Thickness BorderThickness
        {
            get { return (System.Windows.Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public new System.Windows.Media.Brush Foreground
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundProperty); }
            set
            {
                SetValue(ForegroundProperty, value);
                // Same rule as Background: a value set while hovered replaces the saved foreground
                // that MouseLeave restores.
                if (isMouseEntered)
                {
                    foregroundBrush = value;
                }
            }
        }

        public System.Windows.Media.Brush ForegroundHighlightBrush
        {
            get
            {
                // When the flag is off, the getter returns the current Foreground instead of the
                // stored highlight brush; MouseEnter reads it only when the flag is on.
                if (ForegroundHighlightEnabled)
                    return (System.Windows.Media.Brush)GetValue(ForegroundHighlightBrushProperty);
                else
                    return Foreground;
            }
            set { SetValue(ForegroundHighlightBrushProperty, value); }
        }

        public bool ForegroundHighlightEnabled
        {
            get { return (bool)GetValue(ForegroundHighlightEnabledProperty); }
            set { SetValue(ForegroundHighlightEnabledProperty, value); }
        }

        public bool IsDefault
        {
            get { return (bool)GetValue(IsDefaultProperty); }
            set { SetValue(IsDefaultProperty, value); }
        }

        public System.Windows.Thickness Padding
        {
            get { return (System.Windows.Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Raises Click with this control as sender and passes the incoming args on unchanged; a
        /// subclass can override this to act before or instead of the event.
        /// </summary>
        protected virtual void OnClick(RoutedEventArgs e)
        {
            if (null != Click)
            {
                Click(this, e);
            }
        }

        private void ButtonControl_MouseDown(object sender, RoutedEventArgs e)
        {
            // The command gets a null parameter and runs only if CanExecute(null) is true. Click
            // is raised afterwards in every case, with or without a command and whether or not it
            // ran.
            if (this.Command != null)
            {
                if (this.Command.CanExecute(null))
                {
                    this.Command.Execute(null);
                }
            }
            OnClick(e);
        }

        private void ButtonControl_MouseEnter(object sender, MouseEventArgs e)
        {
            lock (FramesLock)
            {
                // The originals are captured before any highlight is applied, which is what
                // MouseLeave relies on to undo the hover.
                backgroundBrush = this.Background;
                foregroundBrush = this.Foreground;
                borderBrush = this.BorderBrush;

                // The faded brush is computed from the current Background with a factor of 0.3.
                if (this.BackgroundHighlightEnabled)
                    this.Background = ColorFader.Fade(this.Background, 0.3f);

                if (this.ForegroundHighlightEnabled)
                    this.Foreground = this.ForegroundHighlightBrush;

                // This swap happens on every enter, regardless of the enable flags.
                this.BorderBrush = this.BorderBrushHighlighted;

                // Mouse.OverrideCursor applies to the whole application. It is skipped when this
                // control's Cursor is Cursors.None.
                if (this.Cursor != Cursors.None)
                    Mouse.OverrideCursor = Cursors.Hand;

                // Set last, so the highlight assignments above do not overwrite the saved
                // originals through the setters.
                isMouseEntered = true;
            }
        }

        private void ButtonControl_MouseLeave(object sender, MouseEventArgs e)
        {
            lock (FramesLock)
            {
                // Cleared before the brushes are restored, so the Background and Foreground
                // setters treat these as plain assignments and not as hover-time updates.
                isMouseEntered = false;
                this.Background = backgroundBrush;
                this.Foreground = foregroundBrush;
                this.BorderBrush = borderBrush;

                // Setting the override to null removes any application-wide override, including
                // one set by other code while the pointer was over this control.
                if (this.Cursor != Cursors.None)
                    Mouse.OverrideCursor = null;
            }
        }
    }
}
