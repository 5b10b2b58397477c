/*
 * Builds a WPF side panel: a caption row above a list box of task and appointment cards, for a
 * desktop menu. AddTask and AddAppointment each wrap a private card Grid in a ListBoxItem and
 * widen the panel to 320, while Clear empties the list and collapses the width to 0. Each card
 * lays out its own header, a wrapped subject and a dotted separator in its constructor. A single
 * click on a card whose Tag is a VelrinexObject opens a desktop page and shows the record there,
 * logging any failure. The panel forwards finished thumb drags as DragCompletedEvent, raises
 * IsDisposing from Dispose, and lets the menu swap the caption style and the background colours.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Texts;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Converters;

namespace Velrinex.Client.Windows.Controls
{
    public class DesktopOrganizer : Grid
    {
        /// <summary>
        /// Each card copies this reference when it is constructed, so changing Desktop later
        /// affects only cards added afterwards.
        /// </summary>
        public VelrinexDesktop Desktop
        {
            get { return _Desktop; }
            set
            {
                _Desktop = value;
            }
        }
        private VelrinexDesktop _Desktop;
        /// <summary>
        /// The list that holds every card; AddTask, AddAppointment and Clear all work on its Items.
        /// </summary>
        public ListBox ListBoxTasks;
        /// <summary>
        /// Caption in row 0, left at its default row; its Style comes from ApplyCaptionStyle or
        /// RefreshCaptionStyle, and its Foreground from the background mode methods.
        /// </summary>
        private readonly TextBlock txtHolder;

        /// <summary>
        /// Builds the panel of a desktop menu: the caption in the first row, the list of cards
        /// below it.
        /// </summary>
        public DesktopOrganizer(DesktopMenu menu)
        {
            // Set before any card is added, because every card captures the desktop it uses to
            // open records.
            this.Desktop = menu.Desktop;
            // Row 0 sizes to the caption, and the star row 1 gives the list all remaining height.
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            txtHolder = new TextBlock();
            this.Children.Add(txtHolder);

            ListBoxTasks = new ListBox { HorizontalContentAlignment = HorizontalAlignment.Stretch };
            Grid.SetRow(ListBoxTasks, 1);
            // LostFocus is a bubbling routed event, so this handler also runs when a focused item
            // inside the list loses focus, not only when the list itself does.
            ListBoxTasks.LostFocus += ListBoxTasks_LostFocus;
            this.Children.Add(ListBoxTasks);

            // A drag of a thumb inside the panel (the list's scroll bar) ends in DragCompletedEvent.
            this.AddHandler(System.Windows.Controls.Primitives.Thumb.DragCompletedEvent,
                new System.Windows.Controls.Primitives.DragCompletedEventHandler(OnThumbDragCompleted));

            // txtHolder must already exist here, since the style is assigned to it directly.
            ApplyCaptionStyle();
        }

        /// <summary>
        /// Only notifies subscribers through IsDisposing, with empty arguments.
        /// </summary>
        public void Dispose()
        {
            OnIsDisposing(EventArgs.Empty);
        }

        /// <summary>
        /// Clearing the selection when focus leaves means no card stays highlighted once the user
        /// works elsewhere.
        /// </summary>
        private void ListBoxTasks_LostFocus(object sender, RoutedEventArgs e)
        {
            ListBoxTasks.SelectedItem = null;
        }

        /// <summary>
        /// dueDate is an object so that null or DBNull.Value can mean "no due date"; the TaskItem
        /// constructor shows an empty label for both.
        /// </summary>
        public void AddTask(string text, string fromUser, string fromUserTitle, string fromUserFirstName, string fromUserLastName, DateTime fromDate, object dueDate, object tag)
        {
            TaskItem task = new TaskItem(this.Desktop, text, fromUser, fromUserTitle, fromUserFirstName, fromUserLastName, fromDate, dueDate, tag);
            ListBoxItem item = new ListBoxItem();
            item.Content = task;
            // Stretch, together with the list's stretched content alignment, lets the card fill
            // the whole row width.
            item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            item.Name = "taskListItem";
            this.ListBoxTasks.Items.Add(item);
            // Setting the width on every add makes the panel visible again after Clear. For
            // example, after Clear the width is 0, and the first added card sets it back to 320.
            this.Width = 320;
        }

        /// <summary>
        /// Follows the same steps as AddTask, but wraps an AppointmentItem, whose header label
        /// depends only on the begin date.
        /// </summary>
        public void AddAppointment(string text, DateTime begin, DateTime end, object tag)
        {
            AppointmentItem app = new AppointmentItem(this.Desktop, text, begin, end, tag);
            ListBoxItem item = new ListBoxItem();
            item.Content = app;
            item.Name = "appointmentListItem";
            item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            this.ListBoxTasks.Items.Add(item);
            this.Width = 320;
        }

        public void Clear()
        {
            ListBoxTasks.Items.Clear();
            // A width of 0 hides the panel until the next AddTask or AddAppointment sets it to 320
            // again.
            this.Width = 0;
        }

        public event EventHandler<EventArgs> IsDisposing;

        /// <summary>
        /// Raised when the user has finished dragging a thumb of the panel (the scroll bar of the
        /// task list); the menu stops its timed refresh of the tasks then.
        /// </summary>
        public event EventHandler DragCompletedEvent;

        /// <summary>
        /// Turns the routed Thumb.DragCompletedEvent into a plain event. The routed event is not
        /// marked handled, so it keeps bubbling.
        /// </summary>
        private void OnThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            DragCompletedEvent?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnIsDisposing(EventArgs e)
        {
            // The null check skips the call when nothing has subscribed.
            if (IsDisposing != null)
            {
                IsDisposing(this, e);
            }
        }

        /// <summary>
        /// Looks the style up by key in the application resources. The cast throws if the key holds
        /// something other than a Style.
        /// </summary>
        internal void ApplyCaptionStyle()
        {
            txtHolder.Style = (Style)Application.Current.Resources["OrganizerCaptionStyle"];
        }

        /// <summary>
        /// Swaps the caption to the refresh style. ApplyCaptionStyle switches it back.
        /// </summary>
        internal void RefreshCaptionStyle()
        {
            txtHolder.Style = (Style)Application.Current.Resources["OrganizerCaptionRefreshStyle"];
        }

        /// <summary>
        /// An appointment card with two columns: the content in the star column, and a 20-pixel
        /// column on the right for the arrow button.
        /// </summary>
        private class AppointmentItem : Grid
        {
            private readonly VelrinexDesktop _Desktop;
            private string _Text;
            private string Text
            {
                get { return _Text; }
                set
                {
                    _Text = value;
                }
            }
            private readonly DateTime _Begin;
            private DateTime Begin
            {
                get { return _Begin; }
            }
            private readonly DateTime _End;
            private DateTime End
            {
                get { return _End; }
            }

            public event EventHandler<EventArgs> IsDisposing;

            public AppointmentItem(VelrinexDesktop clientReference, string text, DateTime begin, DateTime end, object tag)
            {
                // Tag holds the record to open; the click handler acts only if it is a
                // VelrinexObject.
                this.Tag = tag;
                this._Desktop = clientReference;
                this.Text = text;
                this._Begin = begin;
                this._End = end;
                this.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                this.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(20) });

                Button openButton = new Button();
                openButton.Style = (Style)Application.Current.Resources["AppointmentOpenButtonStyle"];
                // Not focusable and not a tab stop, so the arrow never takes keyboard focus and
                // Tab skips it.
                openButton.Focusable = false;
                openButton.IsTabStop = false;
                openButton.BorderThickness = new Thickness(0);
                this.Children.Add(openButton);
                Grid.SetColumn(openButton, 1);

                // The two lines form a ">" chevron around the canvas origin: from (0,-5) to (5,0),
                // then from (5,0) to (0,5). That makes it 5 pixels wide and 10 high.
                Canvas arrowCanvas = new Canvas();
                System.Windows.Shapes.Line arrowLine = new System.Windows.Shapes.Line();
                arrowLine.X1 = 0;
                arrowLine.X2 = 5;
                arrowLine.Y1 = -5;
                arrowLine.Y2 = 0;
                arrowLine.Stroke = System.Windows.Media.Brushes.DimGray;
                arrowLine.StrokeStartLineCap = PenLineCap.Round;
                arrowLine.StrokeThickness = 2;
                arrowCanvas.Children.Add(arrowLine);
                arrowLine = new System.Windows.Shapes.Line();
                arrowLine.X1 = 5;
                arrowLine.X2 = 0;
                arrowLine.Y1 = 0;
                arrowLine.Y2 = 5;
                arrowLine.Stroke = System.Windows.Media.Brushes.DimGray;
                arrowLine.StrokeStartLineCap = PenLineCap.Round;
                arrowLine.StrokeThickness = 2;
                arrowCanvas.Children.Add(arrowLine);
                openButton.Content = arrowCanvas;

                Grid grid = new System.Windows.Controls.Grid();
                // Rows of the card body: a 20-pixel header, the subject filling the remaining
                // height, a 4-pixel gap, and a 3-pixel row for the dotted separator.
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(20) });
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(4) });
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(3) });
                Grid.SetRow(grid, 0);
                this.Children.Add(grid);

                Grid headerGrid = new System.Windows.Controls.Grid();
                headerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                headerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                Grid.SetRow(headerGrid, 0);
                grid.Children.Add(headerGrid);

                System.Windows.Controls.TextBlock beginTextBlock = new System.Windows.Controls.TextBlock();
                beginTextBlock.FontSize = VelrinexFontSizes.Normal;
                beginTextBlock.Foreground = System.Windows.Media.Brushes.Black;
                beginTextBlock.TextWrapping = TextWrapping.NoWrap;
                // Comparing .Date drops the time, so a begin at 23:59 tomorrow still matches the
                // tomorrow branch. Only today, tomorrow and the day after, counted from
                // DateTime.Today, get a label here.
                if (begin.Date == DateTime.Today)
                {
                    // The label joins the localized prefix, the begin time and the end time, each
                    // in the current culture's short time format.
                    beginTextBlock.Text = string.Concat(new string[] { Texts.GetText(EnumTexts.TodayFrom), " ", this.Begin.ToShortTimeString(), " - ", this.End.ToShortTimeString() });
                }
                else if (begin.Date == DateTime.Today.AddDays(1))
                {
                    beginTextBlock.Text = string.Concat(new string[] { Texts.GetText(EnumTexts.TomorrowFrom), " ", this.Begin.ToShortTimeString(), " - ", this.End.ToShortTimeString() });
                }
                else if (begin.Date == DateTime.Today.AddDays(2))
                {
                    beginTextBlock.Text = string.Concat(new string[] { Texts.GetText(EnumTexts.DayAfterTomorrowFrom), " ", this.Begin.ToShortTimeString(), " - ", this.End.ToShortTimeString() });
                }
                Grid.SetColumn(beginTextBlock, 0);
                beginTextBlock.Margin = new Thickness(5, 1, 0, 0);
                headerGrid.Children.Add(beginTextBlock);

                System.Windows.Controls.TextBlock infoTextBlock = new System.Windows.Controls.TextBlock();
                infoTextBlock.FontSize = 10;
                infoTextBlock.Foreground = System.Windows.Media.Brushes.DimGray;
                infoTextBlock.TextWrapping = TextWrapping.NoWrap;
                Grid.SetColumn(infoTextBlock, 1);
                infoTextBlock.Margin = new Thickness(3, 1, 0, 0);
                headerGrid.Children.Add(infoTextBlock);

                // The subject wraps but is capped at 36 pixels high; text beyond that is cut off
                // with an ellipsis.
                System.Windows.Controls.TextBlock subjectTextBlock = new System.Windows.Controls.TextBlock();
                subjectTextBlock.FontSize = 11;
                subjectTextBlock.Foreground = System.Windows.Media.Brushes.DimGray;
                subjectTextBlock.Text = text;
                subjectTextBlock.TextWrapping = TextWrapping.Wrap;
                subjectTextBlock.Margin = new Thickness(5, 2, 0, 4);
                subjectTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                subjectTextBlock.MaxHeight = 36;
                Grid.SetRow(subjectTextBlock, 1);
                grid.Children.Add(subjectTextBlock);

                System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
                line.X1 = 0;
                line.X2 = 320;
                line.Y1 = 0;
                line.Y2 = 0;
                line.Stroke = System.Windows.Media.Brushes.Black;
                line.Opacity = 0.5;
                // The dash pattern is 1 on and 4 off in units of the default stroke thickness of
                // 1, which gives a one-pixel dot every five pixels.
                line.StrokeDashArray = new DoubleCollection { 1, 4 };
                Canvas.SetLeft(line, 1);
                Grid.SetRow(line, 3);
                grid.Children.Add(line);

                this.Margin = new Thickness(0, 2, 0, 2);
                // Hovering tints the card WhiteSmoke, and leaving makes it transparent again.
                this.MouseLeave += new MouseEventHandler(AppointmentItem_MouseLeave);
                this.MouseEnter += new MouseEventHandler(AppointmentItem_MouseEnter);
                this.PreviewMouseDown += new MouseButtonEventHandler(Appointment_PreviewMouseDown);
            }

            private async void Appointment_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                // If an earlier handler in the tunnel has already handled this press, the card
                // does nothing, not even refocusing the desktop.
                if (e.Handled)
                {
                    return;
                }
                // Only a single click on a card whose Tag is a VelrinexObject opens a record. The
                // second press of a double click has ClickCount 2 and is swallowed without opening
                // anything.
                if (e.ClickCount == 1 && this.Tag is VelrinexObject)
                {
                    try
                    {
                        // The lambda passed to RunOnDesktop reads Tag again and picks the view
                        // from item.DetailView: the detail form, or an object grid filtered by
                        // item.Filter.
                        VelrinexDesktop desktop = await this._Desktop.OpenDesktopPageAsync(null, null);
                        await desktop.RunOnDesktop(async () =>
                        {
                            VelrinexObject item = (VelrinexObject)this.Tag;
                            if (item.DetailView)
                            {
                                await desktop.ShowDetailAsync(item);
                            }
                            else
                            {
                                await desktop.ShowObjectGridFilterAsync(item, true, item.Filter, false);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, "Opening the appointment failed.");
                    }
                }
                e.Handled = true;
                // Runs for every press that gets this far, including ignored double clicks. If the
                // list held focus, moving focus to the desktop fires the list's LostFocus, which
                // clears the selection.
                this._Desktop.Focus();
            }

            private void AppointmentItem_MouseEnter(object sender, MouseEventArgs e)
            {
                this.Background = System.Windows.Media.Brushes.WhiteSmoke;
            }

            private void AppointmentItem_MouseLeave(object sender, MouseEventArgs e)
            {
                this.Background = System.Windows.Media.Brushes.Transparent;
            }

            protected virtual void OnIsDisposing(EventArgs e)
            {
                if (IsDisposing != null)
                {
                    IsDisposing(this, e);
                }
            }
        }

        /// <summary>
        /// A task card with one column. Its header has three columns: the sender, sized to its
        /// text; a star gap; and the due label, also sized to its text. This pushes the due label
        /// to the right edge.
        /// </summary>
        private class TaskItem : Grid
        {
            private readonly VelrinexDesktop _Desktop;
            private string _Text;
            private string Text
            {
                get { return _Text; }
                set
                {
                    _Text = value;
                }
            }
            private readonly string _FromUser;
            private string FromUser
            {
                get { return _FromUser; }
            }
            private readonly string _FromUserTitle;
            private string FromUserTitle
            {
                get { return _FromUserTitle; }
            }
            private readonly string _FromUserFirstName;
            private string FromUserFirstName
            {
                get { return _FromUserFirstName; }
            }
            private readonly string _FromUserLastName;
            private string FromUserLastName
            {
                get { return _FromUserLastName; }
            }
            private DateTime _FromDate;
            private DateTime FromDate
            {
                get { return _FromDate; }
                set
                {
                    _FromDate = value;
                }
            }
            private object _DueDate;
            private object DueDate
            {
                get { return _DueDate; }
                set
                {
                    _DueDate = value;
                }
            }

            public TaskItem(VelrinexDesktop clientReference, string text, string fromUser, string fromUserTitle, string fromUserFirstName, string fromUserLastName, DateTime fromDate, object dueDate, object tag)
            {
                // Tag holds the record that a click opens, as in AppointmentItem.
                this.Tag = tag;
                this._Desktop = clientReference;
                this.Text = text;
                this._FromUser = fromUser;
                this._FromUserTitle = fromUserTitle;
                this._FromUserLastName = fromUserLastName;
                this._FromUserFirstName = fromUserFirstName;
                this.FromDate = fromDate;
                this.DueDate = dueDate;
                this.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

                Grid grid = new Grid();
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(20) });
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(4) });
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(3) });
                Grid.SetRow(grid, 0);
                this.Children.Add(grid);

                Grid headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                Grid.SetRow(headerGrid, 0);
                grid.Children.Add(headerGrid);

                TextBlock fromUserTextBlock = new System.Windows.Controls.TextBlock();
                fromUserTextBlock.FontSize = VelrinexFontSizes.Normal;
                fromUserTextBlock.Foreground = System.Windows.Media.Brushes.Black;
                fromUserTextBlock.TextWrapping = TextWrapping.NoWrap;
                // A null fromUser is not equal to string.Empty, so it also takes the first branch.
                // On that branch GetUserDisplayName reads the Length of the first and last names,
                // so both must be non-null.
                if (fromUser != string.Empty)
                {
                    fromUserTextBlock.Text = string.Concat(Texts.GetText(EnumTexts.From), " ", this.GetUserDisplayName());
                }
                else
                {
                    fromUserTextBlock.Text = fromUserTitle;
                }
                Grid.SetColumn(fromUserTextBlock, 0);
                fromUserTextBlock.Margin = new Thickness(5, 1, 0, 0);
                headerGrid.Children.Add(fromUserTextBlock);

                TextBlock dueDateTextBlock = new System.Windows.Controls.TextBlock();
                dueDateTextBlock.FontSize = 10;
                dueDateTextBlock.Foreground = System.Windows.Media.Brushes.DimGray;
                dueDateTextBlock.TextWrapping = TextWrapping.NoWrap;
                // Both null and DBNull.Value leave the label empty. Any other value goes through
                // Convert.ToDateTime, which fails for values it cannot convert.
                if (dueDate != null && dueDate != DBNull.Value)
                {
                    DateTime duDate = Convert.ToDateTime(dueDate);
                    // The order matters: yesterday and two days ago are tested before the general
                    // "before today" case, so they get their own texts. For example, with today as
                    // day D, D-1 shows DueYesterday in red, D-5 shows Overdue in red, and D+7
                    // shows DueOnDate with the short date. Today, tomorrow and the day after keep
                    // the DimGray colour.
                    if (duDate.Date == DateTime.Today.AddDays(-1))
                    {
                        dueDateTextBlock.Text = Properties.Resources.DueYesterday;
                        dueDateTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else if (duDate.Date == DateTime.Today.AddDays(-2))
                    {
                        dueDateTextBlock.Text = Properties.Resources.DueTwoDaysAgo;
                        dueDateTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else if (duDate.Date == DateTime.Today)
                    {
                        dueDateTextBlock.Text = Properties.Resources.DueToday;
                    }
                    else if (duDate.Date == DateTime.Today.AddDays(1))
                    {
                        dueDateTextBlock.Text = Properties.Resources.DueTomorrow;
                    }
                    else if (duDate.Date == DateTime.Today.AddDays(2))
                    {
                        dueDateTextBlock.Text = Properties.Resources.DueDayAfterTomorrow;
                    }
                    else if (duDate.Date < DateTime.Today)
                    {
                        dueDateTextBlock.Text = Texts.GetText(EnumTexts.Overdue);
                        dueDateTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        dueDateTextBlock.Text = string.Format(Properties.Resources.DueOnDate, duDate.ToShortDateString());
                    }
                }
                else
                {
                    dueDateTextBlock.Text = string.Empty;
                }
                Grid.SetColumn(dueDateTextBlock, 2);
                dueDateTextBlock.Margin = new Thickness(3, 1, 0, 0);
                headerGrid.Children.Add(dueDateTextBlock);

                // The subject uses the same wrapping, 36-pixel cap and ellipsis as the appointment
                // card.
                TextBlock subjectTextBlock = new System.Windows.Controls.TextBlock();
                subjectTextBlock.FontSize = 11;
                subjectTextBlock.Foreground = System.Windows.Media.Brushes.DimGray;
                subjectTextBlock.Text = text;
                subjectTextBlock.TextWrapping = TextWrapping.Wrap;
                subjectTextBlock.Margin = new Thickness(5, 2, 0, 4);
                subjectTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                subjectTextBlock.MaxHeight = 36;
                Grid.SetRow(subjectTextBlock, 1);
                grid.Children.Add(subjectTextBlock);

                System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
                line.X1 = 0;
                line.X2 = 300;
                line.Y1 = 0;
                line.Y2 = 0;
                line.Stroke = System.Windows.Media.Brushes.Black;
                line.Opacity = 0.5;
                line.StrokeDashArray = new DoubleCollection { 1, 4 };
                Canvas.SetLeft(line, 1);
                Grid.SetRow(line, 3);
                grid.Children.Add(line);

                this.Margin = new Thickness(0, 2, 0, 2);
                this.MouseLeave += new MouseEventHandler(TaskItem_MouseLeave);
                this.MouseEnter += new MouseEventHandler(TaskItem_MouseEnter);
                this.PreviewMouseDown += new MouseButtonEventHandler(Task_PreviewMouseDown);
            }

            /// <summary>
            /// When a first or last name is present, each part is trimmed and the joined result is
            /// trimmed again, so empty parts leave no stray spaces. For example, title "Dr.", first
            /// " F " and last "" give "Dr. F". With no title, first "F" and last "L" give "F L".
            /// When both names are empty, the raw FromUser value is returned.
            /// </summary>
            private string GetUserDisplayName()
            {
                if (this.FromUserFirstName.Length > 0 || this.FromUserLastName.Length > 0)
                {
                    return string.Concat(this.FromUserTitle, " ", string.Concat(this.FromUserFirstName.Trim(), " ", this.FromUserLastName.Trim()).Trim()).Trim();
                }
                return this.FromUser;
            }

            /// <summary>
            /// Works like the appointment handler, except that a non-detail record opens in an
            /// unfiltered object grid instead of a filtered one.
            /// </summary>
            private async void Task_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                if (e.Handled)
                {
                    return;
                }
                // Only a single click on a card whose Tag is a VelrinexObject opens a record. The
                // second press of a double click has ClickCount 2 and is swallowed without opening
                // anything.
                if (e.ClickCount == 1 && this.Tag is VelrinexObject)
                {
                    try
                    {
                        VelrinexDesktop desktop = await this._Desktop.OpenDesktopPageAsync(null, null);
                        await desktop.RunOnDesktop(async () =>
                        {
                            VelrinexObject item = (VelrinexObject)this.Tag;
                            if (item.DetailView)
                            {
                                await desktop.ShowDetailAsync(item);
                            }
                            else
                            {
                                await desktop.ShowObjectGridAsync(item, true, false, null, null, null, false, false, null);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Logged and swallowed, for the same async void reason as in the
                        // appointment card.
                        this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, "Opening the task failed.");
                    }
                }
                e.Handled = true;
                this._Desktop.Focus();
            }

            private void TaskItem_MouseEnter(object sender, MouseEventArgs e)
            {
                this.Background = System.Windows.Media.Brushes.WhiteSmoke;
            }

            private void TaskItem_MouseLeave(object sender, MouseEventArgs e)
            {
                this.Background = System.Windows.Media.Brushes.Transparent;
            }
        }
    
        /// <summary>
        /// With a picture behind the menu the panel draws no background, and its caption takes the
        /// colour of its style again.
        /// </summary>
        public void ChangeToBackgroundPictureMode()
        {
            // A transparent background lets the picture behind the menu show through the panel.
            this.Background = Brushes.Transparent;
            // Removing the local value is needed because a local Foreground, such as the white set
            // in black mode, overrides any Foreground setter in the caption's style.
            txtHolder.ClearValue(TextBlock.ForegroundProperty);
        }

        /// <summary>
        /// On the black menu background the panel is black and its caption white.
        /// </summary>
        public void ChangeToBlackBackgroundMode()
        {
            // The white is a local value and stays in place through style swaps, until
            // ChangeToBackgroundPictureMode clears it.
            this.Background = Brushes.Black;
            txtHolder.Foreground = Brushes.White;
        }
    }
}
