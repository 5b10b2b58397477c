// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a WPF window that
// shows its content above the buttons of the given set. A click closes it with the button's result
// and reports that result to OnButtonClick.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXDialog : Window
    {
        public DXDialog(string title, DialogButtons buttons)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            OkButton = CreateButton(MessageBoxResult.OK, true);
            CancelButton = CreateButton(MessageBoxResult.Cancel, false);
            YesButton = CreateButton(MessageBoxResult.Yes, true);
            NoButton = CreateButton(MessageBoxResult.No, false);

            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            if (buttons == DialogButtons.YesNo || buttons == DialogButtons.YesNoCancel)
            {
                panel.Children.Add(YesButton);
                panel.Children.Add(NoButton);
            }
            else if (buttons != DialogButtons.None)
            {
                panel.Children.Add(OkButton);
            }
            if (buttons == DialogButtons.OkCancel || buttons == DialogButtons.YesNoCancel)
                panel.Children.Add(CancelButton);

            var footer = new FrameworkElementFactory(typeof(ContentPresenter));
            footer.SetValue(ContentPresenter.ContentProperty, panel);
            footer.SetValue(DockPanel.DockProperty, Dock.Bottom);
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(footer);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            border.AppendChild(dock);
            Template = new ControlTemplate(typeof(Window)) { VisualTree = border };
        }

        public Button OkButton { get; }

        public Button CancelButton { get; }

        public Button YesButton { get; }

        public Button NoButton { get; }

        protected virtual void OnButtonClick(bool? result, MessageBoxResult messageBoxResult)
        {
            DialogResult = result;
        }

        Button CreateButton(MessageBoxResult messageBoxResult, bool? result)
        {
            var button = new Button { Content = messageBoxResult.ToString(), MinWidth = 75, Margin = new Thickness(4) };
            button.Click += (sender, args) => OnButtonClick(result, messageBoxResult);
            return button;
        }
    }
}
