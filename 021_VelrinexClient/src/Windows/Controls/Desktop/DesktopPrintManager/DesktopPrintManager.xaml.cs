/*
 * Two open-file-dialog OK handlers load a design file's text and import it into the design store
 * under the current design path, one as the list design and one as the label design. Each clears
 * Store and the stored label listing design before reading the file with Encoding.Default. If the
 * import returns false, the user is asked whether to overwrite, and only a Yes calls
 * OverwriteDesignAsync.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Windows.Basics.Printing;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        /// <summary>
        /// Being async void, any exception would escape to the dispatcher instead of a caller, so
        /// the whole body sits in a try/catch; e is never read, so the dialog is never cancelled.
        /// </summary>
        private async void ListDesignFileOk(object sender, CancelEventArgs e)
        {
            try
            {
                OpenFileDialog s = sender as OpenFileDialog;
                string currentFileName = s?.FileName;

                // The null check covers a sender that is not an OpenFileDialog, since the as cast
                // then yields null.
                if (currentFileName != null && currentFileName.Length > 0)
                {
                    // Both caches are cleared before the file is read, so they stay cleared even
                    // if the file is empty or the import is declined.
                    Store.Clear();
                    VelrinexListLabelMemoryStorage.LabelListingStoredDesign.Clear();

                    //xaml
                    var designAsText = File.ReadAllText(currentFileName, Encoding.Default);

                    if (designAsText.Length > 0)
                    {
                        var designPath = CurrentDesignPath;

                        // Short-circuit order matters: an empty path skips everything, a true
                        // import result skips the prompt, and the prompt appears only after a
                        // false result.
                        if (designPath.Length > 0
                            && !await DesignStore.ImportDesignAsync(currentPrintObject.Type, true, designPath,
                                ListDesignName, designAsText)
                            && Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(PrintTexts.OverwriteDesignQuestion,
                                MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
                        {
                            await DesignStore.OverwriteDesignAsync(currentPrintObject.Type, true, designPath,
                                ListDesignName, designAsText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown.
                this.LogError(ex, ex.Message);
            }
        }

        private async void LabelDesignFileOk(object sender, CancelEventArgs e)
        {
            try
            {
                OpenFileDialog s = sender as OpenFileDialog;

                // A sender that is not an OpenFileDialog skips the whole handler.
                if (s != null)
                {
                    string currentFileName = s.FileName;

                    if (currentFileName.Length > 0)
                    {
                        Store.Clear();
                        VelrinexListLabelMemoryStorage.LabelListingStoredDesign.Clear();

                        //xaml
                        var designAsText = File.ReadAllText(currentFileName, Encoding.Default);

                        if (designAsText.Length > 0)
                        {
                            var designPath = CurrentDesignPath;

                            // Same import-then-ask chain as the list handler, but stored under
                            // LabelDesignName.
                            if (designPath.Length > 0
                                && !await DesignStore.ImportDesignAsync(currentPrintObject.Type, true, designPath,
                                    LabelDesignName, designAsText)
                                && Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(PrintTexts.OverwriteDesignQuestion,
                                    MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
                            {
                                await DesignStore.OverwriteDesignAsync(currentPrintObject.Type, true, designPath,
                                    LabelDesignName, designAsText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, ex.Message);
            }
        }
    }
}
