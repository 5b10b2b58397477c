/*
 * Connects the desktop control's buttons, text boxes, tool buttons, two observable collections and
 * the control itself to their handlers, all in one method. Each binding gives
 * eventBindingRegister.AddHandler a source object, an event name fetched from NameLookup by
 * numeric key, and a handler, typed by the event-argument class. One name string is fetched once
 * and reused for every button registration, while the other keys are looked up again at each call.
 * Many sources share a handler, so one handler can run for several different controls.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;
using Application = System.Windows.Application;
using FontFamily = System.Windows.Media.FontFamily;
using Orientation = System.Windows.Controls.Orientation;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     VelrinexDesktop represents the main control for displaying the Velrinex desktop.
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
    {
        private void RegisterEventHandlers()
        {
            // This string is fetched once and passed to every RoutedEventArgs button registration
            // below, so all those buttons are bound under the same event name; changing the key
            // here changes it for every one of them.
            var clickEvent = NameLookup.GetString(75130, NameLookup.SharedInstance);

            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonOpenSelectDesign, clickEvent, OnDesktopLoaded);
            // GridSearchBox is bound under its own key with mouse-button arguments, not under the
            // shared button name.
            eventBindingRegister.AddHandler<MouseButtonEventArgs>(GridSearchBox, NameLookup.GetString(53098, NameLookup.SharedInstance), OnGridMouseDown);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonChangeClient, clickEvent, OnPlaceholderClick);
            // Both collection bindings take the instance GetCollection returns at this moment,
            // with this control as owner, so a collection swapped in later is not covered by this
            // call.
            eventBindingRegister.AddHandler<NotifyCollectionChangedEventArgs>(VariableCollectionProvider.GetCollection(this, VariableCollectionProvider.Accessor), NameLookup.GetString(75144, NameLookup.SharedInstance), VariablesValueChanged);
            eventBindingRegister.AddHandler<NotifyCollectionChangedEventArgs>(ChildrenSource.GetCollection(this, ChildrenSource.Accessor), NameLookup.GetString(53260, NameLookup.SharedInstance), OnDesktopExtensionsChanged);

            // All twenty-one tool buttons from here through ToolButtonChildTables share
            // ButtonMethod_Click; because it is one delegate, any per-button behaviour must come
            // from the sender or event data that handler receives.
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonAddNew, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonEdit, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonDelete, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonNewMail, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonSendEMail, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonSendDocumentAsEMail, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonAttachFile, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonAttachDocument, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonCopyToClipboard, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonAttachObject, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonCheckOut, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonCheckIn, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonCancelDocumentEdit, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonHistory, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonSelectAll, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonExportExcel, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonPreview, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonPrint, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonPrintDesign, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonActions, clickEvent, ButtonMethod_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonChildTables, clickEvent, ButtonMethod_Click);
            // ToolButtonGenerateAppLink sits with the tool buttons but goes to
            // CopySelectionToClipboard instead of the shared handler.
            eventBindingRegister.AddHandler<RoutedEventArgs>(ToolButtonGenerateAppLink, clickEvent, CopySelectionToClipboard);

            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonDesign, clickEvent, HandleRefreshClickAsync);
            // Several pairs below bind two buttons to one handler: ButtonClose with
            // ButtonCloseDesktopTab, and each navigation button with its V2 counterpart, so either
            // button of a pair triggers the same action; ButtonHomeV2 has no partner.
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonClose, clickEvent, ButtonClose_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonCloseDesktopTab, clickEvent, ButtonClose_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonBackward, clickEvent, ButtonBackward_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonBackV2, clickEvent, ButtonBackward_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonRefresh, clickEvent, ButtonRefresh_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonRefreshV2, clickEvent, ButtonRefresh_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonForward, clickEvent, ButtonForward_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonForwardV2, clickEvent, ButtonForward_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonHomeV2, clickEvent, ButtonHome_Click);
            eventBindingRegister.AddHandler<RoutedEventArgs>(ButtonChangeFilterType, clickEvent, HandleClickAsync);

            // Key 53020 is looked up here and on the next three lines for TextBoxSearchV2,
            // TextBoxInput and the control itself, so all three use the same event name but reach
            // different handlers.
            eventBindingRegister.AddHandler<RoutedEventArgs>(TextBoxSearchV2, NameLookup.GetString(53020, NameLookup.SharedInstance), OnSearchTextBoxEvent);
            eventBindingRegister.AddHandler<RoutedEventArgs>(TextBoxInput, NameLookup.GetString(53020, NameLookup.SharedInstance), WireControls);
            // ToolButtonPrint already has the shared click handler above; this adds a second,
            // mouse-button handler under key 75178, so both can run for the same button.
            eventBindingRegister.AddHandler<MouseButtonEventArgs>(ToolButtonPrint, NameLookup.GetString(75178, NameLookup.SharedInstance), ToolButtonPrint_MouseEvent);
            // OnLayoutChanged is bound on the desktop control itself rather than on a child
            // control.
            eventBindingRegister.AddHandler<RoutedEventArgs>(this, NameLookup.GetString(53020, NameLookup.SharedInstance), OnLayoutChanged);
            // This view gets two keyboard handlers under separate keys, 53036 and 75228. If these
            // are a preview event and a bubbling event, VelrinexDesktop_PreviewKeyDown sees keys
            // first and can stop Desktop_KeyDown from ever running.
            eventBindingRegister.AddHandler<KeyEventArgs>(this, NameLookup.GetString(53036, NameLookup.SharedInstance), VelrinexDesktop_PreviewKeyDown);
            eventBindingRegister.AddHandler<KeyEventArgs>(this, NameLookup.GetString(75228, NameLookup.SharedInstance), Desktop_KeyDown);
        }
    }
}
