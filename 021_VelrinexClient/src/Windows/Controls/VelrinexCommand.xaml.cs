using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexCommand.xaml
    /// </summary>
    public partial class VelrinexCommand : UserControl
    {
        /// <summary>
        /// With empty metadata each property starts at its type default. Brushes and Path are null,
        /// ScaleX and ScaleY are 0.0, HighlightBackgroundAutomatic is false, BorderThickness is
        /// zero and VisibilityMouseOver is Visible.
        /// </summary>
        public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty BorderBrushHighlightedProperty = DependencyProperty.Register("BorderBrushHighlighted", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register("ScaleX", typeof(Double), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register("ScaleY", typeof(Double), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());        
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty ForegroundHighlightedProperty = DependencyProperty.Register("ForegroundHighlighted", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty HighlightBackgroundAutomaticProperty = DependencyProperty.Register("HighlightBackgroundAutomatic", typeof(bool), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty VisibilityMouseOverProperty = DependencyProperty.Register("VisibilityMouseOver", typeof(Visibility), typeof(VelrinexCommand), new PropertyMetadata());
        /// <summary>
        /// Set by the desktop's back button (VelrinexDesktop.xaml); the command draws no ripple.
        /// </summary>
        public bool RippleAcceptsAlways { get; set; }
        public String Path
        {
            get { return (String)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public Brush BorderBrushHighlighted
        {
            get { return (Brush)GetValue(BorderBrushHighlightedProperty); }
            set { SetValue(BorderBrushHighlightedProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Double ScaleX
        {
            get { return (Double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        public Double ScaleY
        {
            get { return (Double)GetValue(ScaleYProperty); }
            set { SetValue(ScaleYProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public Brush ForegroundHighlighted
        {
            get { return (Brush)GetValue(ForegroundHighlightedProperty); }
            set { SetValue(ForegroundHighlightedProperty, value); }
        }

        public Boolean HighlightBackgroundAutomatic
        {
            get { return (bool)GetValue(HighlightBackgroundAutomaticProperty); }
            set { SetValue(HighlightBackgroundAutomaticProperty, value); }
        }

        public Visibility VisibilityMouseOver
        {
            get { return (Visibility)GetValue(VisibilityMouseOverProperty); }
            set { SetValue(VisibilityMouseOverProperty, value); }
        }

        public Visibility FooText
        {
            get { return Visibility.Hidden; }
            set { this.Visibility = value; }
        }

        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        public event ClickHandler Click;

        /// <summary>
        /// Guid and Type are plain fields, not dependency properties, so they cannot be bound or
        /// styled and raise no change notification.
        /// </summary>
        private String _guid = null;
        private CommandType _type;
        
        public String Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        public CommandType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        private Brush tempForeGround;
        private Brush tempBackground;
        private Brush tempBorderBrush;

        // Constructor
        public VelrinexCommand()
        {
            // Style lookup is keyed on this type, so a theme style written for VelrinexCommand is
            // picked up.
            DefaultStyleKey = typeof(VelrinexCommand);
            InitializeComponent();
        }

        /// <summary>
        /// Saves the current brushes before swapping in the highlight ones, so Handle_HoverOut can
        /// put them back. This relies on enter and leave arriving in pairs. A second enter without
        /// a leave would save the highlight brushes as the originals. If a highlighted brush is
        /// unset, the matching property is null while the pointer is over the control.
        /// </summary>
        private void Handle_HoverIn(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Foreground is read through the dependency property, so a bound or styled value is
            // captured as it stands now.
            tempForeGround = this.Foreground;
            this.Foreground = this.ForegroundHighlighted;
            tempBackground = this.Background;

            // The null-conditional keeps a null Background null instead of calling
            // Lighten on it. Background is saved in tempBackground whether or not this
            // branch runs, so the restore on leave is always correct.
            if (this.MouseOverBackground != null)
                this.Background = this.MouseOverBackground;
            else if (this.HighlightBackgroundAutomatic)
                this.Background = this.Background?.Lighten(0.3f);

            tempBorderBrush = this.BorderBrush;
            this.BorderBrush = this.BorderBrushHighlighted;

            StartMouseEnterAnimation(this);

            // A Wait cursor on the control is left in place so the hand cursor does not hide a
            // busy state.
            if (this.Cursor == Cursors.Wait)
                return;
            Mouse.SetCursor(Cursors.Hand);
        }

        private void Handle_HoverOut(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the brushes saved on enter. Any value set on these properties while the
            // pointer was over the control is overwritten here.
            this.Foreground = tempForeGround;
            this.Background = tempBackground;
            this.BorderBrush = tempBorderBrush;

            StartMouseExitAnimation(this);

            // Same rule as on enter: the arrow is not forced over a Wait cursor.
            if (this.Cursor == Cursors.Wait)
                return;
            Mouse.SetCursor(Cursors.Arrow);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with this control as sender, not the inner element that was
            // clicked. With no subscribers the click is ignored.
            if (Click != null)
                Click(this, e);
        }

        /// <summary>
        /// Each call puts a fresh ScaleTransform on the element, replacing the one before. The grow
        /// therefore always starts from 1.0, even when an exit animation is still running. It
        /// reaches 1.4 (40% larger) in 100 ms.
        /// </summary>
        public static void StartMouseEnterAnimation(UIElement element) {
            // Create a storyboard to contain the animations.
            Storyboard storyboard = new Storyboard();

            // Initialize a ScaleTransform and apply it to the UIElement.
            ScaleTransform transform = new ScaleTransform(1, 1);
            // Centring the origin makes the control grow evenly around its middle rather than from
            // the top-left corner.
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = transform;

            // Create a DoubleAnimation for the ScaleX property of the ScaleTransform.
            DoubleAnimation growAnimation = new DoubleAnimation();
            growAnimation.Duration = TimeSpan.FromMilliseconds(100.0);

            // Set the From and To properties of the animation.
            growAnimation.From = 1.0;
            growAnimation.To = 1.4;

            // Add the animation to the storyboard and target it at the element.
            storyboard.Children.Add(growAnimation);
            // The path runs through RenderTransform, so it only resolves while RenderTransform is
            // a ScaleTransform. That is why the transform is assigned before the storyboard
            // begins.
            Storyboard.SetTargetProperty(growAnimation, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(growAnimation, element);

            // Create a DoubleAnimation for the ScaleY property of the ScaleTransform.
            DoubleAnimation growAnimationY = new DoubleAnimation();
            growAnimationY.Duration = TimeSpan.FromMilliseconds(100.0);

            // Set the From and To properties of the animation.
            growAnimationY.From = 1.0;
            growAnimationY.To = 1.4;

            // Add the animation to the storyboard and target it at the element.
            storyboard.Children.Add(growAnimationY);
            Storyboard.SetTargetProperty(growAnimationY, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(growAnimationY, element);

            // Begin the animation.
            storyboard.Begin();
        }

        /// <summary>
        /// This mirrors the enter animation, from 1.4 back to 1.0 over 100 ms. The new transform
        /// makes the control jump to 1.4 first, even if the grow had not finished. The storyboard
        /// holds the final value of 1.0 once it completes.
        /// </summary>
        public static void StartMouseExitAnimation(UIElement element) {
            // Create a storyboard to contain the animations.
            Storyboard storyboard = new Storyboard();

            // Initialize a ScaleTransform and apply it to the UIElement.
            ScaleTransform transform = new ScaleTransform(1, 1);
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = transform;

            // Create a DoubleAnimation for the ScaleX property of the ScaleTransform.
            DoubleAnimation growAnimation = new DoubleAnimation();
            growAnimation.Duration = TimeSpan.FromMilliseconds(100.0);

            // Set the From and To properties of the animation.
            growAnimation.From = 1.4;
            growAnimation.To = 1.0;

            // Add the animation to the storyboard and target it at the element.
            storyboard.Children.Add(growAnimation);
            Storyboard.SetTargetProperty(growAnimation, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(growAnimation, element);

            // Create a DoubleAnimation for the ScaleY property of the ScaleTransform.
            DoubleAnimation growAnimationY = new DoubleAnimation();
            growAnimationY.Duration = TimeSpan.FromMilliseconds(100.0);

            // Set the From and To properties of the animation.
            growAnimationY.From = 1.4;
            growAnimationY.To = 1.0;

            // Add the animation to the storyboard and target it at the element.
            storyboard.Children.Add(growAnimationY);
            Storyboard.SetTargetProperty(growAnimationY, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(growAnimationY, element);

            // Begin the animation.
            storyboard.Begin();
        }

        /// <summary>
        /// This drops every subscriber at once, not just one handler.
        /// </summary>
        public void ClearClickEvent()
        {
            Click = null;
        }

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(VelrinexCommand), new PropertyMetadata());
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(VelrinexCommand), new PropertyMetadata());

        /// <summary>
        /// The picture the command shows (the desktop's header buttons set their overlay images).
        /// </summary>
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Background while the pointer is over the command; when unset, HighlightBackgroundAutomatic
        /// decides whether the background is brightened instead.
        /// </summary>
        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// The name of the method the command runs; the desktop's extension buttons hold the
        /// extension's name here and are found again by it.
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// The caption of the command (an app's header on the button bar); the page shows the icon
        /// only, the caption is kept with the command.
        /// </summary>
        public string Header { get; set; }
    }
}
