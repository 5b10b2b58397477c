#pragma warning disable 1591

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Login;

namespace Velrinex.Client.Version_2.Login.CredentialManager {
    
    
    /// <summary>
    /// PasswordManagerSettingsDialog
    /// </summary>
    public class PasswordManagerSettingsDialog : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        private bool _hasChanges;
        
        private bool _isChecked;
        
        private ObservableCollection<string> _exceptionList;
        
        private string _selectedException;
        
        private ObservableCollection<LoginInfo> _loginInfoList;
        
        private LoginInfo _selectedLoginInfo;
        
        private bool _contentLoaded;
        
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
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Velrinex.Client.Version_2.Login;component/credentialmanager/passwordmanagersetti" +
                    "ngsdialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\CredentialManager\PasswordManagerSettingsDialog.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 235 "..\..\..\CredentialManager\PasswordManagerSettingsDialog.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.RemovePasswordOrException_Click);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 293 "..\..\..\CredentialManager\PasswordManagerSettingsDialog.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Cancel_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
