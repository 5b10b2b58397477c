using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// Logs an error of the dashboard's work and shows its message to the user.
    /// </summary>
    public static class ExceptionBox
    {
        public static void Show(IParent parent, Exception exception)
        {
            Log.Error(typeof(ExceptionBox), exception, nameof(Show));
            VelrinexMessageBox.Show(exception.Message, DialogButtons.Ok, null, MessageBoxImage.Error, null, null, null);
        }
    }
}
