/*
 * Builds the control shown inside InputField: a rich text box, an image viewer or a password box.
 * Each initializer sets its control as InputField's child, so calling one replaces whatever was
 * there. The text and password boxes share the same got-focus, lost-focus and preview-key
 * handlers. The image viewer instead reports edits through its ValueChanged event. Two small
 * handlers set this field's z-index in its parent panel.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexControlField.xaml
/// </summary>
public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement {

    private void InitializeRtfBox(bool attachEvents) {
        // The last argument is true only when this field has no Name.
        rtfBox = new(Desktop, serverConnector, ParentForm, Name == null);

        // Passing false gives a box with no change, focus or key handlers wired to this field.
        if (attachEvents) {
            rtfBox.TextChanged += OnTextBoxTextChanged;
            rtfBox.LostFocus += TextBoxValue_LostFocus;
            rtfBox.GotFocus += TextBoxValue_GotFocus;
            rtfBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
        }

        // A bottom-only border of 4 draws an underline, matching the password box below.
        rtfBox.BorderThickness = new System.Windows.Thickness(0, 0, 0, 4);
        rtfBox.FontFamily = new FontFamily(FormFieldConstants.Fonts_Control_Default);
        rtfBox.Padding = new Thickness(0);
        rtfBox.Margin = new Thickness(0);
        Height = 30;

        InputField.Child = rtfBox;
    }
    private void InitializeImageViewer() {
        imageViewer = new VelrinexImageViewer
        {
            CanOpenViewer = false
        };

        imageViewer.ValueChanged += ImageViewer_ValueChanged;

        InputField.Child = imageViewer;
    }
    // A picture loaded, pasted or cleared through the viewer's buttons marks the field changed,
    // as typing does in a text box.
    private void ImageViewer_ValueChanged(object sender, EventArgs e) {
        // Values set before isInitialized is true do not mark the field changed.
        if (isInitialized)
            Changed = true;
    }
    private void InitializePasswordBox() {
        passwordBox = new()
        {
            Style = (Style)Application.Current.Resources["PasswordBoxWithOutBorder"],
            Padding = new System.Windows.Thickness(0),
            Margin = new Thickness(0, 0, 0, 0),
            Background = Brushes.Transparent,
            BorderThickness = new System.Windows.Thickness(0, 0, 0, 4),
            VerticalAlignment = VerticalAlignment.Center
        };

        passwordBox.PasswordChanged += OnRoutedEvent;
        passwordBox.LostFocus += TextBoxValue_LostFocus;
        passwordBox.GotFocus += TextBoxValue_GotFocus;
        passwordBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
        passwordBox.BorderBrush = Brushes.Gray;

        // Registered in the preview phase, so it sees commands before the password box runs them.
        CommandManager.AddPreviewExecutedHandler(passwordBox, HandleExecutedCommand);

        InputField.Child = passwordBox;
    }
    private void HandleExecutedCommand(object sender, ExecutedRoutedEventArgs e) {
        // Marking Delete and Cut handled stops the password box from executing them; other
        // commands such as Paste still run.
        if (e.Command == ApplicationCommands.Delete || e.Command == ApplicationCommands.Cut) {
            e.Handled = true;
        }
    }
    private void OnValueCommitted(object sender, EventArgs e) {
        // Puts the field back at z-index 0 once a value is committed.
        Panel.SetZIndex(this, 0);
    }
    private void OnSelectionDismissed(object sender, EventArgs e) {
        Panel.SetZIndex(this, 1);
    }
}
