/*
 * Opens a dialog with no standard buttons, whose markup is loaded first and then bound to the view
 * model passed in.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    public partial class InfoBox : VelrinexDialog
    {
        public InfoBox(InfoBoxViewModel viewModel) : base(DialogButtons.None)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
