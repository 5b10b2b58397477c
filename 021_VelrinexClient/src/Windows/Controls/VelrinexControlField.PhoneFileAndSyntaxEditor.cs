/*
 * Builds the input controls a field can show for phone numbers, file names, folders and code, and
 * places each one into InputField as its single child. Each builder attaches the new control's
 * events to the field's shared text, focus and key handlers. File and folder pickers write their
 * result back through Text. GetFocusElement picks which of the created controls should receive
 * focus.
 */
using System;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Types;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField
    {
        /// <summary>
        /// Checks the controls in a fixed order and returns the first one that exists. For a date
        /// picker it prefers the inner date text box. Otherwise it falls back to checkBox, which
        /// may itself be null.
        /// </summary>
        public UIElement GetFocusElement()
        {
            if (textBox != null)
                return textBox;

            if (ComboBoxValue != null)
                return ComboBoxValue;

            if (passwordBox != null)
                return passwordBox;

            if (rtfBox != null)
                return rtfBox;

            if (syntaxEditor != null)
                return syntaxEditor;

            if (dateTimePicker != null)
            {
                if (dateTimePicker.DateTextBox != null)
                    return dateTimePicker.DateTextBox;

                return dateTimePicker;
            }

            return checkBox;
        }

        private TextBlock GetCaptionLabel()
        {
            return labelCaption;
        }

        /// <summary>
        /// The phone box reuses the same text-change, focus and key handlers as the plain text box.
        /// Assigning InputField.Child replaces any control shown there before.
        /// </summary>
        private void InitializePhoneBox()
        {
            phoneBox = new PhoneBox { Style = (Style)Application.Current.Resources["ValueControlStyle"], Margin = new Thickness(0, 0, 0, 0), Padding = new Thickness(0, 0, 0, 0), ButtonPhoneImage = new BitmapImage(new Uri("/Velrinex.Client.Windows.Controls;component/Resources/PhoneIcons/IconHandset.png", UriKind.Relative)) };
            phoneBox.TextChanged += OnTextBoxTextChanged;
            phoneBox.LostFocus += TextBoxValue_LostFocus;
            phoneBox.GotFocus += TextBoxValue_GotFocus;
            phoneBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
            phoneBox.KeyDown += OnEditorKeyDown;
            phoneBox.MouseDoubleClick += OnTextBoxFocusChanged;
            phoneBox.GotKeyboardFocus += OnTextBoxFocusChanged;
            phoneBox.PreviewMouseLeftButtonDown += OnEditorClicked;
            InputField.Child = phoneBox;
            phoneBox.ButtonPhoneClick += PhoneBox_ButtonPhoneClick;
            // Bindings in the applied style resolve against the field's value object.
            phoneBox.DataContext = dataField.Value;
        }

        /// <summary>
        /// Returns the text after the first space. For example, "+49 30 1234" has its space at
        /// index 3, so Substring(4, 7) gives "30 1234". With no space, the whole value is returned;
        /// with a trailing space, an empty string is returned.
        /// </summary>
        private string GetSubstringFromSeparator()
        {
            var iSpaceSearch = dataField.ValueString.IndexOf(" ", StringComparison.Ordinal);
            if (iSpaceSearch >= 0)
                return dataField.ValueString.Substring(iSpaceSearch + 1, dataField.ValueString.Length - iSpaceSearch - 1);

            return dataField.ValueString;
        }

        private void PhoneBox_ButtonPhoneClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Used for executable names: the button passes the box's text to ProcessHelper.Start.
        /// </summary>
        private void InitializeTextBoxWithButton()
        {
            InitializeButtonTextBox();
            textBoxWithButton.ButtonClick += OnCancelButtonClick;
            textBoxWithButton.StyleKey = "FileNameExecuteableBoxControlStyle";
        }

        /// <summary>
        /// Used for file names: the button is wired to the file dialog but hidden, so the dialog
        /// opens through F5 instead.
        /// </summary>
        private void ConfigureButtonState()
        {
            InitializeButtonTextBox();
            textBoxWithButton.ButtonClick += OnBrowseButtonClick;
            textBoxWithButton.HideButton = true;
            textBoxWithButton.StyleKey = "FileNameFileBoxControlStyle";
        }

        /// <summary>
        ///     Handle OpenFile for File-Dialogs
        /// </summary>
        private void OpenFile()
        {
            // The dialog result is not read here; Text is set in FileDlg_FileOk, which the dialog
            // raises only when a file is accepted.
            var fileDlg = new OpenFileDialog { Title = GlobalStrings.PleaseSelectDatabase_Message, DefaultExt = ".db", Filter = GlobalStrings.DatabaseFiles_Filter };
            fileDlg.FileOk += FileDlg_FileOk;
            fileDlg.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick a folder, starting at the given one; the chosen folder becomes the
        /// field's text, as OpenFile does with a file.
        /// </summary>
        private void SelectFolder(string initialFolder)
        {
            var folderDlg = new OpenFolderDialog { InitialDirectory = initialFolder };
            if (folderDlg.ShowDialog() == true)
                Text = folderDlg.FolderName;
        }

        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        private void FileDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dlg = sender as OpenFileDialog;

            Text = dlg.FileName;
        }

        /// <summary>
        /// Used for folders: the button opens the folder picker, starting at the folder currently
        /// typed in the box.
        /// </summary>
        private void InitializeFolderNameBox()
        {
            InitializeButtonTextBox();
            textBoxWithButton.StyleKey = "FileNameDirectoryBoxControlStyle";
            textBoxWithButton.ButtonClick += OnSelectButtonClick;
        }

        /// <summary>
        /// With attachEvents false, the editor shows text but reports no changes, focus or key
        /// presses to the field. Its ControlType is copied from the field at creation time.
        /// </summary>
        private void InitializeSyntaxEditor(bool attachEvents)
        {
            syntaxEditor = new VelrinexSyntaxEditor();
            if (attachEvents)
            {
                syntaxEditor.DocumentTextChanged += OnEditorSnapshotChanged;
                syntaxEditor.GotFocus += TextBoxValue_GotFocus;
                syntaxEditor.LostFocus += TextBoxValue_LostFocus;
                syntaxEditor.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
            }

            syntaxEditor.ControlType = ControlType;

            InputField.Child = syntaxEditor;
        }

        /// <summary>
        /// Forwards subscriptions to the syntax editor. If the editor has not been created yet,
        /// adding or removing a handler does nothing, so subscribers must attach after
        /// InitializeSyntaxEditor.
        /// </summary>
        public event VelrinexSyntaxEditor.WindowStateChangeRequestHandler WindowStateChangeRequested
        {
            add
            {
                if (syntaxEditor == null)
                    return;

                syntaxEditor.WindowStateChangeRequested += value;
            }
            remove
            {
                if (syntaxEditor == null)
                    return;

                syntaxEditor.WindowStateChangeRequested -= value;
            }
        }

        private void OnEditorSnapshotChanged(object sender, EditorSnapshotChangedEventArgs e)
        {
            OnSnapshotChanged(e);
        }

        /// <summary>
        /// Reacts only to F5 pressed without modifiers, so combinations such as Ctrl+F5 pass
        /// through unchanged.
        /// </summary>
        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.None)
                return;

            if (e.Key != Key.F5)
                return;

            // The branch depends on the data field's control type, not on the type stored on this
            // control.
            eControlType controlType = dataField.ControlType;

            if (controlType == eControlType.File)
            {
                OpenFile();
                return;
            }

            // The folder picker starts at the current text, and a chosen folder replaces it.
            if (controlType == eControlType.Filefolder)
            {
                SelectFolder(textBoxWithButton.Text);
                return;
            }

            if (controlType != eControlType.File)
                return;

            ProcessHelper.Start(textBoxWithButton.Text);
        }

        /// <summary>
        /// Starts whatever the box's text names, which is the same action as the executable box's
        /// button.
        /// </summary>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            ProcessHelper.Start(textBoxWithButton.Text);
        }

        private void OnSelectButtonClick(object sender, RoutedEventArgs e)
        {
            SelectFolder(textBoxWithButton.Text);
        }
    }
}
