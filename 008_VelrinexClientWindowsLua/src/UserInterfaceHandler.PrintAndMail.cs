using Velrinex.Client.Common.Lua;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;
using Velrinex.Client.Windows.Lua.Controls;
using Velrinex.Database;
using Newtonsoft.Json;
using NLua;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Windows.Lua
{
    #region class UserInterfaceHandler
    /// <summary>
    /// Implements the user interface functions for lua scripts.
    /// </summary>
    public partial class UserInterfaceHandler : IUserInterface
    {
        /// <summary>
        /// This method outputs a dialog form to the user, where he can choose from several given options.
        /// </summary>
        /// <param name="title">The title of the box that is being shown in the UI.</param>
        /// <param name="possibilities">All possible options.</param>
        /// <returns>1-based index of selected option. If selectionbox was cancelled, this is -1.</returns>
        public int Select(string title, object possibilities, int cancelIndex = -1)
        {
            List<string> tmpPossibilities = new List<string>();
            LuaTable tmpLuaTable = possibilities as LuaTable;

            // Anything other than a LuaTable leaves the option list empty, and the dialog opens
            // with no choices.
            if(tmpLuaTable != null)
            {
                // convert luatable contents into array of objects
                object[] tmpArrayPossibilities = new object[tmpLuaTable.Values.Count];
                
                foreach(KeyValuePair<object, object> tmpKeyValuePair in tmpLuaTable)
                {
                    // Lua sequences use 1-based long keys, so key k lands in slot k-1. The table
                    // must hold only the integer keys 1..n: any other key fails the cast or falls
                    // outside the array.
                    tmpArrayPossibilities[(long)tmpKeyValuePair.Key - 1] = tmpKeyValuePair.Value;
                }

                for(int i = 0; i < tmpArrayPossibilities.Length; i++)
                {
                    object tmpPossibility = tmpArrayPossibilities[i];

                    // A nested array is flattened into the option list, so one table entry can add
                    // several options in order.
                    if (tmpPossibility is object[])
                    {
                        tmpPossibilities.AddRange((tmpPossibility as object[]).Select(x => x.ToString()));

                        continue;
                    }

                    tmpPossibilities.Add(tmpPossibility.ToString());
                }
            }

            WindowSelectionBoxInput tmpInput = new WindowSelectionBoxInput(String.Empty, title, tmpPossibilities);

            // ShowDialog blocks the calling thread until the user closes the box.
            tmpInput.ShowDialog();

            // The dialog's SelectedValue is shifted down by one before it is returned. For
            // example, a SelectedValue of 3 returns 2.
            return tmpInput.SelectedItemIndex - 1;
        }

        #region void StartLoading()
        /// <summary>
        /// StartLoading() <br></br>
        /// <br></br>
        /// This function starts the loading screen. A loading screen can be woken up with this function and closed with the CloseLoading() method.
        /// </summary>
        [Obsolete("This function is obsolete and it will be removed in a future release. Use ShowLoadingIndicator instead.")]
        public void StartLoading()
        {
            // The loading indicator is shown through the main window's own interface, not by
            // touching the window directly.
            (Application.Current.MainWindow as Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2)?.ShowLoadingWindow();
        }
        #endregion //void StartLoading()


        #region void Warning(String title, String message)
        /// <summary> 
        /// Warning(String title, String message) <br></br> 
        /// <br></br>
        /// This function opens a warning window with the given message.
        /// </summary>
        public void Warning(string title, string message)
        {
            // Dispatcher.Invoke runs the message box on the UI thread, so scripts can call this
            // from a worker thread. The call blocks until the user clicks OK.
            Application.Current.Dispatcher.Invoke(new Action(() => MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning)));
        }
        #endregion //void Warning(String title, String message)

        #region void Deserialize(String json)
        /// <summary>
        /// Deserialize(String json) <br></br>
        /// <br></br>
        /// This function deserializes the given Json string and opens a warning window  
        /// with the deserialized Json string as a message.
        /// </summary>
        public void Deserialize(string json)
        {
            // The payload is shown through its ToString, so the text reflects however
            // DeserializedPayload formats itself.
            var tmpDeserializedPayload = JsonConvert.DeserializeObject<DeserializedPayload>(json);
            this.Warning("Debug JSON deserialisiert", tmpDeserializedPayload.ToString());
        }
        #endregion //void Deserialize(String json)

        #region void SendMail(ILuaEngine engine, Object mailParameters, bool display = true)
        /// <summary>
        /// This function sends an email using the specified parameters.
        /// </summary>
        /// <param name="engine">Current lua engine</param>
        public Task<object> SendMail(ILuaEngine engine, object mailParameters, bool display = true)
        {
            // The mail work runs on the thread pool. The caller gets the task back at once and can
            // await the result of SendMailInternal.
            var task = new Task<object>(() => this.SendMailInternal(engine, mailParameters, display));
            task.Start();
            return task;
        }
        #endregion //void SendMail(ILuaEngine engine, Object mailParameters, bool display = true)

        /// <summary>
        /// Builds the mail from the script's table (To as a text or a table of addresses, Subject,
        /// Body, AdditionalAttachments with a Path each) and hands it to the mail client the local
        /// settings name (EMail.SendMailWithEmailClient): with display the client shows it for
        /// editing, otherwise it sends it. Returns null: the mail client reports no result.
        /// </summary>
        private object SendMailInternal(ILuaEngine engine, object mailParameters, bool display)
        {
            if (!LuaEngine.IsLuaTable(mailParameters))
                return null;

            ILuaTable mailTable = LuaEngine.ConvertToILuaTable(mailParameters);
            object toValue = mailTable["To"];
            // Several addresses are joined with ';', as a mail client's address line takes them.
            string to = LuaEngine.IsLuaTable(toValue)
                ? string.Join(";", LuaEngine.ConvertToILuaTable(toValue).Values.Select(Convert.ToString))
                : Convert.ToString(toValue);
            string subject = Convert.ToString(mailTable["Subject"]);
            string body = Convert.ToString(mailTable["Body"]);

            List<string> files = new List<string>();
            object attachments = mailTable["AdditionalAttachments"];
            if (LuaEngine.IsLuaTable(attachments))
            {
                foreach (object attachment in LuaEngine.ConvertToILuaTable(attachments).Values)
                {
                    if (LuaEngine.IsLuaTable(attachment))
                        files.Add(Convert.ToString(LuaEngine.ConvertToILuaTable(attachment)["Path"]));
                }
            }

            // SendMail runs this on the thread pool; the mail client and its messages need the UI
            // thread.
            Application.Current.Dispatcher.Invoke(() =>
                Velrinex.Client.Windows.Basics.Mail.EMail.SendMailWithEmailClient(subject, body, to, files, false, display));
            return null;
        }



        #region ILuaTask OpenListAsync(String databaseName, Object filter, bool openNewTab, string caption = null)
        #region ILuaTask OpenListAsync(String databaseName, String listDesignName, Object variables, bool openNewTab, string caption = null)
        /// <summary>
        /// This function opens a list. The name of the list to be referenced is databaseName.
        /// </summary>
        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, object filter, bool openNewTab, string caption = null)
        {
            return this.OpenListAsync(engine, databaseName, filter, caption);
        }

        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, string listDesignName, object variables, bool openNewTab, string caption = null)
        {
            return this.OpenListAsync(engine, databaseName, listDesignName, variables, caption);
        }
        #endregion //ILuaTask OpenListAsync(String databaseName, String listDesignName, Object variables, bool openNewTab, string caption = null)

        public ILuaTask OpenListAsync(ILuaEngine engine, string databaseName, bool openNewTab, string caption = null)
        {
            return this.OpenListAsync(engine, databaseName, caption);
        }

        #endregion //ILuaTask OpenListAsync(String databaseName, Object filter, bool openNewTab, string caption = null)

        #region void OpenList(ILuaEngine engine, String databaseName, Object filter, bool openNewTab, string caption = null)
        #region void OpenList(ILuaEngine engine, String databaseName, String listDesignName, Object variables, bool openNewTab, string caption = null)
        /// <summary>
        /// This function opens a list. The name of the list to be referenced is databaseName.
        /// </summary>
        public object OpenList(ILuaEngine engine, string databaseName, object filter, bool openNewTab, string caption = null)
        {
            return this.OpenList(engine, databaseName, filter, caption);
        }

        public object OpenList(ILuaEngine engine, string databaseName, string listDesignName, object variables, bool openNewTab, string caption = null)
        {
            return this.OpenList(engine, databaseName, listDesignName, variables, caption);
        }
        #endregion //void OpenList(ILuaEngine engine, String databaseName, String listDesignName, Object variables, bool openNewTab, string caption = null)

        public object OpenList(ILuaEngine engine, string databaseName, bool openNewTab, string caption = null)
        {
            return this.OpenList(engine, databaseName, caption);
        }
        #endregion //void OpenList(ILuaEngine engine, String databaseName, Object filter, bool openNewTab, string caption = null)

        #region IRadioComboBox CreateRadioComboBox(ILuaEngine engine)
        #region IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource)
        #region IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem)
        #region IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem, string nullValue)
        /// <summary>
        /// Each shorter overload passes null for the omitted arguments and ends in the
        /// four-argument version.
        /// </summary>
        public virtual IRadioComboBox CreateRadioComboBox( ILuaEngine engine )
        {
            return this.CreateRadioComboBox( engine, null );
        }

        public virtual IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource)
        {
            return this.CreateRadioComboBox(engine, itemsSource, null );
        }

        public virtual IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem)
        {
            return this.CreateRadioComboBox(engine, itemsSource, selectedItem, null);
        }

        public virtual IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem, string nullValue)
        {
            IRadioComboBox result = null;

            // WPF controls belong to the thread that created them, so the combo box is built on
            // the UI thread. Invoke blocks until the lambda has run, so result is set before it is
            // returned.
            Application.Current.Dispatcher.Invoke(() =>
            {
                result = new LuaRadioComboBox(engine)
                {
                    ItemsSource = itemsSource,
                    SelectedItem = selectedItem,
                    NullText = nullValue
                };
            });

            return result;
        }
        #endregion //IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem, string nullValue)
        #endregion //IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource, object selectedItem)
        #endregion //IRadioComboBox CreateRadioComboBox(ILuaEngine engine, object itemsSource)
        #endregion //IRadioComboBox CreateRadioComboBox(ILuaEngine engine)

        #region String ReadBarCode()
        /// <summary>
        /// The function ReadBarcode() reads a barcode and returns it as a string.
        /// </summary>
        public string ReadBarCode()
        {
            return null;
        }
        #endregion //String ReadBarCode()

        #region ISignaturePad CreateSignaturePad(ILuaEngine engine)
        public virtual ISignaturePad CreateSignaturePad(ILuaEngine engine)
        {
            return new LuaSignaturePad(engine);
        }
        #endregion //ISignaturePad CreateSignaturePad(ILuaEngine engine)

        #region void Print(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount)
        #region void Print(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount, Object additionalVariables)
        /// <summary>
        /// Print Report
        /// </summary>
        public void Print(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, string printer, string printerSlot, int copyCount)
        {
            // Delegates with no additional variables, so the design receives an empty variable
            // dictionary.
            this.Print(engine, objectName, designGuid, guids, bLabel, printer, printerSlot, copyCount, null);
        }

        /// <summary>
        /// This function prints guids of the desired object. These guids can either be placed separately or as an array when the function is called.
        /// </summary>
        /// <param name="engine">Current LuaEngine</param>
        /// <param name="objectName">The desired object name.</param>
        /// <param name="designGuid">The name of the desired form, i.e. the form to be printed, e.g. "Default".</param>
        /// <param name="guids">The ID numbers of the data records to be printed. Can either be as individual parameters or as an array with {guid1, guid2 ...}.</param>
        /// <param name="bLabel">Parameter to control whether the printout is done via the report editor (false) or via the label editor (true).</param>
        /// <param name="printer">Printer to which the print job should be sent.</param>
        /// <param name="printerSlot">The desired paper chute of the printer, e.g. "Tray1".</param>
        /// <param name="copyCount">Number of copies</param>
        /// <param name="additionalVariables">
        /// List of variables which will be available in the print design.
        /// </param>
        public void Print(ILuaEngine engine, String objectName, String designGuid, Object guids, Boolean bLabel, String printer, String printerSlot, int copyCount, object additionalVariables)
        {
            // Only a concrete LuaEngine carries the connector that printing needs. For any other
            // engine nothing is printed and no error is raised.
            LuaEngine tmpEngine = engine as LuaEngine;

            if (tmpEngine == null)
            {
                return;
            }

            Dictionary<string, object> tmpAdditionalVariables = new Dictionary<string, object>();

            // Each value of additionalVariables is expected to be a table of the form {name,
            // value}.
            if(additionalVariables != null)
            {
                ILuaTable tmpAdditionalVariablesLuaTable = LuaEngine.ConvertToILuaTable(additionalVariables);

                if (tmpAdditionalVariablesLuaTable != null && tmpAdditionalVariablesLuaTable.Keys.Count > 0)
                {
                    // Values that are not tables, or whose first element is not a string, are
                    // skipped without notice.
                    IEnumerable<ILuaTable> tmpILuaTables = ((IEnumerable<object>)tmpAdditionalVariablesLuaTable.Values).Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(x => x[(object)1] is string);

                    foreach(ILuaTable tmpLuaTable in tmpILuaTables)
                    {
                        // Dictionary.Add throws ArgumentException if two entries use the same
                        // name, so variable names must be unique.
                        tmpAdditionalVariables.Add(tmpLuaTable[(object)1] as string, tmpLuaTable[(object)2]);
                    }
                }
            }

            PrinterSettings tmpPrinterSettings = new PrinterSettings();

            // An unknown or null printer name leaves PrinterSettings on the system default
            // printer.
            if (PrinterSettings.InstalledPrinters.Cast<string>().Any(x => x == printer))
            {
                tmpPrinterSettings.PrinterName = printer;
            }

            // The page settings are built from tmpPrinterSettings, so they must be created after
            // the printer name is chosen.
            PageSettings TmpPageSettings = new PageSettings(tmpPrinterSettings);
            // SingleOrDefault throws if the printer reports two paper sources with the same name.
            // If no source matches, the page keeps the printer's default tray.
            PaperSource tmpPaperSource = tmpPrinterSettings.PaperSources.Cast<PaperSource>().SingleOrDefault(x => x.SourceName == printerSlot);

            if (tmpPaperSource != null)
            {
                TmpPageSettings.PaperSource = tmpPaperSource;
            }

            cFields tmpFields = new cFields();
            LuaTable tmpGuidsLuaTable = guids as LuaTable;

            // With no guids, or a non-table value, the method returns before loading any design,
            // so nothing is printed.
            if (tmpGuidsLuaTable == null || tmpGuidsLuaTable.Values.Count == 0)
            {
                return;
            }

            // Only string values become guid filters; values of any other type are dropped. Each
            // remaining value filters on the field named "guid".
            List<UniqueFieldValues> tmpUniqueFieldValues = tmpGuidsLuaTable.Values.OfType<string>().Select(x => new UniqueFieldValues() { FieldName = "guid", Value = x }).ToList();

            // For example, objectName "Order", designGuid "Default" and bLabel true give
            // "Order_Default_label".
            String tmpDesignName = String.Format("{0}_{1}_{2}", objectName, designGuid, bLabel ? "label" : "document");

            // Wait blocks until the design has been fetched, so it is in place before List & Label
            // is configured.
            DesktopPrintManager.GetPrintDesign(designGuid, false, tmpEngine.Connector, tmpDesignName).Wait();

            using (VelrinexListLabel tmpVelrinexListLabel = new VelrinexListLabel(tmpEngine.Connector))
            {
                // Wait keeps the using block open until configuration has finished, so the List &
                // Label instance is not disposed while it is still in use.
                tmpVelrinexListLabel.Print(objectName, designGuid, tmpUniqueFieldValues, null, new cOrderBy(), true, bLabel, true, tmpPrinterSettings, TmpPageSettings, tmpFields, tmpAdditionalVariables, null).Wait();
            }
        }
        #endregion //void Print(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount, Object additionalVariables)
        #endregion //void Print(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount)

        #region ILuaTask PrintAsync(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount)
        /// <summary>
        /// This function prints guids of the desired object. These guids can either be placed separately or as an array when the function is called.
        /// The function works asynchronous and returns a task which can be monitored with the Lua class Task.
        /// </summary>
        /// <param name="engine">Current LuaEngine</param>
        /// <param name="objectName">The desired object name.</param>
        /// <param name="designGuid">The name of the desired form, i.e. the form to be printed, e.g. "Default".</param>
        /// <param name="guids">The ID numbers of the data records to be printed. Can either be as individual parameters or as an array with {guid1, guid2 ...}.</param>
        /// <param name="bLabel">Parameter to control whether the printout is done via the report editor (false) or via the label editor (true).</param>
        /// <param name="printer">Printer to which the print job should be sent.</param>
        /// <param name="printerSlot">The desired paper chute of the printer, e.g. "Tray1".</param>
        /// <param name="copyCount">Number of copies</param>
        public LuaTask PrintAsync(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, string printer, string printerSlot, int copyCount)
        {
            // Runs the synchronous Print with null additional variables on a pool thread and hands
            // the script a task for it.
            return LuaTask.RunAsLuaTask(Task.Run(() => this.Print(engine, objectName, designGuid, guids, bLabel, printer, printerSlot, copyCount, null)), engine as LuaEngine);
        }
        #endregion //ILuaTask PrintAsync(ILuaEngine engine, String objectName, String designGuid, Object guids, bool bLabel, String printer, String printerSlot, int copyCount)

        /// <summary>
        /// These are data contract shapes. Each member is serialized under its property name.
        /// </summary>
        [DataContract]
        private class DataItem
        {
            [DataMember]
            public string Label { get => labelValue; set => labelValue = value; } private string labelValue;
        }

        [DataContract]
        private class DeserializedPayload
        {
            [DataMember]
            public string Text { get => textValue; set => textValue = value; } private string textValue;
            [DataMember]
            public double Amount { get => amountValue; set => amountValue = value; } private double amountValue;
            [DataMember]
            public DateTime DateTimeValue { get => timestampValue; set => timestampValue = value; } private DateTime timestampValue;
            [DataMember]
            public IEnumerable<DataItem> Items { get => itemList; set => itemList = value; } private IEnumerable<DataItem> itemList;
        }
    }
    #endregion //class UserInterfaceHandler
}
