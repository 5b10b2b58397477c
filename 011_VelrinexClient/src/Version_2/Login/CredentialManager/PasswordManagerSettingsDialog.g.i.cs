#pragma warning disable 1591

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Login;

namespace Velrinex.Client.Version_2.Login.CredentialManager {
    
    
    /// <summary>
    /// PasswordManagerSettingsDialog
    /// </summary>
    public partial class PasswordManagerSettingsDialog : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged {
        
        private bool _hasChanges;
        
        private bool _isChecked;
        
        private ObservableCollection<string> _exceptionList;
        
        private string _selectedException;
        
        private ObservableCollection<LoginInfo> _loginInfoList;
        
        private LoginInfo _selectedLoginInfo;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        public bool IsChecked {
            get { return _isChecked; }
            set {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                _hasChanges = true;
            }
        }
        
        public ObservableCollection<string> ExceptionList {
            get { return _exceptionList; }
            set {
                _exceptionList = value;
                OnPropertyChanged(nameof(ExceptionList));
            }
        }
        
        public string SelectedException {
            get { return _selectedException; }
            set {
                _selectedException = value;
                OnPropertyChanged(nameof(SelectedException));
                OnPropertyChanged(nameof(IsDeleteEnabled));
                if (value != null) {
                    SelectedLoginInfo = null;
                }
            }
        }
        
        public ObservableCollection<LoginInfo> LoginInfoList {
            get { return _loginInfoList; }
            set {
                _loginInfoList = value;
                OnPropertyChanged(nameof(LoginInfoList));
            }
        }
        
        public LoginInfo SelectedLoginInfo {
            get { return _selectedLoginInfo; }
            set {
                _selectedLoginInfo = value;
                OnPropertyChanged(nameof(SelectedLoginInfo));
                OnPropertyChanged(nameof(IsDeleteEnabled));
                if (value != null) {
                    SelectedException = null;
                }
            }
        }
        
        public bool IsDeleteEnabled {
            get {
                if (SelectedException != null) {
                    return true;
                }
                return SelectedLoginInfo != null;
            }
        }
        
        public PasswordManagerSettingsDialog(bool isChecked) {
            _isChecked = isChecked;
            InitializeComponent();
            DataContext = this;
        }
        
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            Close();
        }
        
        protected override void OnClosing(CancelEventArgs e) {
            DialogResult = _hasChanges;
            base.OnClosing(e);
        }
        
        private void RemovePasswordOrException_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (SelectedException != null) {
                int index = ExceptionList.IndexOf(SelectedException);
                ExceptionList.Remove(SelectedException);
                SelectedException = ExceptionList.Count >= index + 1 ? ExceptionList[index] : null;
            }
            else if (SelectedLoginInfo != null) {
                int index = LoginInfoList.IndexOf(SelectedLoginInfo);
                LoginInfoList.Remove(SelectedLoginInfo);
                SelectedLoginInfo = LoginInfoList.Count >= index + 1 ? LoginInfoList[index] : null;
            }
            _hasChanges = true;
        }
        
    }
}

#pragma warning restore 1591
