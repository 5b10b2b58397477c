// Stand-in for the WPF control suite's date editor calendar (see DevExpress.Xpf.Core.v21.2.csproj):
// the framework's Calendar above a clear button. DateTime follows the selected day;
// OnDateTimeChanged runs after each change and OnClearButtonClick when the clear button is clicked.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors.Popups.Calendar
{
    public class DateEditCalendar : ContentControl
    {
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register(
            "DateTime", typeof(DateTime), typeof(DateEditCalendar),
            new FrameworkPropertyMetadata(DateTime.Today, (d, e) => ((DateEditCalendar)d).DateTimeChanged()));

        private readonly System.Windows.Controls.Calendar calendar;

        public DateEditCalendar()
        {
            calendar = new System.Windows.Controls.Calendar { SelectedDate = DateTime, DisplayDate = DateTime };
            calendar.SelectedDatesChanged += (s, e) =>
            {
                if (calendar.SelectedDate.HasValue && calendar.SelectedDate.Value != DateTime.Date)
                    DateTime = calendar.SelectedDate.Value;
            };
            var clearButton = new Button { Content = "X", HorizontalAlignment = HorizontalAlignment.Right };
            clearButton.Click += (s, e) => OnClearButtonClick(s, e);
            var panel = new StackPanel();
            panel.Children.Add(calendar);
            panel.Children.Add(clearButton);
            Content = panel;
        }

        public DateTime DateTime
        {
            get => (DateTime)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        private void DateTimeChanged()
        {
            if (DateTime != DateTime.MinValue)
            {
                calendar.SelectedDate = DateTime.Date;
                calendar.DisplayDate = DateTime.Date;
            }
            else
            {
                calendar.SelectedDate = null;
            }
            OnDateTimeChanged();
        }

        protected virtual void OnDateTimeChanged()
        {
        }

        protected virtual void OnClearButtonClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
