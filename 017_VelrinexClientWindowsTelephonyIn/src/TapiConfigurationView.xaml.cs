/*
 * WPF dialog for choosing a TAPI line and whether to connect it. On construction it lists the
 * lines with Speech or Voice bearer mode, preselects the line and checkbox from Repository.Read,
 * and shows the current connection state. Save persists the choice first. Only after a successful
 * save does it open the line through NTapi.InitTapiLine or close it through CloseTapiLine. A
 * failed init calls DeInit, and the dialog closes in both cases.
 */
using JulMar.Atapi;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    /// <summary>
    /// Interaction logic for TapiConfigurationView.xaml
    /// </summary>
    public partial class TapiConfigurationView : Window
    {
        private readonly Repository _repository;
        private readonly NTapi _nTapi;

        public TapiConfigurationView(Repository repository, NTapi nTapi)
        {
            InitializeComponent();
            _repository = repository;
            _nTapi = nTapi;

            Init();
        }

        private void Init()
        {
            var lines = CollectLines(_nTapi.GetTapiLines());
            ShowLinesInUi(lines);
            var configuration = _repository.Read();
            SelectConfiguredLine(configuration.TapiLine);
            SetActive(configuration.Active);

            SetConnectedState();
        }

        private Dictionary<string, string> CollectLines(IReadOnlyList<TapiLine> tapiLines)
        {
            var retVal = new Dictionary<string, string>();
            foreach (var line in tapiLines)
            {
                // Dictionary.Add throws on a duplicate key, which arises only when two lines share
                // permanent id, name and bearer modes.
                if (TapiLineServices.HasRequiredCapabilities(line))
                    retVal.Add(TapiLineServices.CreateKey(line), CreateValue(line));
            }

            return retVal;
        }

        private string CreateValue(TapiLine line)
        {
            // This "id: name" text is what gets saved as the configured line and what
            // SelectConfiguredLine matches against. The key, which adds the bearer modes, is only
            // displayed.
            return line.PermanentId.ToString() + ": " + line.Name;
        }

        private void ShowLinesInUi(Dictionary<string, string> lines)
        {
            cmbLines.ItemsSource = lines;
            // The items are KeyValuePairs, so the combo box shows the Key text while SelectedValue
            // yields the Value string that is stored.
            cmbLines.DisplayMemberPath = "Key";
            cmbLines.SelectedValuePath = "Value";
        }

        private void SelectConfiguredLine(string tapiLine)
        {
            // A saved value not among the items, such as an empty string, leaves the combo box
            // without a selection.
            cmbLines.SelectedValue = tapiLine;
        }

        private void SetActive(bool active)
        {
            chkConnect.IsChecked = active;
        }

        private void SetConnectedState()
        {
            lblState.Content = $"Verbunden: {_nTapi.IsCurrentTapiLineConnected()}";
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var conf = new Configuration(GetActive(), GetLine());
            var saveResult = _repository.Save(conf);
            // On a failed save, the line state is left untouched, and the dialog closes only if
            // the user answers Yes.
            if (Failed(saveResult))
            {
                InformUserThatFailedAndRequestToClose(saveResult.Item2);
                return;
            }

            if (conf.Active)
                ActivateTapiLine(conf);
            else
                _nTapi.CloseTapiLine();

            Close();
        }

        private bool GetActive()
        {
            if (!chkConnect.IsChecked.HasValue)
                return false;
            // IsChecked is nullable for three-state checkboxes, and null is treated as inactive.
            return chkConnect.IsChecked.Value;
        }

        private string GetLine()
        {
            // SelectedIndex -1 means no line is chosen, which is saved as an empty line.
            return cmbLines.SelectedIndex != -1
                ? cmbLines.SelectedValue.ToString()
                : String.Empty;
        }

        private void InformUserThatFailedAndRequestToClose(string error)
        {
            var result = MessageBox.Show(
                error + Environment.NewLine + "Dialog schließen?",
                "Fehler beim Speichern der Konfiguration",
                MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
                Close();
        }

        private bool Failed(Tuple<bool, string> retVal)
        {
            return !retVal.Item1;
        }

        private void ActivateTapiLine(Configuration configuration)
        {
            var retVal = _nTapi.InitTapiLine(configuration);
            if (Failed(retVal))
            {
                MessageBox.Show(retVal.Item2, "Fehler bei der Initialisierung der TAPI Leitung");
                // The configuration has already been saved as active at this point. After DeInit,
                // BtnSave_Click still closes the dialog.
                _nTapi.DeInit();
                return;
            }

            MessageBox.Show("Konfiguration gespeichert. TAPI-Leitung erfolgreich geöffnet.");
        }
    }
}
