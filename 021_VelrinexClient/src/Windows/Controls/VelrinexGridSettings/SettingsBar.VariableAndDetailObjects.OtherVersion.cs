/*
 * Handles the settings bar's variable creation, field picker and detail-object list. Creating a
 * variable hands null to LoadNewVariable and logs any failure. The field picker is a transparent
 * control set up against the container and ObjectTree before it is shown. Detail objects are the
 * child objects that the container's database returns for the current object name, listed by Name.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Threading.Tasks;
using DevExpress.Xpf.Layout.Core;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Models;
using System.Windows.Media.Converters;
using System.Linq.Expressions;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    /// Logica di interazione per SettingsBar.xaml
    /// </summary>
    public partial class SettingsBar : UserControl
    {

        /// <summary>
        /// Being async void, this method has no caller that could see a thrown exception, so the
        /// catch block logs it instead.
        /// </summary>
        async void CreateVariable()
        {
            try
            {
                await LoadNewVariable(null);
            }
            catch (Exception ex)
            {
                Velrinex.API.Logger.LogEx(this, ex, null, true, global::Common.Logging.LogLevel.Error, "CreateVariable()");
            }
        }

        public async void DetailObjectRendered(Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel setting)
        {
            await container.loadSubObject(setting.SubObject);
        }

        async void LoadFieldSelection()
        {
            VelrinexFieldSelection fieldSelection = new VelrinexFieldSelection() { Background = Brushes.Transparent };
            // Setup is awaited before the picker is placed in its host, so it appears already
            // configured.
            await fieldSelection.Setup(container, ObjectTree);
            fieldSelection.Padding = new Thickness(0);
            fieldSelection.Margin = new Thickness(3, 5, 3, 3);
            fieldSelection.Tag = "keepItem";
            VelrinexFieldTreeViewSelectionContainer.Content = fieldSelection;
        }

        async Task LoadDetailObjects()
        {
            lbDetailObjects.Visibility = Visibility.Visible;
            // Clearing first keeps repeated loads from piling up entries.
            lbDetailObjects.Items.Clear();
            var childObjects = await container.Database.GetChildObjects(container.Settings.ObjectName);
            foreach (var childObject in childObjects)
                lbDetailObjects.Items.Add(childObject.Value);
            lbDetailObjects.DisplayMemberPath = "Name";
        }
    }
}
