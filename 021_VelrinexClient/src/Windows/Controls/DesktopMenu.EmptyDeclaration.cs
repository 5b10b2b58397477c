using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Forms;
using System.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Parsing;
using System.Windows;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
    }
}
