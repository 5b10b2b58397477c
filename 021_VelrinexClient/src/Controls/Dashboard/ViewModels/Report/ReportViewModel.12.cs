using Velrinex.Client.Common.Helper;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Messages;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Controls;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.Connection;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.DataSource;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.DataLayer.Models.Views;
using Velrinex.Client.Windows.Basics.Converters;
using Velrinex.Client.Windows.Basics.ViewModels;
using Velrinex.Client.Windows.DataLayer.Controls;
using Velrinex.Client.Windows.DataLayer.Converters;
using Velrinex.Client.Windows.DataLayer.Helpers;
using Velrinex.Client.Windows.DataLayer.Logging;
using Velrinex.Client.Windows.Helpers.Security;
using Velrinex.Client.Windows.Models;
using Velrinex.Client.Windows.Models.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
    {
    }
}
