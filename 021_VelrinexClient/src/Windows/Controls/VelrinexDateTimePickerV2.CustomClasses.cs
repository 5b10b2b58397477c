#pragma warning disable CS1591

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Types;
using static Velrinex.Client.Windows.Controls.VelrinexDateTimePickerV2;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDateTimePickerV2
    {
        public class DatePickPopup : System.Windows.Controls.Primitives.Popup
        {
            /// <summary>
            /// The control that contains the <c>DateTime/>s</c> to select from.
            /// </summary>
            private readonly Calendar _calendar;

            /// <summary>
            /// Returns the Date the user clicked on.
            /// </summary>
            public DateTime SelectedDate
            {
                get
                {
                    DateTime? sd = this._calendar.SelectedDate;
                    return (sd != null) ? sd.GetValueOrDefault() : DateTime.MinValue;
                }
            }

            public event System.Windows.RoutedEventHandler? SelectionChanged;

            /// <summary>
            /// Shows the poup.
            /// </summary>
            /// <param name="placementTarget">The parent control.</param>
            /// <param name="prevDate">The previously selected date.</param>
            public void Show(UIElement placementTarget, DateTime prevDate)
            {
                // While _IsVisible is false, changes made to the calendar by code do not raise
                // SelectionChanged. Presetting the date therefore does not write back into the
                // picker.
                this._IsVisible = false;
                this.Changed = false;
                DateTime? selectedDate = this._calendar.SelectedDate;

                // the calendar only gets the previous date if it differs from its selection
                if (selectedDate == null || prevDate != selectedDate.GetValueOrDefault())
                {
                    // An empty value opens the calendar on the current date.
                    this._calendar.SelectedDate = (prevDate == DateTime.MinValue) ? DateTime.Now : prevDate;
                }

                this.PlacementTarget = placementTarget;
                this.IsOpen = true;
                this._calendar.Focus();
                this._IsVisible = true;
            }

            /// <summary>
            /// Indicates whether a selection is done.
            /// </summary>
            public bool Changed;

            /// <summary>
            /// Defines the state of the popup (visible or not).
            /// </summary>
            private bool _IsVisible = false;

            public DatePickPopup()
            {
                // set the Popup properties
                this.StaysOpen = false;
                this.AllowsTransparency = true;
                this.IsOpen = false;
                this.HorizontalAlignment = HorizontalAlignment.Left;
                this.Placement = PlacementMode.Bottom;

                // the calendar control
                _calendar = new Calendar();
                _calendar.SelectionMode = CalendarSelectionMode.SingleDate;
                _calendar.Background = Brushes.White;

                _calendar.SelectedDatesChanged += new EventHandler<SelectionChangedEventArgs>(GetDateFromCalendar);
                _calendar.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(cCalendar_MouseDoubleClick);
                _calendar.KeyDown += new KeyEventHandler(_calendar_keyDown);

                this.Child = _calendar;
            }

            /// <summary>
            /// Handles the calendar_MouseDoubleClick event
            /// </summary>
            /// <remarks>The calendar keeps the mouse capture after a click, so it is released here.</remarks>
            private void cCalendar_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                // Only capture held by the calendar or its CalendarItem is released. Capture owned
                // by any other element is left alone.
                if (Mouse.Captured is Calendar == false && Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem == false)
                { return; }

                Mouse.Capture(null);

                // A double click that did not change the selection leaves the popup open.
                if (this.Changed == false)
                {
                    return;
                }

                this.IsOpen = false;
                this.PlacementTarget.Focus();
            }

            private void _calendar_keyDown(object sender, KeyEventArgs e)
            {
                Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;

                switch (key)
                {
                    case Key.Enter:
                    case Key.Escape:
                        this.IsOpen = false;
                        this.PlacementTarget.Focus();
                        return;

                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:
                        // Arrow keys clear Changed, so a following double click closes the popup
                        // only if it picks a date itself.
                        this.Changed = false;
                        return;

                    default:
                        return;
                }
            }

            /// <summary>
            /// Handles Calendar SelectionChanged event.
            /// </summary>
            private void GetDateFromCalendar(object sender, SelectionChangedEventArgs e)
            {
                // Changed is set even while hidden, so Show resets it after presetting the date.
                this.Changed = true;

                if (this._IsVisible == false)
                { return; }

                // raise the SelectionChanged Event if there has been a selection in the calendar
                this.SelectionChanged?.Invoke(this, new System.Windows.RoutedEventArgs());
            }
        }

        public class TimePickPopup : System.Windows.Controls.Primitives.Popup
        {
            /// <summary>
            /// The timespan that contains all possible selections.
            /// </summary>
            private static readonly double[] timelines = { 60d / 15 };

            /// <summary>
            /// Defines the state of the popup (visible or not).
            /// </summary>
            private bool _IsVisible = false;

            /// <summary>
            /// The control that contains the <c>TimeSpans</c> to select from.
            /// </summary>
            private readonly ListBox cListBox = new ListBox();

            /// <summary>
            /// Returns the Time the user clicked on.
            /// </summary>
            public TimeSpan SelectedTime
            {
                get
                {
                    if (this.cListBox.SelectedItem != null)
                    {
                        // The selected item is text read back with TimeSpan.Parse, so the item
                        // format built in FillListBox must stay parseable as a TimeSpan.
                        return TimeSpan.Parse(this.cListBox.SelectedItem.ToString());
                    }
                    // With no list selection, the time passed to Show is returned.
                    return this.Time;
                }
            }

            /// <summary>
            /// Holds the value of the currently set time.
            /// </summary>
            private TimeSpan Time;

            public event System.Windows.RoutedEventHandler SelectionChanged;

            /// <summary>
            /// Fills the listbox with the selectable times of a day.
            /// </summary>
            private void FillListBox()
            {
                this.cListBox.Items.Clear();
                double slotsPerHour = timelines[0];

                for (int i = 0; i < 24d * timelines[0]; i++)
                {
                    string item = ((int)(i / slotsPerHour)).ToString("FORMAT_1")
                        + "SEPARATOR_1"
                        + (i * 60 / slotsPerHour % 60d).ToString("FORMAT_1");
                    this.cListBox.Items.Add(item);
                }
            }

            /// <summary>
            /// Handles mouse up event.
            /// </summary>
            private void TimePopupListbox_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                // The popup closes only when the release lands on an item's text. Clicks on the
                // scrollbar or empty space keep it open.
                if (Mouse.DirectlyOver is System.Windows.Controls.TextBlock == false)
                { return; }

                this.IsOpen = false;
                this.PlacementTarget.Focus();
            }

            public void Show(System.Windows.UIElement placementTarget, TimeSpan prevTime)
            {
                // While _IsVisible is false, setting SelectedIndex below does not raise
                // SelectionChanged back to the picker.
                this._IsVisible = false;
                this.Time = prevTime;
                this.PlacementTarget = placementTarget;
                this.IsOpen = true;

                // get the list index of the current time
                int hour = (int)(prevTime.Hours * timelines[0] + (prevTime.Minutes / (60d / timelines[0])));

                this.cListBox.SelectedIndex = hour;
                this.cListBox.ScrollIntoView(this.cListBox.SelectedItem);

                // The container can be null while the list has not yet generated it; focus is then
                // not moved.
                ListBoxItem lbItem =
                  this.cListBox.ItemContainerGenerator.ContainerFromIndex(hour) as ListBoxItem;
                if (lbItem != null)
                {
                    Keyboard.Focus(lbItem);
                }

                this._IsVisible = true;
            }

            /// <summary>
            /// Handles keyDown.
            /// </summary>
            private void TimePopupListbox_KeyDown(object sender, KeyEventArgs e)
            {
                Key d = (e.Key == Key.System) ? e.SystemKey : e.Key;
                switch (d)
                {
                    case Key.Enter:
                    case Key.Escape:
                        this.IsOpen = false;
                        this.PlacementTarget.Focus();
                        return;

                    default:
                        return;
                }
            }

            /// <summary>
            /// Handles the SelectionChanged event on the listbox
            /// </summary>
            private void TimePopupListbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                // Selections set while showing are not reported back to the picker.
                if (this._IsVisible == false)
                { return; }

                ListBoxItem lbItem =
                  this.cListBox.ItemContainerGenerator.ContainerFromIndex(this.cListBox.SelectedIndex) as ListBoxItem;
                if (lbItem != null)
                {
                    Keyboard.Focus(lbItem);
                }

                // Keeps the newly selected slot in view after keyboard or mouse changes.
                this.cListBox.ScrollIntoView(this.cListBox.SelectedItem);

                // get a reference on the EventHandler
                System.Windows.RoutedEventHandler handler = this.SelectionChanged;

                // if there is a consumer, fire the Event
                if (handler != null)
                {
                    handler(this, new System.Windows.RoutedEventArgs());
                }
            }
        }
    }
}
