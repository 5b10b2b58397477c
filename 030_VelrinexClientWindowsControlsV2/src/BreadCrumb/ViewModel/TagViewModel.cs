/*
 * Breadcrumb item state with change notification from ViewModelBase; each setter raises its event
 * only when the value actually differs.
 */
using Velrinex.Client.Windows.ControlsV2.Common;

namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel
{
    public class TagViewModel : ViewModelBase
    {
        private int _identifier; 
        private string _caption;
        private bool _isFirstItem;
        private bool _isAppLinkNavigation;

        /// <summary>
        /// Caption is raised too while no caption is set, since the displayed caption then follows
        /// the identifier.
        /// </summary>
        public int Identifier { get => _identifier; set { if (_identifier != value) { _identifier = value; OnPropertyChanged("Identifier"); if (string.IsNullOrEmpty(_caption)) OnPropertyChanged("Caption"); }; } }      
        /// <summary>
        /// Shows the identifier as text whenever no caption is set: Identifier 42 with a null or
        /// empty caption reads as "42".
        /// </summary>
        public string Caption { get => string.IsNullOrEmpty(_caption) ? _identifier.ToString() : _caption; set { if (_caption != value) { _caption = value; OnPropertyChanged("Caption"); } } }

        public bool IsFirstItem { get => _isFirstItem; set { if (_isFirstItem != value) { _isFirstItem = value; OnPropertyChanged("IsFirstItem"); } } }
        public bool IsAppLinkNavigation { get => _isAppLinkNavigation; set { if (_isAppLinkNavigation != value) { _isAppLinkNavigation = value; OnPropertyChanged("IsAppLinkNavigation"); } } }              
    }
}
