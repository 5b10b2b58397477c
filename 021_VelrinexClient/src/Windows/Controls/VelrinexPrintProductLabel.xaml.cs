/*
 * Builds a list of label entries from the shared product selection and prints labels for them with
 * one label design. Start stores the design GUID, copies and then clears ProductSelection, and
 * reads one row per selected GUID through the connector. For each row it finds, it adds a
 * VelrinexPrintProductLabelProduct to StackPanelEntries. A dispatcher timer then moves focus to
 * the first entry. The print button writes the design's stored text to a local file, collects each
 * entry's definition, quantity, colour and size, hands them to VelrinexListLabel and closes the
 * control through Desktop. Connector, ActiveObjectName and Desktop must be set before Start or any
 * key or button event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexPrintProductLabel.xaml
    /// </summary>
    public partial class VelrinexPrintProductLabel : UserControl, IPluginObject, IDisposable, IDesktopUserControl
    {
        public bool IsCloseable => true;

        /// <summary>
        /// Set by Start and read by the print button, both as the filter value for the design
        /// lookup and as the base of the local file name; empty until Start runs.
        /// </summary>
        string _DesignGuid = string.Empty;
        /// <summary>
        /// Created on the first loop pass in Start and reused after that; Dispose stops it and
        /// detaches the handler.
        /// </summary>
        System.Windows.Threading.DispatcherTimer TimerFocus = null;

        string _ActiveObjectName = string.Empty;

        public string ActiveObjectName
        {
            get { return _ActiveObjectName; }
            set
            {
                _ActiveObjectName = value;
            }
        }

        /// <summary>
        /// Start replaces the whole list with a copy of ProductSelection.SelectedGuids rather than
        /// adding to it.
        /// </summary>
        List<string> _SelectedGUIDS = new List<string>();

        public List<string> SelectedGUIDS
        {
            get { return _SelectedGUIDS; }
            set { _SelectedGUIDS = value; }
        }

        public VelrinexPrintProductLabel()
        {
            InitializeComponent();

            this.KeyDown += VelrinexPrintProductLabel_KeyDown;
        }

        VelrinexDesktop mDesktop = null;

        public VelrinexDesktop Desktop
        {
            get
            {
                return mDesktop;
            }
            set
            {
                mDesktop = value;
                
            }
        }

        /// <summary>
        /// Called from the focus timer after Start has filled the panel; returns without effect
        /// while the panel is still empty.
        /// </summary>
        public void Focus()
        {
            if (StackPanelEntries.Children.Count <= 0)
            {
                return;
            }

            // Only the first child gets focus; if it is not a VelrinexPrintProductLabelProduct,
            // nothing is focused.
            VelrinexPrintProductLabelProduct epp = StackPanelEntries.Children[0] as VelrinexPrintProductLabelProduct;
            if(epp == null)
            {
                return;
            }

            epp.Focus();
        }

        IServerConnector mConnector = null;

        public IServerConnector Connector
        {
            get
            {
                return mConnector;
            }
            set
            {
                mConnector = value;

            }
        }

        bool _Default = false;

        public bool Default
        {
            get { return _Default; }
            set
            {
                _Default = value;
                
            }
        }

        public async Task DoEvent(IEvent @event)
        {
            return;
        }

        IEvents _Events = null;

        public IEvents Events
        {
            get { return _Events; }
            set 
            {
                _Events = value;
            }
        }

        public void Init(IServerConnector connector)
        {
            return;
        }

        private async void VelrinexPrintProductLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }

            // Escape closes the control through Desktop, so Desktop must be set before the control
            // can receive keys.
            await this.Desktop.CloseElement(this, false, true);
        }

        public async Task Start(string designGuid)
        {
            this._DesignGuid = designGuid;

            StackPanelEntries.Children.Clear();

            try
            {
                // This field list is used only to check for the two quantity fields; the list
                // fetched again below without the false argument decides which optional colour and
                // size fields are read.
                cFields fd = await this.Connector.GetObjectFields(this.ActiveObjectName, false);

                bool isBaseFieldsAvailable = fd.Any(ff => string.Equals(ff.Key, "f8c6b7a9d0e14f2a3b4c5d6e7f809102", StringComparison.OrdinalIgnoreCase));
                bool isSubFieldsAvailable = fd.Any(ff => string.Equals(ff.Key, "09d7c8b0e1f24a3b4c5d6e7f80910213", StringComparison.OrdinalIgnoreCase));

                // The shared ProductSelection is copied into this control and then cleared, so the
                // selection is used by one panel only. Calling Start again replaces the GUIDs
                // already held with the current selection.
                this.SelectedGUIDS = new List<string>(ProductSelection.SelectedGuids);
                ProductSelection.Clear();

                cFields availableFields = await this.Connector.GetObjectFields(this.ActiveObjectName);

                foreach (string guid in this.SelectedGUIDS)
                {
                    cFilter filter = new cFilter();
                    // Each selected GUID is matched against the same key field that the print
                    // button uses to look up the design row.
                    filter.Comparisons.Add(new cFilterComparison("1d8e4c2f0b5a4f3c9e7b6d4a2f1c0b98", eFieldComparison.Equal, guid));

                    bool isPrintLabels = string.Equals(this.ActiveObjectName, "PrintLabels", StringComparison.OrdinalIgnoreCase);

                    cFieldNames fldsToRead = new cFieldNames();
                    if (isPrintLabels)
                    {
                        fldsToRead.Add("c839f7d4b06f44e74826b8f5d4c1b043");
                        fldsToRead.Add("d94a08e5c17045f85937c906e5d2c154");
                        fldsToRead.Add("ea5b19f6d28146096a48da17f6e3d265");
                    }
                    else
                    {
                        fldsToRead.Add("b728e6c3af5e43d63715a7e4c3b0af32");
                        fldsToRead.Add("9506c4a18d3c41b415f3e5c2a19e8d10");
                        fldsToRead.Add("a617d5b29e4d42c52604f6d3b2af9e21");

                        // Optional fields are requested only when the object defines them, and the
                        // reads further down are guarded by the same ContainsKey checks, so an
                        // object without them still loads.
                        if (availableFields.ContainsKey("73e4a28f6b1a4f92f3d1c3a08f7c6bfe"))
                        {
                            fldsToRead.Add("73e4a28f6b1a4f92f3d1c3a08f7c6bfe");
                        }

                        if (availableFields.ContainsKey("84f5b3907c2b40a304e2d4b1908d7c0f"))
                        {
                            fldsToRead.Add("84f5b3907c2b40a304e2d4b1908d7c0f");
                        }
                    }

                    // The quantity fields are added to the read list for both object kinds
                    // whenever the object has them.
                    if (isBaseFieldsAvailable)
                    {
                        fldsToRead.Add("f8c6b7a9d0e14f2a3b4c5d6e7f809102");
                    }

                    if (isSubFieldsAvailable)
                    {
                        fldsToRead.Add("09d7c8b0e1f24a3b4c5d6e7f80910213");
                    }

                    ServerConnectorDataTable sdt = new ServerConnectorDataTable(this.Connector, this.ActiveObjectName, fldsToRead);

                    await sdt.Open(filter, null);

                    // A selected GUID with no matching row is skipped without a message, so the
                    // panel can hold fewer entries than SelectedGUIDS.
                    if (sdt.RowCount > 0)
                    {
                        VelrinexPrintProductLabelProduct epp = new VelrinexPrintProductLabelProduct();

                        // Quantity comes from the first field found in this order: the base field,
                        // then the sub field, then for PrintLabels its third field, else 1.
                        // Math.Round to zero places uses banker's rounding, so 2.5 becomes 2 and
                        // 3.7 becomes 4.
                        if (isBaseFieldsAvailable)
                        {
                            epp.Value = Convert.ToInt32(Math.Round(Convert.ToDouble(sdt.Item("f8c6b7a9d0e14f2a3b4c5d6e7f809102")), 0));
                        }
                        else if (isSubFieldsAvailable)
                        {
                            epp.Value = Convert.ToInt32(Math.Round(Convert.ToDouble(sdt.Item("09d7c8b0e1f24a3b4c5d6e7f80910213")), 0));
                        }
                        else
                        {
                            epp.Value = isPrintLabels ? Convert.ToInt32(Math.Round(Convert.ToDouble(sdt.Item("ea5b19f6d28146096a48da17f6e3d265")), 0)) : 1;
                        }

                        if (availableFields.ContainsKey("73e4a28f6b1a4f92f3d1c3a08f7c6bfe"))
                        {
                            epp.Color = sdt.Item("73e4a28f6b1a4f92f3d1c3a08f7c6bfe").ToString();
                        }

                        if (availableFields.ContainsKey("84f5b3907c2b40a304e2d4b1908d7c0f"))
                        {
                            epp.Size = sdt.Item("84f5b3907c2b40a304e2d4b1908d7c0f").ToString();
                        }

                        if (isPrintLabels)
                        {
                            // Infotext joins two of the row's values with a fixed separator string
                            // between them.
                            epp.Infotext = string.Concat(sdt.Item("c839f7d4b06f44e74826b8f5d4c1b043").ToString(), "fb6c2a07e39247107b59eb28a7f4e376", sdt.Item("d94a08e5c17045f85937c906e5d2c154").ToString());
                        }
                        else
                        {
                            epp.Infotext = string.Concat(sdt.Item("9506c4a18d3c41b415f3e5c2a19e8d10").ToString(), "fb6c2a07e39247107b59eb28a7f4e376", sdt.Item("a617d5b29e4d42c52604f6d3b2af9e21").ToString());
                        }

                        epp.Margin = new Thickness(10, 3, 0, 0);
                        // Definition later becomes LabelQuantity.GUID when printing: the selected
                        // GUID itself for PrintLabels, otherwise the value of the first field
                        // read.
                        epp.Definition = isPrintLabels ? guid : sdt.Item("b728e6c3af5e43d63715a7e4c3b0af32").ToString();

                        StackPanelEntries.Children.Add(epp);
                    }

                    // The timer is created once and restarted on every loop pass. Its interval is
                    // 300 ticks, which is 30 microseconds, so it fires on an early dispatcher
                    // pass. With an empty selection it is never started.
                    if (TimerFocus == null)
                    {
                        TimerFocus = new System.Windows.Threading.DispatcherTimer();
                        TimerFocus.Tick += TimerFocus_Tick;
                        TimerFocus.Interval = new TimeSpan(300);
                    }

                    TimerFocus.Start();
                }
            }
            catch(Exception ex)
            {
                // Any failure ends the loop and is logged; entries added before the failure stay
                // in the panel.
                this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, "0c7d3b18f4a348218c6afc39b805f487");
            }
        }

        private void TimerFocus_Tick(object sender, EventArgs e)
        {
            // Stopping first means focus is set once per start of the timer, not repeatedly.
            TimerFocus?.Stop();
            Focus();
        }

        private async void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cFieldNames fldsToRead = new cFieldNames();
                fldsToRead.Add("0c7d3b1e9a4f4e2b8d6a5c3f1e0b9a87");

                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("1d8e4c2f0b5a4f3c9e7b6d4a2f1c0b98", eFieldComparison.Equal, _DesignGuid));

                ServerConnectorDataTable sdt = new ServerConnectorDataTable(this.Connector, "2e9f5d3a1c6b4a4dae8c7e5b3a2d1ca9", fldsToRead);

                await sdt.Open(filter, null);

                if (sdt.RowCount > 0)
                {
                    // A relative name, so GetFullPath resolves it against the current working
                    // directory.
                    string fileName = System.IO.Path.GetFullPath(string.Concat(_DesignGuid, "3fa06e4b2d7c4b5ebf9d8f6c4b3e2dba"));

                    try
                    {
                        if (System.IO.File.Exists(fileName))
                        {
                            System.IO.File.Delete(fileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is only logged and the method goes on to write the file.
                        this.LogError(ex, "40b17f5c3e8d4c6fc0ae907d5c4f3ecb");
                    }

                    // When the design has no matching row, no file is written and printing still
                    // goes ahead.
                    System.IO.File.WriteAllText(fileName, sdt.Item("0c7d3b1e9a4f4e2b8d6a5c3f1e0b9a87").ToString(), Encoding.UTF8);
                }

                // Cast throws if the stack panel holds any other kind of child. Every child added
                // in Start is a VelrinexPrintProductLabelProduct.
                List<VelrinexListLabel.LabelQuantity> quantities = StackPanelEntries.Children.Cast<VelrinexPrintProductLabelProduct>().Select(epp => new VelrinexListLabel.LabelQuantity()
                {
                    GUID = Convert.ToString(epp.Definition),
                    Quantity = epp.Value,
                    Color = epp.Color,
                    Size = epp.Size
                }).ToList();

                VelrinexListLabel mll = new VelrinexListLabel(this.Connector);

                try
                {
                    await mll.PrintLabels("PrintLabels", _DesignGuid, quantities, null);
                }
                finally
                {
                    // Runs even if PrintLabels throws. The control is disposed and closed first,
                    // and the exception then reaches the outer catch, which logs it and shows the
                    // error message after the control has closed.
                    mll.Dispose();

                    await this.Desktop.CloseElement(this, false, true);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "40b17f5c3e8d4c6fc0ae907d5c4f3ecb");

                // The message is the ErrorPrinting resource text followed directly by the
                // exception message.
                VelrinexMessageBox.Show(string.Concat(Properties.Resources.ErrorPrinting, ex.Message), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }

        public void Dispose()
        {
            // A second call returns here because the first call set the timer field to null.
            if (TimerFocus == null)
                return;

            TimerFocus.Stop();
            TimerFocus.Tick -= TimerFocus_Tick;
            TimerFocus = null;
        }
    }
}
