/*
 * Builds the check box and date-time picker editors for a form field control and exposes its text
 * through whichever text editor it holds. It also offers helpers for looking up the bound data
 * field, setting an HTML file name and counting characters. Each Initialize method creates a new
 * editor, stores it in its field and sets it as InputField's child, replacing the previous child.
 * Value changes in either editor play the field's FieldValueChanged sound, keyed by the form
 * field's Guid. Text and SetText check the text editor fields in the same order, so a read and a
 * write reach the same editor.
 */
using Velrinex.Client.Common.Utils.Helpers;
using ActiproSoftware.Text;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont
    {
        /// <summary>
        /// Looks up the bound data-table field using the form field name cut before the last
        /// occurrence of the looked-up separator. The name must contain that separator: if it is
        /// absent, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private cField CreateField()
        {
            return this.ParentForm.ConnectorDataTable.Fields[this.FormField.Name.Substring(0, this.FormField.Name.LastIndexOf(NameLookup.Get(5342), StringComparison.Ordinal))];
        }

        private void InitializeCheckBox()
        {
            // The previous check box's Content is carried over, so calling this again keeps the
            // caption while replacing the control.
            object content = null;

            if (this.checkBox != null)
            {
                content = this.checkBox.Content;
            }

            this.checkBox = new CheckBox { Content = content };

            // Handlers are attached to the new instance only, so they follow the control that
            // InputField now shows.
            checkBox.LostFocus += TextBoxValue_LostFocus;
            checkBox.GotFocus += TextBoxValue_GotFocus;
            checkBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
            checkBox.VerticalAlignment = VerticalAlignment.Center;
            checkBox.Checked += CheckBoxValue_Checked;
            checkBox.Unchecked += CheckBoxValue_Unchecked;
            checkBox.Content = content;

            this.InputField.Child = checkBox;

            checkBox.Margin = new Thickness(0);

            this.labelCaption.Text = NameLookup.Get(46658);
        }

        /// <summary>
        /// Checked and Unchecked play the same sound, so every toggle sounds alike in either
        /// direction.
        /// </summary>
        private async void CheckBoxValue_Unchecked(object sender, RoutedEventArgs e)
        {
            await PlaySound(this.FormField.Guid, VelrinexPropertyField.eSoundType.FieldValueChanged);
        }

        private async void CheckBoxValue_Checked(object sender, RoutedEventArgs e)
        {
            await PlaySound(this.FormField.Guid, VelrinexPropertyField.eSoundType.FieldValueChanged);
        }

        private void InitializeDateTimePicker()
        {
            // The chained assignment stores the picker in the field and keeps a short local for
            // the wiring below.
            var dtp = this.dateTimePicker = new VelrinexDateTimePicker { ControlType = this.controlType, Tag = this.ParentForm };

            dtp.ValueChanged += OnDateTimePickerValueChanged;
            dtp.LostFocus += OnDateTimePickerLoaded;
            dtp.Format = DateTimeFormats.Default;
            InputField.Child = dtp;
        }

        private void OnDateTimePickerLoaded(object sender, RoutedEventArgs e)
        {
        }

        private async void OnDateTimePickerValueChanged(object sender, EventArgs e)
        {
            await PlaySound(this.FormField.Guid, VelrinexPropertyField.eSoundType.FieldValueChanged);
        }

        /// <summary>
        /// Only the first editor that exists gets the value, checked in this order. If none exists,
        /// the value is dropped.
        /// </summary>
        /// <summary>
        /// The text of the control's text editor (the same editors SetText writes, in the same
        /// order); empty when it has none.
        /// </summary>
        public string Text
        {
            get
            {
                if (this.textBoxWithButton != null)
                    return this.textBoxWithButton.Text;
                if (this.phoneBox != null)
                    return this.phoneBox.Text;
                if (this.textBox != null)
                    return this.textBox.Text;
                if (this.rtfBox != null)
                    return this.rtfBox.PlainText;
                if (this.syntaxEditor != null)
                    return this.syntaxEditor.Text;
                return string.Empty;
            }
            set => SetText(value);
        }

        private void SetText(string value)
        {
            // For example, if both textBoxWithButton and textBox exist, only textBoxWithButton
            // receives the value.
            if (this.textBoxWithButton != null)
            {
                // nameof yields just the member name, "Text" here and "PlainText" for rtfBox, as
                // the property key.
                this.textBoxWithButton.SetPropertyValue(value, nameof(this.textBoxWithButton.Text));
            }
            else if (this.phoneBox != null)
            {
                this.phoneBox.SetPropertyValue(value, nameof(this.phoneBox.Text));
            }
            else if (this.textBox != null)
            {
                this.textBox.SetPropertyValue(value, nameof(this.textBox.Text));
            }
            else if (this.rtfBox != null)
            {
                this.rtfBox.SetPropertyValue(value, nameof(this.rtfBox.PlainText));
            }
            else if (this.syntaxEditor != null)
            {
                this.syntaxEditor.SetPropertyValue(value, nameof(this.syntaxEditor.Text));
            }
        }

        public void SaveHTML(string fileName)
        {
            var a = this.rtfBox;

            // Without a rich text editor, the call does nothing.
            if (a == null)
            {
                return;
            }

            a.SetPropertyValue(fileName, nameof(a.HTMLFileName));
        }

        private int CountCharacter(string name, char v)
        {
            // Counts matching characters with LINQ, for example "a.b.c" with '.' gives 2. A null
            // name throws ArgumentNullException.
            return name.Count(c => c == v);
        }
    }
}
