/*
 * Presents log4net events held by an in-memory appender as numbered log items, showing only error
 * and fatal entries. Create fills the list from the events already stored, then subscribes to the
 * appender so each new event is added on the UI dispatcher's thread. KeepScrollingToBottom and
 * ScrollToBottom tell the view when to scroll after items arrive.
 */
using log4net.Core;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Logging.CommonLogging;
using Velrinex.Client.Windows.Logging.Log4Net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls.Version_2.LogViewer
{
    public class LogViewerViewModel : INotifyPropertyChanged
    {
		private ObservableCollection<LogItem> _LogItems;
		public ObservableCollection<LogItem> LogItems
		{
			get
			{
				return _LogItems;
			}
			set
			{
				_LogItems = value;
			}
		}

		private bool _KeepScrollingToBottom;
		public bool KeepScrollingToBottom
		{
			get
			{
				return _KeepScrollingToBottom;
			}
			set
			{
				// Turning this on also toggles ScrollToBottom at once, so a scroll is signalled
				// right away.
				_KeepScrollingToBottom = value;
				UpdateScrollToBottom();
				RaisePropertyChanged(nameof(KeepScrollingToBottom));
			}
		}

		/// <summary>
		/// The value means nothing by itself; it is flipped on each scroll request so that every
		/// request raises a change notification, e.g. false to true for one new item and back to
		/// false for the next.
		/// </summary>
		private bool _ScrollToBottom;
		public bool ScrollToBottom
		{
			get
			{
				return _ScrollToBottom;
			}
			set
			{
				_ScrollToBottom = value;
				RaisePropertyChanged(nameof(ScrollToBottom));
			}
		}

		private LogItem _FocusedLogItem;
		public LogItem FocusedLogItem
		{
			get
			{
				return _FocusedLogItem;
			}
			set
			{
				_FocusedLogItem = value;
				RaisePropertyChanged(nameof(FocusedLogItem));
			}
		}

		private MemoryAppenderWithEvents _Appender;
		
        /// <summary>
        /// Appender events are passed through this dispatcher so that LogItems is only changed on
        /// its thread.
        /// </summary>
        private Dispatcher _Dispatcher;
        public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public static LogViewerViewModel Create(Dispatcher uiDispatcher)
		{
			LogViewerViewModel viewModel = new LogViewerViewModel();

			viewModel._Dispatcher = uiDispatcher;
			viewModel._Appender = Log4NetLog.GetAppenderOfType<MemoryAppenderWithEvents>();
			// Select passes each event's zero-based index, so the stored events get Ids 1, 2, 3
			// and so on.
			IEnumerable<LogItem> iList = viewModel._Appender.GetEvents().Select(CreateLogItem);
			viewModel.LogItems = new ObservableCollection<LogItem>(iList);
			viewModel._Appender.LogCreated += (loggingEvent) =>
			{
				viewModel._Dispatcher.Invoke(() =>
				{
                    // Numbering continues from the current count, so with five items present the
                    // new one gets Id 6.
                    viewModel.LogItems.Add(CreateLogItem(loggingEvent, viewModel.LogItems.Count));
                    viewModel.UpdateScrollToBottom();
                });
			};
			viewModel.ShowOnlyErrors();
			return viewModel;
		}

        /// <summary>
        /// Shows only the entries logged as errors or worse; the others stay in LogItems.
        /// </summary>
        private void ShowOnlyErrors()
        {
            // The filter is set on the default view, which plain bindings to LogItems display, and
            // it also applies to items added later.
            CollectionViewSource.GetDefaultView(this.LogItems).Filter = item => ((LogItem)item).Level is "ERROR" or "FATAL";
        }

        private void UpdateScrollToBottom()
        {
            if (this.KeepScrollingToBottom)
                this.ScrollToBottom = !this.ScrollToBottom;
        }

        private static LogItem CreateLogItem(LoggingEvent loggingEvent, int i)
        {
            // Only the text before the first line break is kept as the error summary; the full
            // text stays in StackTrace.
            string error = loggingEvent.GetLoggingEventData().ExceptionString.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0];
            return new LogItem()
            {
                Id = i + 1,
                TimeStamp = loggingEvent.TimeStamp,
                Level = loggingEvent.Level.Name,
                File = loggingEvent.LoggerName,
                Error = error,
                Message = loggingEvent.RenderedMessage,
                StackTrace = loggingEvent.GetLoggingEventData().ExceptionString
            };
        }

        /// <summary>
        /// Only Create sets the dispatcher, the appender and LogItems; this constructor leaves them
        /// null.
        /// </summary>
        public LogViewerViewModel()
        {
        }
    }
}
