using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.PivotGrid;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    public partial class PivotGrid
    {
    }
}
