/*
 * Wraps the selector control in a window and exposes its object name, plus the names of its
 * selected child tables and fields, as plain strings to plugin callers. The member called first is
 * SetObjectName, which hands the name on to the control.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector
{
    /// <summary>
    /// Interaction logic for DatabaseObjectSelectorWindow.xaml
    /// </summary>
    public partial class DatabaseObjectSelectorWindow : Window, IPluginObject
    {
        public string ObjectName => Control.ObjectName;

        /// <summary>
        /// Completes only when the control's own asynchronous update of the name has finished.
        /// </summary>
        public async Task SetObjectName(string objectName)
        {
            await Control.SetObjectName(objectName);
        }

        /// <summary>
        /// The Select is deferred, so each enumeration reads the items in that collection at that
        /// moment.
        /// </summary>
        public IEnumerable<string> SelectedChildObjects => Control.SelectedChildTables.Select(cht => cht.Name);

        public IEnumerable<string> SelectedFields => Control.SelectedFields.Select(fs => fs.Name);

        public IServerConnector Connector { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public IEvents Events { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public DatabaseObjectSelectorWindow()
        {
            // Creates Control, which every forwarding member above reads.
            InitializeComponent();
        }

        public void Init(IServerConnector connector)
        {
            throw new NotImplementedException();
        }

        public Task DoEvent(IEvent @event)
        {
            throw new NotImplementedException();
        }
        
        public bool Default { set => throw new NotImplementedException(); get => throw new NotImplementedException(); }
    }
}
