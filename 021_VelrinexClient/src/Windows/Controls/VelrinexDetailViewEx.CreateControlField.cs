using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar;
using Velrinex.Database;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Common.Utils;
// ReSharper disable ConstantNullCoalescingCondition
// ReSharper disable UnusedVariable
// ReSharper disable ReturnValueOfPureMethodIsNotUsed
// ReSharper disable PossibleNullReferenceException
#pragma warning disable CS0168
#pragma warning disable CS1998
#pragma warning disable CS4014
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8603
#pragma warning disable CS8604

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        #region Methods

        private async Task<VelrinexControlField> CreateControlFieldAsync(KeyValuePair<string, cField> field)
        {
            return await CreateControlFieldAsync(field.Value);
        }

        /// <summary>
        /// Puts a new control for the record field into the active layout group (the form
        /// designer's field list places a field this way): the control is built and wired as
        /// InitForm builds the controls of a stored design, named after the field, taken into the
        /// view's active controls and shows the field's value.
        /// </summary>
        public async Task<VelrinexControlField> CreateControlFieldAsync(cField field)
        {
            var cell = new VelrinexControlField(this.Desktop, this.ConnectorDataTable.Connector);
            cell.Name = this.GetNewFieldControlName(field);
            cell.Fieldname = field.Name;
            cell.Tag = this;

            this.WireControlFieldEvents(cell);
            this.AddControlInActiveLayoutGroup(cell);
            this.RegisterName(cell.Name, cell);
            this.RefreshControls();

            await cell.SetField(field);
            cell.GotFocus += this.OnFieldActivated;
            return cell;
        }

        #endregion Methods
    }
}
