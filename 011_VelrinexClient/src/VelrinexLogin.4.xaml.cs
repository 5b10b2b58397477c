using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.Grid;

namespace Velrinex.Client
{
    /// <summary>
    /// Login
    /// </summary>
    public partial class VelrinexLogin : UserControl, System.Windows.Markup.IComponentConnector
    {
        public void ComboBoxServer_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (isAuthModeChanging is false)
            {
                return;
            }

            if (Api.ServerNames.Contains(mainWindow.ComboBoxServer.Text))
            {
                this.DataContext = ((Api.LoginInfoLoad())
                    .Where(MatchesSelectedServer)
                    .First());

                return;
            }

            this.DataContext = null;

            isAuthModeChanging = false;

            var _text = mainWindow.ComboBoxServer.Text;

            var textBox = FindComboBoxTextBox(mainWindow.ComboBoxServer);

            int? curPos = textBox?.SelectionStart;

            mainWindow.ComboBoxServer.SelectedIndex = -1;

            mainWindow.ComboBoxServer.Text = _text;

            if (textBox != null)
            {
                textBox.SelectionStart = (int)curPos;
            }

            isAuthModeChanging = true;
        }

        /// <summary>
        /// reload the server list and clear the fields if no stored login is left
        /// </summary>
        public void ComboBoxServer_HandleDeletedItems()
        {
            this.UpdateLayout();

            ymZ0BYule7 = false;

            this.DataContext = Api.LoginInfoLoadSelected();

            mainWindow.ComboBoxServer.ItemsSource = ServerItems;

            ymZ0BYule7 = true;

            if (Api.LoginInfoLoad().Count == 0)
            {
                mainWindow.TextBoxUsernameSettings.Text
                        = TextBoxUsername.Text
                        = mainWindow.TextBoxPasswordSettings.Password
                        = TextBoxPassword.Text
                        = mainWindow.TextBoxPort.Text
                        = mainWindow.ComboBoxServer.Text
                        = "";

                return;
            }
        }

        private TextBox? FindComboBoxTextBox (System.Windows.Controls.ComboBox e)
        {
            if (!e.IsEditable)
            {
                throw new Exception("ERROR_MESSAGE_PLACEHOLDER");
            }

            return
                e.Template.FindName("TEXTBOX_PART_NAME_PLACEHOLDER", e) as TextBox;
        }

        private bool MatchesSelectedServer (LoginInfo loginInfo)
        {
            return string.Equals(loginInfo.Domain, mainWindow.ComboBoxServer.Text);
        }

        /// <summary>
        /// !! Do not call this by itself, unless you really know what you are doing !!
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (isCredentialsLoaded) {
                return;
            }
            isCredentialsLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Velrinex.Client.Windows;component/login/munixologin.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.GridLogin = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.BorderLogin = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.TextBoxUsername = ((LoginTextBox)(target));
            return;
            case 4:
            this.TextBoxPassword = ((LoginPasswordBox)(target));
            return;
            case 5:
            this.ButtonLogin = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
            this.ButtonLogin.Click += new Velrinex.Client.Windows.Controls.VelrinexButton.ClickHandler(this.ButtonLogin_Click);
            return;
            case 6:
            this.TextBlockError = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this.isCredentialsLoaded = true;
        }
    }
}
