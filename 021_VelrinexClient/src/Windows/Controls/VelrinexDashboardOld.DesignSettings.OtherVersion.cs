using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Printing;
using DevExpress.Xpf.Core;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDashboardOld.xaml
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        /// <summary>
        /// Get the JSon setting for the dashboard.
        /// </summary>
        /// <returns>the setting string</returns>
        private string GetJSONSetting()
        {
            using (var memoryStream = new StringWriter(new StringBuilder()))
            {
                using (JsonWriter JSonWriter = new JsonTextWriter(memoryStream))
                {
                    JSonWriter.Formatting = Formatting.None;
                    JSonWriter.WriteStartObject();

                    JSonWriter.WritePropertyName(nameof(AllowHideFieldsOnDrag));
                    JSonWriter.WriteValue(1);

                    JSonWriter.WritePropertyName(nameof(Design));
                    JSonWriter.WriteValue(Design);

                    JSonWriter.WriteEndObject();
                }
                return memoryStream.ToString();
            }
        }

        /// <summary>
        /// Save the dashboard to the default dashboard storage.
        /// </summary>
        private void SaveDefaultDesign()
        {
            try
            {
                DesignManager.SaveDesign(this.GetDefaultDashboardNameForEntityTypeGuid(), true, true, null, this.GetJSONSetting(), String.Empty);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "Error while saving design!");
                VelrinexMessageBox.Show(Translation.ErrorWhileSavingDesign + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

        /// <summary>
        /// Save the dashboard to the given name.
        /// </summary>
        /// <param name="name">name of the new design</param>
        /// <returns>true if saved, false if not</returns>
        public async Task<bool> SaveDesign(string name)
        {
            var DashboardDesignList = await this.GetReportDesignIDsByEntityTypeGuidAsync();
            if (DashboardDesignList.Any(x => x.LongName.Equals(name) == true) == true)
            {
                var result = await DialogService.ShowMessageAsync(Translation.DesignExistsAlreadyOverrideDesign,
                                                        Translation.CreateNewDesignTitle,
                                                        MessageButton.YesNo,
                                                        MessageIcon.Information);
                if (result != MessageResult.Yes)
                {
                    return false;
                }

                int designID = 0;
                foreach (var dashboardDesign in DashboardDesignList)
                {
                    if (dashboardDesign.LongName.Equals(name) == true)
                    {
                        designID = dashboardDesign.Id;
                        break;
                    }
                }
                await SaveDesignAsync(designID, name);
                return true;
            }
            else
            {
                await SaveDesignAsync(name);
                return true;
            }
        }
        /// <summary>
        /// Show the given design to the user.
        /// </summary>
        /// <param name="designGuid">guid of the design to show</param>
        public async Task ShowDesign(string designGuid)
        {
            await this.LoadDesignByDesignGuid(designGuid);
        }

        /// <summary>
        /// Set the JSON Setting to the dashboard.
        /// </summary>
        /// <param name="value"></param>
        private void SetJSONSettingSetProperties(string value)
        {
            try
            {
                isPivotSuspended = false;
                if (value.Length > 0)
                {
                    JsonElement root = new JsonElement(value);
                    if (root.Properties.ContainsKey(nameof(Design)))
                    {
                        string designString = root.Properties[nameof(Design)].ToString();
                        using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(designString)))
                        {
                            pivotGridControl1.RestoreLayoutFromStream(memoryStream);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogException(ex, "DashboardViewModel.HandleToolbarClicked()", true, this, global::Common.Logging.LogLevel.Error, Translation.CannotRestoreDesign);
            }
            finally
            {
                isPivotSuspended = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S2696:Instance members should not write to \"static\" properties or fields", Justification = "<Pending>")]
        private async void HandleLoadedAsync(object sender, RoutedEventArgs e)
        {
            await RefreshData(true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S2696:Instance members should not write to \"static\" properties or fields", Justification = "<Pending>")]
        private async void HandleUnloadedAsync(object sender, RoutedEventArgs e)
        {
            await SaveDefaultDesignAsync(YesNoCancelDialogResult.ResultNo);
        }

        /// <summary>
        /// Print the Dashboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            this.pivotGridControl1.PrintLayoutMode = PrintLayoutMode.SinglePageLayout;
            this.pivotGridControl1.PrintHorzLines = false;
            this.pivotGridControl1.PrintVertLines = false;
            this.pivotGridControl1.Print();
        }
        /// <summary>
        /// Show the Print preview of the Dashboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            this.pivotGridControl1.PrintLayoutMode = PrintLayoutMode.SinglePageLayout;
            this.pivotGridControl1.PrintHorzLines = false;
            this.pivotGridControl1.PrintVertLines = false;
            this.pivotGridControl1.ShowPrintPreview(this);
        }

        private void ApplyLayoutOption(object sender, RoutedEventArgs e)
        {
            ThemeManager.SetTheme(this.pivotGridControl1, Theme.FindTheme("DashboardTheme"));
        }

        private static void ShowMessageDialog()
        {
            VelrinexMessageBox.Show(Translation.DashboardInformation, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
        #region InitializeComponent

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S1116:Empty statements should be removed", Justification = "<Pending>")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Velrinex.Client.Windows.Controls;component/munixodashboardold.xaml", System.UriKind.Relative);

            
            #line 1 "..\..\MunixoDashboardOld.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        #endregion
    }
}
