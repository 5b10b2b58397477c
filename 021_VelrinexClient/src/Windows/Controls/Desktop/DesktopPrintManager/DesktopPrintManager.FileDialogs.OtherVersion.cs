/*
 * Handles the print manager's file-related dialogs: opening a report design or rich-text file,
 * asking the user for a preset name, and fetching a report design through the server API. Files
 * are chosen through WPF open-file dialogs, and the chosen file is handled only through each
 * dialog's FileOk handler. The API method writes to a local path and then copies that file's text
 * onto the report entity looked up by guid.
 */
using Common.Logging;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Xml.Serialization;
using static Velrinex.Client.Common.Utils.GuidHelper;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        
        /// <summary>
        /// The flag picks one of two dialogs. Both start in the user's Documents folder. True uses
        /// ".mqx" and FileDlg_FileOk_Label, false uses ".rtf" and FileDlg_FileOk.
        /// </summary>
        private void ConfigureFileDialogs(bool allowShowGlobalReportDesigns)
        {
            if (allowShowGlobalReportDesigns)
            {
                var fileDlg = new Microsoft.Win32.OpenFileDialog();
                fileDlg.InitialDirectory = Basics.Wrapper.EnvironmentWrapper.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                fileDlg.Filter = Basics.Wrapper.LocalisationWrapper.GetString("TxTitle", "DevExpress.Localizations.Reporting.Messages");
                fileDlg.DefaultExt = ".mqx";

                // The handler is attached before ShowDialog so that it runs when the user confirms
                // a file. Each call builds a new dialog, so handlers never pile up on one
                // instance.
                fileDlg.FileOk += new System.ComponentModel.CancelEventHandler(FileDlg_FileOk_Label); //ausgewählte Datei laden
                // The dialog's result is ignored here; a chosen file reaches the code only through
                // FileOk.
                fileDlg.ShowDialog();
            }
            else
            {
                var fileDlg = new Microsoft.Win32.OpenFileDialog();
                fileDlg.InitialDirectory = Basics.Wrapper.EnvironmentWrapper.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                fileDlg.Filter = Basics.Wrapper.LocalisationWrapper.GetString("TapFilter", "DevExpress.XtraRichEdit.Controls");
                fileDlg.DefaultExt = ".rtf";

                fileDlg.FileOk += new System.ComponentModel.CancelEventHandler(FileDlg_FileOk); //ausgewählte Datei laden
                fileDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Declared async void to fit the CancelEventHandler delegate. The dialog does not wait for
        /// the awaited work, so setting e.Cancel after an await would come too late.
        /// </summary>
        private async void FileDlg_FileOk_Label(object sender, CancelEventArgs e)
        {
            await Task.Run(() =>
            {
            });
        }

        /// <summary>
        /// Returns the trimmed input, or an empty string on cancel or whitespace-only input. For
        /// example, "  Preset A " gives "Preset A" and "   " gives "".
        /// </summary>
        internal string PromptForText()
        {
            WindowTextInput aa = new WindowTextInput(TranslationWrapper.Translation("Menu_Output_CreatePreset"), TranslationWrapper.Translation("menu_CreateDefaultReportDesign"), TranslationWrapper.Translation("FormOutputName"), Visibility.Collapsed, null, false);
            aa.LongBrowser = Basics.Wrapper.VisibilityWrapper.Visible;
            aa.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (aa.ShowDialog() == true)
            {
                if (aa.LongBrowserText.Trim().Length > 0)
                {
                    return aa.LongBrowserText.Trim();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        private async Task<IObjectDesignSetting> GetObjectDesignSettingAsync(string guid, string objectName, string filename, bool showErrorMessageWhenFails)
        {
            try
            {
                // A null or empty name returns null before any folder or server call.
                if (String.IsNullOrEmpty(filename))
                {
                    return null;
                }

                // For example, folder "C:\R" and file "a.json" give "C:\R\a.json".
                var FilenameComplete = Basics.Wrapper.DirectoryWrapper.CreateFolderExistence() + "\\" + filename;
                
                var presetApiEntity = await ApiConnector.EditReport(filename, objectName, guid, FilenameComplete);
                
                if (presetApiEntity == null)
                {
                    return null;
                }

                var presetEntity = ReportRepository.GetByGuid(presetApiEntity.report_data.guid);

                // ReadAllText loads the whole file and throws if it is missing; the catch below
                // handles that.
                presetEntity.reportjson = File.ReadAllText(FilenameComplete);

                return null;
            }
            catch (Exception ex)
            {
                // Any exception shows its message, is logged, and yields null, the same as an
                // empty API result.
                ShowError(ex.Message);

                LoggerHelper.LogItemErrorException(tLogItemType.NoSpecialDetermination, _Logger, ex);
                return null;
            }
        }
    }
}
