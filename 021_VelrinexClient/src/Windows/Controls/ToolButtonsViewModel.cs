/*
 * Holds the view models for a toolbar's buttons and the visibility helpers that accompany them,
 * inheriting change notification from ModelBase. Each button appears twice over: as a named
 * property whose setter raises a change notification so bindings pick up a replaced button, and
 * through the ToolButtons list, which the name-based hide routine and the visibility reset walk.
 * ToolButtons must be assigned before either routine runs. Because SetDefaultVisibility makes
 * every listed button visible again, calling it after buttons were hidden undoes those hides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Controls.Desktop.Helpers;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.ActionIconsVisibility;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.DocumentMenuVisibility;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.EmailAndDocumentVisibility;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.VariableVisibility;

namespace Velrinex.Client.Windows.Controls
{
    public class ToolButtonsViewModel : ModelBase
    {
        /// <summary>
        /// Backing fields for the named button properties further down; each is read and replaced
        /// only through its matching property.
        /// </summary>
        private ToolButtonViewModel _toolButtonAddNew;
        private ToolButtonViewModel _toolButtonEdit;
        private ToolButtonViewModel _toolButtonCheckOut;
        private ToolButtonViewModel _toolButtonCheckIn;
        private ToolButtonViewModel _toolButtonCancelDocumentEdit;
        private ToolButtonViewModel _toolButtonHistory;
        private ToolButtonViewModel _toolButtonDelete;
        private ToolButtonViewModel _toolButtonNewMail;
        private ToolButtonViewModel _toolButtonSendEMail;
        private ToolButtonViewModel _toolButtonSendDocumentAsEMail;
        private ToolButtonViewModel _toolButtonAttachFile;
        private ToolButtonViewModel _toolButtonAttachDocument;
        private ToolButtonViewModel _toolButtonSelectAll;
        private ToolButtonViewModel _toolButtonCopyToClipboard;
        private ToolButtonViewModel _toolButtonAttachObject;
        private ToolButtonViewModel _toolButtonExportExcel;
        private ToolButtonViewModel _toolButtonPreview;
        private ToolButtonViewModel _toolButtonPrint;
        private ToolButtonViewModel _toolButtonPrintDesign;
        private ToolButtonViewModel _toolButtonActions;
        private ToolButtonViewModel _toolButtonChildTables;

        /// <summary>
        /// Backing fields for the five visibility helpers. Their properties store the value without
        /// raising a change notification, so a binding that has already read one will not see a
        /// later replacement.
        /// </summary>
        private GeneralVisibilityHelper _generalVisibilityHelper;
        private ActionIconsVisibilityHelper _actionIconsVisibilityHelper;
        private EmailAndDocumentVisibilityHelper _emailAndDocumentVisibilityHelper;
        private DocumentMenuVisibilityHelper _documentMenuVisibilityHelper;
        private VariableVisibilityHelper _variableVisibilityHelper;
        /// <summary>
        /// The list that HideButton and SetDefaultVisibility operate on. Nothing here ties it to
        /// the named button fields, so a button reachable only through a named property is not
        /// affected by either routine.
        /// </summary>
        private List<ToolButtonViewModel> _toolButtons;
        /// <summary>
        /// Readonly, so it can only be assigned in a field initializer or constructor; the property
        /// below simply returns it.
        /// </summary>
        private readonly RelayCommand _hideButtonCommand;

        /// <summary>
        /// Plain get/set with no OnPropertyChanged, unlike the button properties; the same holds
        /// for the four helper properties after it.
        /// </summary>
        public GeneralVisibilityHelper GeneralVisibilityHelper
        {
            get { return _generalVisibilityHelper; }
            set
            {
                _generalVisibilityHelper = value;
            }
        }

        public ActionIconsVisibilityHelper ActionIconsVisibilityHelper
        {
            get { return _actionIconsVisibilityHelper; }
            set
            {
                _actionIconsVisibilityHelper = value;
            }
        }

        public EmailAndDocumentVisibilityHelper EmailAndDocumentVisibilityHelper
        {
            get { return _emailAndDocumentVisibilityHelper; }
            set
            {
                _emailAndDocumentVisibilityHelper = value;
            }
        }

        public DocumentMenuVisibilityHelper DocumentMenuVisibilityHelper
        {
            get { return _documentMenuVisibilityHelper; }
            set
            {
                _documentMenuVisibilityHelper = value;
            }
        }

        public VariableVisibilityHelper VariableVisibilityHelper
        {
            get { return _variableVisibilityHelper; }
            set
            {
                _variableVisibilityHelper = value;
            }
        }

        /// <summary>
        /// Replacing the list raises no notification; the two routines read it at call time, so
        /// they always work on whichever list is current.
        /// </summary>
        public List<ToolButtonViewModel> ToolButtons
        {
            get { return _toolButtons; }
            set { _toolButtons = value; }
        }

        /// <summary>
        /// Exposes the readonly command field with no setter, so the command object cannot be
        /// swapped through this property.
        /// </summary>
        public RelayCommand HideButtonCommand
        {
            get
            {
                return _hideButtonCommand;
            }
        }

        /// <summary>
        /// Collapses the single button whose Name matches the argument's text, and does nothing
        /// when no button matches.
        /// </summary>
        private void HideButton(object buttonName)
        {
            // The comparison is ordinal and case sensitive, so "Print" will not match "print". A
            // null argument throws at ToString, and SingleOrDefault throws
            // InvalidOperationException if two buttons share the name, so names in the list need
            // to be unique.
            var toolButton = ToolButtons.SingleOrDefault(tb => string.Equals(tb.Name, buttonName.ToString()));
            // An unknown name is ignored silently, leaving every visibility unchanged.
            if (toolButton != null)
            {
                // Collapsed rather than Hidden, so the button gives up its layout space instead of
                // leaving a gap in the toolbar.
                toolButton.Visible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Resets the toolbar by making every button in ToolButtons visible, which also undoes any
        /// earlier HideButton calls. With an empty list it does nothing; it throws if ToolButtons
        /// has not been assigned.
        /// </summary>
        public void SetDefaultVisibility()
        {
            foreach (var toolButtonViewModel in ToolButtons)
            {
                // Sets Visible on each item and does not rebuild the list, so bindings stay
                // attached to the same button objects.
                toolButtonViewModel.Visible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each named button setter stores the new view model and then raises OnPropertyChanged
        /// with its own property name, so a view bound to this property rebinds to the replacement.
        /// The string must match the property name exactly, or the binding will not refresh.
        /// </summary>
        public ToolButtonViewModel ToolButtonAddNew
        {
            get { return _toolButtonAddNew; }
            set
            {
                _toolButtonAddNew = value;
                OnPropertyChanged("ToolButtonAddNew");
            }
        }

        public ToolButtonViewModel ToolButtonEdit
        {
            get { return _toolButtonEdit; }
            set
            {
                _toolButtonEdit = value;
                OnPropertyChanged("ToolButtonEdit");
            }
        }

        public ToolButtonViewModel ToolButtonCheckOut
        {
            get { return _toolButtonCheckOut; }
            set
            {
                _toolButtonCheckOut = value;
                OnPropertyChanged("ToolButtonCheckOut");
            }
        }

        public ToolButtonViewModel ToolButtonCheckIn
        {
            get { return _toolButtonCheckIn; }
            set
            {
                _toolButtonCheckIn = value;
                OnPropertyChanged("ToolButtonCheckIn");
            }
        }

        public ToolButtonViewModel ToolButtonCancelDocumentEdit
        {
            get { return _toolButtonCancelDocumentEdit; }
            set
            {
                _toolButtonCancelDocumentEdit = value;
                OnPropertyChanged("ToolButtonCancelDocumentEdit");
            }
        }

        public ToolButtonViewModel ToolButtonHistory
        {
            get { return _toolButtonHistory; }
            set
            {
                _toolButtonHistory = value;
                OnPropertyChanged("ToolButtonHistory");
            }
        }

        public ToolButtonViewModel ToolButtonDelete
        {
            get { return _toolButtonDelete; }
            set
            {
                _toolButtonDelete = value;
                OnPropertyChanged("ToolButtonDelete");
            }
        }

        public ToolButtonViewModel ToolButtonNewMail
        {
            get { return _toolButtonNewMail; }
            set
            {
                _toolButtonNewMail = value;
                OnPropertyChanged("ToolButtonNewMail");
            }
        }

        public ToolButtonViewModel ToolButtonSendEMail
        {
            get { return _toolButtonSendEMail; }
            set
            {
                _toolButtonSendEMail = value;
                OnPropertyChanged("ToolButtonSendEMail");
            }
        }

        public ToolButtonViewModel ToolButtonSendDocumentAsEMail
        {
            get { return _toolButtonSendDocumentAsEMail; }
            set
            {
                _toolButtonSendDocumentAsEMail = value;
                OnPropertyChanged("ToolButtonSendDocumentAsEMail");
            }
        }

        public ToolButtonViewModel ToolButtonAttachFile
        {
            get { return _toolButtonAttachFile; }
            set
            {
                _toolButtonAttachFile = value;
                OnPropertyChanged("ToolButtonAttachFile");
            }
        }

        public ToolButtonViewModel ToolButtonAttachDocument
        {
            get { return _toolButtonAttachDocument; }
            set
            {
                _toolButtonAttachDocument = value;
                OnPropertyChanged("ToolButtonAttachDocument");
            }
        }

        public ToolButtonViewModel ToolButtonSelectAll
        {
            get { return _toolButtonSelectAll; }
            set
            {
                _toolButtonSelectAll = value;
                OnPropertyChanged("ToolButtonSelectAll");
            }
        }

        public ToolButtonViewModel ToolButtonCopyToClipboard
        {
            get { return _toolButtonCopyToClipboard; }
            set
            {
                _toolButtonCopyToClipboard = value;
                OnPropertyChanged("ToolButtonCopyToClipboard");
            }
        }

        public ToolButtonViewModel ToolButtonAttachObject
        {
            get { return _toolButtonAttachObject; }
            set
            {
                _toolButtonAttachObject = value;
                OnPropertyChanged("ToolButtonAttachObject");
            }
        }

        public ToolButtonViewModel ToolButtonExportExcel
        {
            get { return _toolButtonExportExcel; }
            set
            {
                _toolButtonExportExcel = value;
                OnPropertyChanged("ToolButtonExportExcel");
            }
        }

        public ToolButtonViewModel ToolButtonPreview
        {
            get { return _toolButtonPreview; }
            set
            {
                _toolButtonPreview = value;
                OnPropertyChanged("ToolButtonPreview");
            }
        }

        public ToolButtonViewModel ToolButtonPrint
        {
            get { return _toolButtonPrint; }
            set
            {
                _toolButtonPrint = value;
                OnPropertyChanged("ToolButtonPrint");
            }
        }

        public ToolButtonViewModel ToolButtonPrintDesign
        {
            get { return _toolButtonPrintDesign; }
            set
            {
                _toolButtonPrintDesign = value;
                OnPropertyChanged("ToolButtonPrintDesign");
            }
        }

        public ToolButtonViewModel ToolButtonActions
        {
            get { return _toolButtonActions; }
            set
            {
                _toolButtonActions = value;
                OnPropertyChanged("ToolButtonActions");
            }
        }

        /// <summary>
        /// The last named button; it follows the same store-then-notify pattern as the others.
        /// </summary>
        public ToolButtonViewModel ToolButtonChildTables
        {
            get { return _toolButtonChildTables; }
            set
            {
                _toolButtonChildTables = value;
                OnPropertyChanged("ToolButtonChildTables");
            }
        }
    }
}
