/*
 * Part of the grid control that reports whether any of the underlying grid's columns is bound to a
 * given field name.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Returns true as soon as one column's FieldName equals s; with no columns the result is
        /// false.
        /// </summary>
        private bool HasColumn(string s)
        {
            // The == comparison is ordinal and case-sensitive, so "Name" does not match a column
            // bound to "name".
            return Grid.Columns.Cast<GridColumn>().Any(p => p.FieldName == s);
        }
    }
}
