/*
 * Supports custom settings in the detail view: loading them, checking the password that unlocks
 * them, and building one sized field control per database field. Field controls are registered by
 * name and kept in the controls list, so they can be found again after creation.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Database;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.IO;
using Velrinex.Types;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Controls.Classes;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        async Task InitCustomSettings()
        {
            await this.Connector.LoadCustomSettingsAsync("CustomSettings");
        }

        /// <summary>
        /// With the CustomSettings feature on, the check goes to the connector's desktop writing
        /// passwords. Otherwise the user's SchreibSchutzname filters velrinex_customsettingname,
        /// and only its name column is fetched.
        /// </summary>
        public async Task<bool> SendPasswordForOpenCustomSettings(string password)
        {
            if (this.Connector.FeatureEnabled(Features.CustomSettings))
            {
                return await this.Connector.CheckAllDesktopWritingPasswords(password);
            }
            string username = this.Connector.UserKontodata.SchreibSchutzname;
            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("user", eFieldComparison.Equal, username));
            cFieldNames fnset = new cFieldNames();
            fnset.Add("name");
            ServerConnectorDataTable datasettings = new ServerConnectorDataTable(this.Connector, "velrinex_customsettingname", fnset);
            await datasettings.GetDatasetAsync(filter, null);
            // Only the first row counts, and no rows gives false. string.Equals compares
            // ordinally, so case and spacing must match exactly: "Abc" does not equal "abc".
            bool isCustomSettings = datasettings.Rows.Count > 0 && string.Equals(password, datasettings.Rows[0]["name"].ToString());
            return isCustomSettings;
        }

        async Task<VelrinexControlField> GetControlField(Velrinex.Database.cField field)
        {

            string label = this.GetFieldText(field);
            VelrinexControlField detailViewItem = new VelrinexControlField(this.Connector, this.Object.ToString());
            // Events are attached before InitializeAsync, so any event raised during
            // initialization already reaches the handlers.
            this.AttachControlFieldEvents(detailViewItem);
            detailViewItem.Caption = label;
            detailViewItem.Fieldname = field.Name;
            detailViewItem.Tag = this;
            await detailViewItem.InitializeAsync(field);
            detailViewItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            detailViewItem.SetValue(ThemeManager.ThemeNameProperty, "VS2019Light");
            detailViewItem.FieldGuid = field.Guid;
            detailViewItem.FontSize = 13;
            Velrinex.Types.eFieldType fieldTyp = field.Type;
            if (fieldTyp == eFieldType.Text)
            {
                // Text width grows by 4 per character from a base of 200. A length of 50 gives
                // 400, a length of 100 gives 600, and anything longer is capped at 600.
                detailViewItem.Width = field.Length > 100 ? 600 : 200 + field.Length * 4;
            }
            else if (fieldTyp == eFieldType.Memo)
            {
                detailViewItem.Width = 600;
            }
            else
            {
                // Memo fields get the full 600, and every other field type gets a fixed 400.
                detailViewItem.Width = 400;
            }
            this.RegisterControlField(detailViewItem.Fieldname, detailViewItem);
            this.controls.Add(detailViewItem);
            return detailViewItem;
        }
    }
}
