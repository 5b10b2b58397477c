/*
 * Declares nested types for the detail view. Three are payloads for detail-view events: creating a
 * detail control, selecting a record and adding a new one. Two of them carry a Handled flag
 * alongside their context values. A private view model ties a nullable visibility state to a
 * control's actual Visibility.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.ControlsV2.Common;
using Velrinex.Client.Common.ServerConnector;
using Microsoft.Win32;
using Velrinex.Client.Common.PluginAttribute;
using System.Windows.Threading;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.Parsing;
using Velrinex.Database;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
#pragma warning disable CS8625
namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx: UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region Events

        /// <summary>
        /// Holds the child object, connector and parent object name for creating a detail control.
        /// CreatedControl is nullable, so it can stay unset while Handled is read.
        /// </summary>
        public class EventCreateDetailControl
        {
            public Control? CreatedControl { get; set; }
            public cChildDatabaseObject ChildDatabaseObject { get; set; }
            public IServerConnector Connector { get; set; }
            public string ParentObjectName { get; set; }
            public Boolean Handled { get; set; }
        }
        
        public partial class EventBeforeSelectRecord
        {
            /// <summary>
            /// These fields are private and have no accessors in this class.
            /// </summary>
            private VelrinexDetailViewEx detailView;
            private cField field;
            private ServerConnectorDataTable connectorDataTable;
            private Boolean handled;
            private string filterText;
        }
        
        public class EventBeforeAddNew
        {
            public VelrinexDetailViewEx DetailView { get; set; }
            public Boolean Handled { get; set; }

            public EventBeforeAddNew(VelrinexDetailViewEx detailView)
            {
                // Handled is set to false explicitly, which is also the default value of a bool.
                Handled = false;
                DetailView = detailView;
            }
        }
        
        #endregion

        /// <summary>
        /// Wraps a control so that a nullable Visible value drives the control's Visibility.
        /// </summary>
        private class DesktopExtensionItem : ViewModelBase
        {
            private bool? _visible;

            public Control Button { get; set; }

            public bool? Visible
            {
                get { return _visible; }
                set
                {
                    _visible = value;
                    // Null counts as visible, so null or true gives Visible and false gives
                    // Collapsed. Button must be assigned before Visible is set.
                    Button.Visibility = (value ?? true) ? Visibility.Visible : Visibility.Collapsed;
                    // An empty property name is the INotifyPropertyChanged signal that every
                    // property may have changed.
                    OnPropertyChanged("");
                }
            }
        }
    }
}
