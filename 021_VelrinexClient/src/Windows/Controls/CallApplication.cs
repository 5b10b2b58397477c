/*
 * Holds a caption and a file name, and starts that file as a new process on demand. A launch
 * failure is logged and shown to the user as a message instead of being passed to the caller.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using DevExpress.Xpf.Core;
    using Velrinex.Client.Windows.Basics;

    public class CallApplication
    {
        private string m_Caption;
        private string m_FileName;

        public string Caption
        {
            get => this.m_Caption;
            set => this.m_Caption = value;
        }

        public string FileName
        {
            get => this.m_FileName;
            set => this.m_FileName = value;
        }

        public void Start()
        {
            try
            {
                // A null, empty or unresolvable FileName throws from this call and is handled by
                // the catch below.
                Process.Start(this.FileName);
            }
            catch (Exception exception)
            {
                // The error is logged first. Only its message is then shown, in an OK box with no
                // icon, and Caption plays no part here.
                this.LogException(exception);
                ClientMethods.ShowMessageBox(exception.Message, MessageBoxButton.OK, MessageBoxImage.None);
            }
        }
    }
}
