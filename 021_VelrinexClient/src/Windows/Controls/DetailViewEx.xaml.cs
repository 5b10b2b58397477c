/*
 * Holds the design-mode ribbon state of the detail view in a nested DependencyObject. Its visual
 * settings are dependency properties so ribbon controls can bind to them, and its RelayCommands
 * act on the current selection. The selection arrives through SelectedElement, which triggers
 * UpdateRibbonCommands when it changes, and through SelectedElements, which the tab-stop command
 * walks. The static constructor registers all nine dependency properties before any wrapper can
 * read or write them.
 */
using DevExpress.Xpf.Ribbon;
using Microsoft.CSharp;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using static Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable;
using Binding = System.Windows.Data.Binding;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {

        #region design mode ribbon
        #region DesignModeRibbon class
        public partial class DesignModeRibbon : DependencyObject
        {
            /// <summary>
            /// Connector and its data table are plain field-backed properties, unlike the visual
            /// ones below. Their setters raise no change notification, so a binding will not see a
            /// value assigned later.
            /// </summary>
            public ServerConnectorDataTable ConnectorDataTable
            {
                get => this.DesignModeConnectorDataTable;
                set => this.DesignModeConnectorDataTable = value;
            }
            public IServerConnector Connector
            {
                get => this.connector;
                set => this.connector = value;
            }

            #region visual properties
            /// <summary>
            /// Each visual property is a thin wrapper over GetValue and SetValue. WPF bindings and
            /// styles write the dependency property directly without calling these setters, so any
            /// logic added to a wrapper would be skipped. Reactions belong in a change callback
            /// registered in the static constructor.
            /// </summary>
            public bool RibbonVisible
            {
                get => (bool)GetValue(RibbonVisibleProperty);
                set => SetValue(RibbonVisibleProperty, value);
            }
            public bool RibbonTabStopDisabled
            {
                get => (bool)GetValue(RibbonTabStopDisabledProperty);
                set => SetValue(RibbonTabStopDisabledProperty, value);
            }
            public string RibbonWidth
            {
                get => (string)GetValue(RibbonWidthProperty);
                set => SetValue(RibbonWidthProperty, value);
            }
            public EditPartOption RibbonEditPart
            {
                get => (EditPartOption)GetValue(RibbonEditPartProperty);
                set => SetValue(RibbonEditPartProperty, value);
            }
            /// <summary>
            /// SelectedElements and SelectedElement are separate fields, and setting one never
            /// updates the other. The tab-stop command reads only SelectedElements, while only
            /// SelectedElement triggers UpdateRibbonCommands.
            /// </summary>
            public IEnumerable<FrameworkElement> SelectedElements
            {
                get => selectedElements;
                set => selectedElements = value;
            }
            /// <summary>
            /// Setting the same element again does nothing; only a different element (including
            /// null) triggers UpdateRibbonCommands, so repeated selection clicks don't redo the view
            /// update.
            /// </summary>
            public FrameworkElement SelectedElement { 
                get => selectedElement; 
                set 
                {
                    // The != here compares references, because FrameworkElement does not overload
                    // the operator.
                    if(selectedElement != value)
                    {
                        selectedElement = value;
                        UpdateRibbonCommands();
                    }
                }
            }
            public int RibbonFontSize { 
                get => (int)GetValue(RibbonFontSizeProperty); 
                set => SetValue(RibbonFontSizeProperty, value); 
            }
            public bool RibbonFontItalic { 
                get => (bool)GetValue(RibbonFontItalicProperty); 
                set => SetValue(RibbonFontItalicProperty, value); 
            }
            public bool WidthIsEnabled { 
                get => (bool)GetValue(WidthIsEnabledProperty); 
                set => SetValue(WidthIsEnabledProperty, value); 
            }
            public bool RibbonFontBold { 
                get => (bool)GetValue(RibbonFontBoldProperty); 
                set => SetValue(RibbonFontBoldProperty, value); 
            }
            public bool ShowFieldPath { 
                get => (bool)GetValue(ShowFieldPathProperty);
                set => SetValue(ShowFieldPathProperty, value);
            }
            #region dependency properties
            /// <summary>
            /// Runs once, before the first instance is created or a static member is used, and
            /// fills the static readonly fields declared below. Registering by nameof keeps each
            /// registered name in step with its CLR wrapper, which bindings rely on.
            /// </summary>
            static DesignModeRibbon()
            {
                // The default must be a boxed int to match typeof(int), so a literal such as 13.0
                // would make Register throw. OnFontStyleChanged runs only when the effective value
                // actually changes, for example from 13 to 14, and not when 13 is set again.
                RibbonFontSizeProperty = DependencyProperty.Register(
                    nameof(RibbonFontSize),
                    typeof(int),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(13, OnFontStyleChanged));

                RibbonFontItalicProperty = DependencyProperty.Register(
                    nameof(RibbonFontItalic),
                    typeof(bool),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(false));

                // No default is given, so the property starts at the default of EditPartOption's
                // type until it is set. Each change runs OnFontWeightChanged.
                RibbonEditPartProperty = DependencyProperty.Register(
                    nameof(RibbonEditPart),
                    typeof(EditPartOption),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(OnFontWeightChanged));

                // Starts as null because no default is passed. Each change runs
                // OnFontFamilyChanged.
                RibbonWidthProperty = DependencyProperty.Register(
                    nameof(RibbonWidth),
                    typeof(string),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(OnFontFamilyChanged));

                // Registered without metadata, so it starts false and has no change callback.
                WidthIsEnabledProperty = DependencyProperty.Register(
                    nameof(WidthIsEnabled),
                    typeof(bool),
                    typeof(DesignModeRibbon));

                RibbonFontBoldProperty = DependencyProperty.Register(
                    nameof(RibbonFontBold),
                    typeof(bool),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(false));

                RibbonVisibleProperty = DependencyProperty.Register(
                    nameof(RibbonVisible),
                    typeof(bool),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(false));

                RibbonTabStopDisabledProperty = DependencyProperty.Register(
                    nameof(RibbonTabStopDisabled),
                    typeof(bool),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(false));

                ShowFieldPathProperty = DependencyProperty.Register(
                    nameof(ShowFieldPath),
                    typeof(bool),
                    typeof(DesignModeRibbon),
                    new PropertyMetadata(false));
            }
            /// <summary>
            /// Assigned only in the static constructor above; readonly prevents any later
            /// reassignment.
            /// </summary>
            private static readonly DependencyProperty RibbonFontSizeProperty;
            private static readonly DependencyProperty RibbonFontBoldProperty;
            private static readonly DependencyProperty RibbonFontItalicProperty;
            private static readonly DependencyProperty RibbonVisibleProperty;
            private static readonly DependencyProperty RibbonEditPartProperty;
            private static readonly DependencyProperty RibbonWidthProperty;
            private static readonly DependencyProperty WidthIsEnabledProperty;
            private static readonly DependencyProperty RibbonTabStopDisabledProperty;
            private static readonly DependencyProperty ShowFieldPathProperty;
            #endregion
            #endregion
            #region ribbon commands
            /// <summary>
            /// Built lazily on the first read of RibbonEditPartCommand, with RefreshFontSize as its
            /// action and IsControlField deciding whether it can run. A value assigned through the
            /// setter replaces it, and assigning null makes the next read build a fresh default.
            /// </summary>
            private RelayCommand ribbonEditPartCommand;
            public RelayCommand RibbonEditPartCommand
            {
                get
                {
                    if (ribbonEditPartCommand == null)
                        ribbonEditPartCommand = new RelayCommand(RefreshFontSize, IsControlField);
                    return ribbonEditPartCommand;
                }
                set => ribbonEditPartCommand = value;
            }
            private RelayCommand ribbonVisibleCommand;
            /// <summary>
            /// Follows the same lazy pattern: ResetChildFields runs, gated by IsControlField.
            /// </summary>
            public RelayCommand RibbonVisibleCommand
            {
                get
                {
                    if (ribbonVisibleCommand == null)
                        ribbonVisibleCommand = new RelayCommand(ResetChildFields, IsControlField);
                    return ribbonVisibleCommand;
                }
                set => ribbonVisibleCommand = value;
            }
            private RelayCommand ribbonTabStopDisabledCommand;
            /// <summary>
            /// Its can-execute check goes through CanChangeTabStop, which returns the same result
            /// as IsControlField.
            /// </summary>
            public RelayCommand RibbonTabStopDisabledCommand
            {
                get
                {
                    if (ribbonTabStopDisabledCommand == null)
                        ribbonTabStopDisabledCommand = new RelayCommand(RibbonTabStopDisabled_ButtonRibbonItemClick, CanChangeTabStop);
                    return ribbonTabStopDisabledCommand;
                }
                set => ribbonTabStopDisabledCommand = value;
            }
            /// <summary>
            /// The tab stop can be switched for control fields only.
            /// </summary>
            private bool CanChangeTabStop() => IsControlField();

            /// <summary>
            /// Flips "no tab stop" on each selected control field on its own, like the read-only
            /// toggle, so a mixed selection stays mixed.
            /// </summary>
            private void RibbonTabStopDisabled_ButtonRibbonItemClick()
            {
                // SelectedElements must be assigned before the command runs, because foreach over
                // a null sequence throws. Elements that are not VelrinexControlField are skipped,
                // so with two control fields and one other element selected, only the two fields
                // change.
                foreach (FrameworkElement element in SelectedElements)
                {
                    if (element is VelrinexControlField controlField)
                        controlField.NoTabStop = !controlField.NoTabStop;
                }
            }

            private RelayCommand ribbonShowFieldPathCommand;
            /// <summary>
            /// Runs RunAsync when IsControlFieldValid allows it. The command object is cached after
            /// the first read, like the other commands.
            /// </summary>
            public RelayCommand RibbonShowFieldPathCommand
            {
                get
                {
                    if (ribbonShowFieldPathCommand == null)
                        ribbonShowFieldPathCommand = new RelayCommand(RunAsync, IsControlFieldValid);
                    return ribbonShowFieldPathCommand;
                }
                set => ribbonShowFieldPathCommand = value;
            }
            #endregion
            #region private member
            private ServerConnectorDataTable DesignModeConnectorDataTable;
            private IServerConnector connector;
            private IEnumerable<FrameworkElement> selectedElements;
            /// <summary>
            /// Backing fields for further commands, all null until something assigns them.
            /// </summary>
            private RelayCommand boldCommand;
            private RelayCommand italicCommand;
            private RelayCommand increaseFontSizeCommand;
            private RelayCommand decreaseFontSizeCommand;
            private RelayCommand setFontSizeCommand;
            FrameworkElement selectedElement;
            #endregion
            #region public list of edit part options
            /// <summary>
            /// Each read builds a new list of three new option objects, ordered input field, title,
            /// whole control, so two reads never return the same instances. A caller that needs a
            /// stable list should keep the result.
            /// </summary>
            public IEnumerable<EditPartOption> AvailableEditPartOptions
            {
                get => new List<EditPartOption> {
                    new EditPartOption { Type = EditPart.InputField },
                    new EditPartOption { Type = EditPart.Title },
                    new EditPartOption { Type = EditPart.WholeControl }
                };
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
