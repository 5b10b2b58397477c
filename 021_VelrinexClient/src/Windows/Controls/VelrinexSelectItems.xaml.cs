/*
 * A user control whose code-behind does nothing beyond loading its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectItems.xaml
    /// </summary>
    public partial class VelrinexSelectItems : UserControl
    {
        public VelrinexSelectItems()
        {
            InitializeComponent();
        }
    }
}
