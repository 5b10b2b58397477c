/*
 * Holds the display state of one tab header: its text, a loading flag and whether it can be
 * closed. Each setter stores the value, then calls OnPropertyChanged with the property's name,
 * even when the new value equals the old one.
 */
using Velrinex.Client.Windows.ControlsV2.Common;

namespace Velrinex.Client
{
    public class TabHeaderViewModel
     : ViewModelBase
    {
        private string _Text;

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
                // The name comes from nameof, so renaming the property keeps the notified name in
                // step.
                OnPropertyChanged(nameof(Text));
            }
        }
        private bool _IsLoading;

        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                _IsLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        private bool _Closable;

        /// <summary>
        /// Whether the tab offers to be closed (set while its desktop shows a closable view).
        /// </summary>
        public bool Closable
        {
            get
            {
                return _Closable;
            }
            set
            {
                _Closable = value;
                OnPropertyChanged(nameof(Closable));
            }
        }
    }
}
