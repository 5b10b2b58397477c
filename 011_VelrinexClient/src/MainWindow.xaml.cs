using System.Windows;
namespace Velrinex.Client;
public partial class
MainWindow:Window
{
}
