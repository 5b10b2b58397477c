using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Basics;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaktionslogik f√ºr VelrinexButtonBar.xaml
	/// </summary>
	public partial class VelrinexButtonBar : UserControl
	{
		public delegate void DoMethodHandler(object sender, PopupMenuDoMethodEventArgs e);
		public delegate void StartAppHandler(object sender, StartAppEventArgs e);
		public event DoMethodHandler? DoMethod;
		public event StartAppHandler? StartApp;
		public UIElementCollection Items
		{
			get { return StackPanelApps.Children; }
		}

		public VelrinexButtonBar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Removes every child of the panel, including any element added through Items, not only
		/// the buttons created by Add.
		/// </summary>
		public void ClearApps()
		{
			StackPanelApps.Children.Clear();
		}

		public void Add(VelrinexApp app)
		{
			VelrinexCommand Command = new()
			{
				ToolTip = app.ToolTip,
				Header = app.Header,
				ImageSource = app.Icon,
				MethodName = app.Name,
				Margin = new Thickness(0, 0, LocalSettings.Instance.Settings.ItemSpace, 0)
			};
			Command.Click += VelrinexCommand_Click;

			StackPanelApps.Children.Add(Command);
		}

		private void VelrinexCommand_Click(object sender, RoutedEventArgs e)
		{
			// The handler is only attached to VelrinexCommand buttons; the type check guards
			// against any other sender.
			VelrinexCommand? buttonCmd = sender as VelrinexCommand;
			if (buttonCmd == null)
				return;
			if (StartApp == null)
				return;

			// Listeners receive the application name that Add stored on the button, not its title.
			StartApp(sender, new StartAppEventArgs(buttonCmd.MethodName));
		}

		/// <summary>
		/// Enables or disables every application button of the bar (the desktop turns them off while
		/// it runs work under its lock).
		/// </summary>
		public void SetAppsEnabled(bool enabled)
		{
			foreach (UIElement child in StackPanelApps.Children)
				child.IsEnabled = enabled;
		}
	}
}
