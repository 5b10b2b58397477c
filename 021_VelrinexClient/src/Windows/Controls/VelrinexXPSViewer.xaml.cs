/*
 * Shows an XPS file in a DocumentViewer that is created in code and placed in GridMain, and offers
 * keyboard navigation and two PDF export actions. Assigning FileName drives the document's
 * lifecycle: a path opens the file read-only and hands its fixed document sequence to the viewer,
 * while an empty string detaches, closes and deletes it. Both save handlers set EncryptFile and
 * then share one export path through the desktop's print manager. Dispose tears down the document
 * and viewer itself and then assigns an empty FileName, which by that point only clears the stored
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexXPSViewer.xaml
    /// </summary>
    public partial class VelrinexXPSViewer : UserControl, IDisposable
    {
        /// <summary>
        /// Host desktop, which supplies the close action for Escape, the print manager, and the
        /// data table and archive table name that pick the PDF route.
        /// </summary>
        private readonly VelrinexDesktop desktop;
        private XpsDocument _xpsDoc;
        private DocumentViewer _docView;

        private string _fileName;
        /// <summary>
        /// Only the archive route in SaveAsPdfAsync passes this on. Both save handlers overwrite it
        /// just before exporting.
        /// </summary>
        private bool _encryptFile;

        public bool EncryptFile
        {
            get { return _encryptFile; }
            set
            {
                _encryptFile = value;
            }
        }

        private string _objectName;

        public string ObjectName
        {
            get { return _objectName; }
            set
            {
                _objectName = value;
            }
        }


        private List<string> _selectedGUIDS;

        public List<string> SelectedGUIDS
        {
            get { return _selectedGUIDS; }
            set { _selectedGUIDS = value; }
        }

        private List<UniqueFieldValues> _listUniqueFieldValues;

        public List<UniqueFieldValues> ListUniqueFieldValues
        {
            get { return _listUniqueFieldValues; }
            set { _listUniqueFieldValues = value; }
        }

        private string _printGuid;

        public string PrintGUID
        {
            get { return _printGuid; }
            set
            {
                _printGuid = value;
            }
        }

        private VelrinexBI _bi;

        public VelrinexBI BusinessIntelligence
        {
            get { return _bi; }
            set
            {
                _bi = value;
            }
        }

        private cOrderBy _orderBy;

        public cOrderBy OrderBy
        {
            get { return _orderBy; }
            set
            {
                _orderBy = value;
            }
        }

        /// <summary>
        /// The setter checks for string.Empty to choose between tearing down the current document
        /// and loading a new one.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Only the exact empty string starts a teardown. A null value is not treated as
                // empty and goes to the load branch.
                if (value == string.Empty)
                {
                    if (_docView != null)
                    {
                        // The viewer releases the document before the package is closed beneath
                        // it.
                        _docView.Document = null;
                    }

                    if (_xpsDoc != null)
                    {
                        Uri asyncUri;

                        try
                        {
                            // The Uri is read before Close so that its local path can still be
                            // used to delete the backing file afterwards.
                            asyncUri = _xpsDoc.Uri;
                            _xpsDoc.Close();
                            System.IO.File.Delete(asyncUri.LocalPath);
                            // Both the package's local path and the stored name are deleted. If
                            // any step throws, it is logged and the later steps are skipped, but
                            // _xpsDoc is still cleared below.
                            System.IO.File.Delete(_fileName);
                            PackageStore.RemovePackage(asyncUri);
                        }
                        catch (Exception ex)
                        {
                            this.LogError(ex, "Fehler beim Laden des Dokuments");
                        }

                        _xpsDoc = null;
                    }
                }
                else
                {
                    // Opens the file read-only and uses _docView, which the constructor creates.
                    _xpsDoc = new XpsDocument(value, FileAccess.Read);
                    _docView.Document = _xpsDoc.GetFixedDocumentSequence();
                }

                // This line runs only if neither branch threw, so a failed load keeps the previous
                // name.
                _fileName = value;
            }
        }

        public VelrinexXPSViewer(VelrinexDesktop desktop,IServerConnector connector, string objectName, string printGuid, List<string> selectedGuids, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy)
        {
            InitializeComponent();
            // Assigns the backing field directly, so the setter's teardown code does not run
            // before the viewer exists.
            this._fileName = string.Empty;

            this.ObjectName = objectName;

            this.SelectedGUIDS = selectedGuids;
            this.ListUniqueFieldValues = listUniqueFieldValues;
            this.OrderBy = orderBy;
            this.PrintGUID = printGuid;

            this.desktop = desktop;

            // Page borders are hidden, and the viewer is added to GridMain as a child.
            _docView = new DocumentViewer();
            _docView.ShowPageBorders = false;
            this.GridMain.Children.Add(_docView);

            // The shortcuts act only when no modifier key is held, so combinations such as
            // Ctrl+PageDown go to other handlers. Keys not listed here are not marked handled.
            KeyDown += async (a, b) =>
            {
                KeyEventArgs keyEventArgs = b;

                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    if ((keyEventArgs.Key == Key.Escape))
                    {
                        // The result of CloseElement is discarded, and the key is marked handled
                        // only after the await returns.
                        _ = await this.desktop.CloseElement(this, false, true);
                        keyEventArgs.Handled = true;
                    }
                    else if ((keyEventArgs.Key == Key.Add))
                    {
                        // Key.Add and Key.Subtract are the plus and minus keys on the numeric
                        // keypad.
                        _docView.IncreaseZoom();
                        keyEventArgs.Handled = true;
                    }
                    else if ((keyEventArgs.Key == Key.Subtract))
                    {
                        // Stops zooming out at the viewer's minimum zoom. At the minimum the key
                        // does nothing but is still marked handled.
                        if (_docView.CanDecreaseZoom)
                        {
                            _docView.DecreaseZoom();
                        }

                        keyEventArgs.Handled = true;
                    }
                    else if ((keyEventArgs.Key == Key.PageUp))
                    {
                        _docView.PreviousPage();
                        keyEventArgs.Handled = true;
                    }
                    else if ((keyEventArgs.Key == Key.PageDown))
                    {
                        _docView.NextPage();
                        keyEventArgs.Handled = true;
                    }
                }
            };

            // The menu headers are set from the resource file when the control is built.
            SaveAsXPS.Header = Properties.Resources.SaveAsXPS;
            SaveAsPDF.Header = Properties.Resources.SaveAsPDF;
            SaveAsUnsavePDF.Header = Properties.Resources.SaveAsUnsavePDF;
        }

        /// <summary>
        /// Picks the export route from the desktop's state. When there is a data table and a
        /// non-empty archive table name, the file is saved through SaveContentAsPdfAsync together
        /// with EncryptFile. Otherwise it is printed to PDF with fixed flags, and EncryptFile is
        /// not passed.
        /// </summary>
        private async Task SaveAsPdfAsync()
        {
            IServerConnectorDataTable dataTable = this.desktop.ServerConnectorDataTable;
            string archiveTableName = this.desktop.ArchiveTableName;

            if (dataTable != null && !string.IsNullOrEmpty(archiveTableName))
            {
                await this.desktop.PrintManager.SaveContentAsPdfAsync(this.FileName, archiveTableName, dataTable, this.EncryptFile);
            }
            else
            {
                await this.desktop.PrintManager.PrintContentAsync(this.FileName, Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager.PrintType.PDF, false, true);
            }
        }

        private async void SaveAsPDF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // For the encrypted variant, the flag is set on the instance before the shared
                // path reads it.
                this.EncryptFile = true;
                await SaveAsPdfAsync();
            }
            catch (Exception ex)
            {
                // The exception is caught here because an async void handler would otherwise raise
                // it on the dispatcher.
                this.Log(ex, null, false, LogLevel.Error, "");
            }
        }

        private async void SaveAsUnSavePDF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.EncryptFile = false;
                await SaveAsPdfAsync();
            }
            catch (Exception ex)
            {
                this.Log(ex, null, false, LogLevel.Error, "");
            }
        }

        /// <summary>
        /// Runs the same teardown as the empty FileName setter, plus forced garbage collections and
        /// removal of the viewer. A second call finds _docView null and only resets the name.
        /// </summary>
        public void Dispose()
        {
            if (_docView != null)
            {
                if (_docView.Document != null)
                {
                    _docView.Document = null;
                }

                if (this._xpsDoc != null)
                {
                    try
                    {
                        Uri asyncUri = this._xpsDoc.Uri;
                        this._xpsDoc.Close();
                        System.IO.File.Delete(asyncUri.LocalPath);
                        // Forces a collection between the two deletes. If any step in this block
                        // throws, control jumps to the log and the remaining steps are skipped.
                        GC.Collect();

                        System.IO.File.Delete(this._fileName);
                        PackageStore.RemovePackage(asyncUri);
                        GC.Collect();
                    }
                    catch (Exception ex)
                    {
                        this.LogError(ex, "Fehler beim Löschen des Dokuments");
                    }

                    this._xpsDoc = null;
                }

                // The viewer is detached from GridMain and dropped, so keyboard zoom and paging no
                // longer have a target.
                this.GridMain.Children.Remove(_docView);
                _docView = null;
            }

            // By this point _xpsDoc and _docView are null, so this assignment only resets the
            // stored name to empty.
            this.FileName = string.Empty;
        }
    }
}
