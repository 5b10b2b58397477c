using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Windows.Controls;

#nullable disable
namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
}
