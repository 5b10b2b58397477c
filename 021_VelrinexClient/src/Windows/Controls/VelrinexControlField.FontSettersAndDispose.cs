/*
 * Part of a form field control. It passes text-changed subscriptions to a private delegate, shows
 * or hides the button for picking a related record, and applies font and visibility settings by
 * reflection. It also drops its editor references on unload or dispose. Every font setter goes
 * through FindPropertyInfo, which builds a property name from a group and a setting; if no such
 * property exists, the following SetValue throws. A checkbox editor fixes the label width at "*":
 * SetLabelWidth ignores new values and GetLabelWidth reports "*". GetInputfield returns the first
 * editor that is set, in a fixed priority order.
 */
#region Using

using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
        #region Properties

        #region Events

        [UsedByPlugins]
        public event TextChangedEventHandler TextChanged
        {
            // Handlers are combined into the private textChangedHandler delegate. Removing a
            // handler that was never added leaves the delegate unchanged.
            add { textChangedHandler += value; }
            remove { textChangedHandler -= value; }
        }

        #endregion

        #endregion

        private void ShowBorder()
        {
            BorderMain.CornerRadius = new CornerRadius(1);
            // FindResource throws when the key is missing, and the cast throws if the resource is
            // a brush of another type.
            BorderMain.BorderBrush = (SolidColorBrush)FindResource("LightColorBorder");
            GridTextBox.Margin = new Thickness(1, 0, 1, 0);
        }

        public void SetSelectDatabaseObject(string selectDatabaseObjectName, string selectFieldName, string selectFieldNameInfo)
        {
            SelectDatabaseObjectName = selectDatabaseObjectName;
            SelectFieldName = selectFieldName;
            SelectFieldNameInfo = selectFieldNameInfo;

            // A null name is not equal to string.Empty, so SetSelectDatabaseObject(null, …) shows
            // the button. Only "" hides it. The same holds for selectFieldNameInfo and the info
            // text.
            if (!string.Equals(selectDatabaseObjectName, string.Empty))
            {
                ButtonSelectRecord.Visibility = Visibility.Visible;
                TextBlockSelectRecordInfo.Visibility = !string.Equals(selectFieldNameInfo, string.Empty) ? Visibility.Visible : Visibility.Collapsed;
                // This return keeps the collapse below from running. Both elements are collapsed
                // only when the object name is exactly empty.
                return;
            }

            ButtonSelectRecord.Visibility = Visibility.Collapsed;
            TextBlockSelectRecordInfo.Visibility = Visibility.Collapsed;
        }

        public void SetSelectInfo(string text) { TextBlockSelectRecordInfo.Text = text; }

        /// <summary>
        /// After the record's values changed: the button that selects a related record can be
        /// used only while the field can be edited.
        /// </summary>
        public void UpdateButtonState()
        {
            // When isReadOnly is true, the button stays visible but disabled.
            if (ButtonSelectRecord != null)
                ButtonSelectRecord.IsEnabled = !isReadOnly;
        }

        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            // If a rich text box or syntax editor is present, unloading keeps every editor
            // reference. Otherwise the selection box and rich text box are disposed and the
            // references cleared.
            if (rtfBox != null || syntaxEditor != null) return;

            ClearControlReferences();
        }

        public void Dispose()
        {
            // SetCurrentValue changes Tag without removing a binding set on it.
            SetCurrentValue(TagProperty, string.Empty);
            designModeCache?.Clear();
            // Editor references are not touched here; only ClearControlReferences resets them.
            designModeCache = null;
            serverConnector = null;
            PrimaryFocusable = null;
            SecondaryFocusable = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The editor that the field shows in its input area (the child of InputField); null while
        /// none is placed.
        /// </summary>
        private UIElement InputControl
        {
            get => InputField?.Child;
            set
            {
                // Assigning while InputField is null is silently ignored.
                if (InputField != null)
                    InputField.Child = value;
            }
        }

        private void ClearControlReferences()
        {
            // Each field is read into a local once, so Dispose is called on the same instance that
            // was checked for null.
            var selectionbox = SelectionBoxValue;
            if (selectionbox != null) selectionbox.Dispose();

            var richEdit = rtfBox;
            if (richEdit != null) richEdit.Dispose();

            // Only these fields are reset. checkBox, ComboBoxValue, textBoxWithButton, phoneBox
            // and passwordBox keep their values, so GetInputfield can still return one of them
            // afterwards.
            SelectionBoxValue = null;
            dateTimePicker = null;
            imageViewer = null;
            rtfBox = null;
            // Setting InputControl to null removes the editor from InputField.
            InputControl = null;
            textBox = null;
            syntaxEditor = null;
        }

        private void UpdateLabelState()
        {
            // The label width depends on three cases. With a checkbox it is "*". With another
            // editor placed it stays unchanged. With no editor it becomes "Auto".
            if (checkBox != null)
            {
                CaptionControl.LabelWidth = "*";
                return;
            }

            if (InputControl != null) return;

            CaptionControl.LabelWidth = "Auto";
        }

        public void SetFontBold(string group, bool bold)
        {
            FindPropertyInfo(group, "Bold").SetValue(this, bold, null);
        }

        public void SetFontForeground(string group, Brush foreground)
        {
            // When the selection box is the editor currently shown, the brush goes straight to it.
            // Otherwise, including when another editor is shown, the brush goes to the
            // VelrinexSelectionbox_Foreground property.
            if (string.Equals(group, "VelrinexSelectionbox") && Equals(InputControl, SelectionBoxValue))
            {
                SelectionBoxValue.Foreground = foreground;
                return;
            }

            FindPropertyInfo(group, "Foreground").SetValue(this, foreground, null);
        }

        public void SetFontItalic(string group, bool italic)
        {
            FindPropertyInfo(group, "Italic").SetValue(this, italic, null);
        }

        public void SetFontName(string group, string fontName)
        {
            FindPropertyInfo(group, "Font").SetValue(this, fontName, null);
        }

        public void SetFontSize(string group, double fontSize)
        {
            FindPropertyInfo(group, "Size").SetValue(this, fontSize, null);
        }

        public void SetVisible(string group, bool value)
        {
            FindPropertyInfo(group, "Visible").SetValue(this, value, null);
        }

        public void SetLabelWidth(string value)
        {
            // With a checkbox the call does nothing. This keeps the "*" width set by
            // UpdateLabelState and reported by GetLabelWidth.
            if (checkBox == null) FindPropertyInfo("VelrinexControlField", "LabelWidth").SetValue(this, value, null);
        }

        public string GetLabelWidth()
        {
            return checkBox != null ? "*" : (string)FindPropertyInfo("VelrinexControlField", "LabelWidth").GetValue(this, null);
        }

        public VelrinexComboBox GetComboBoxValue()
        {
            return ComboBoxValue;
        }

        public TextBox GetTextBoxValue()
        {
            return textBox;
        }

        private PropertyInfo FindPropertyInfo(string group, string propertyName)
        {
            // Property lookup by convention: the group "VelrinexControlField" uses the bare name
            // ("LabelWidth"), any other group uses "<group>_<name>", e.g.
            // "VelrinexSelectionbox_Bold". An unknown group or name gives null, and the SetValue
            // call that follows then throws.
            if (string.Equals(group, "VelrinexControlField")) return GetType().GetProperty(propertyName);
            return GetType().GetProperty(string.Concat(group, "_", propertyName));
        }

        #region Api

        public Control GetInputfield()
        {
            // Fields are checked in order, and the first non-null one wins: a textBox is returned
            // even if a ComboBoxValue is also set. When all fields are null, the result is
            // imageViewer, which may itself be null.
            return textBox != null ? (Control)textBox :
                ComboBoxValue != null ? ComboBoxValue :
                textBoxWithButton != null ? textBoxWithButton :
                phoneBox != null ? phoneBox :
                passwordBox != null ? passwordBox :
                rtfBox != null ? rtfBox :
                SelectionBoxValue != null ? SelectionBoxValue :
                checkBox != null ? checkBox :
                dateTimePicker != null ? dateTimePicker :
                syntaxEditor != null ? syntaxEditor :
                (Control)imageViewer;
        }

        #endregion
    }
}
