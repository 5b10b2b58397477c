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
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            if (this.SelectionBox.IsReadOnly)
            {
                this.SelectionBox.Style = SelectionBoxStyles.ReadOnly;
            }
        }

        private cField CreateField()
        {
            // The name is cut at the last separator. With no separator, LastIndexOf returns -1 and
            // Substring throws ArgumentOutOfRangeException.
            return this.ParentForm.ConnectorDataTable.Fields[this.FormField.Name.Substring(0, this.FormField.Name.LastIndexOf(NameLookup.Get(5342), StringComparison.Ordinal))];
        }

        public void SetRequired()
        {
            // Hidden first so that every early return below leaves the required marker collapsed.
            GridRequired.Visibility = Visibility.Collapsed;

            bool required = false;

            // Only a name with the separator after position 0 counts as a sub-field and takes its
            // Required flag from the parent field. A separator at position 0, or none at all,
            // falls back to the field's own flag.
            if (dataField.Name.IndexOf(NameLookup.Get(5342), StringComparison.Ordinal) > 0)
            {
                // A failed parent lookup is logged and leaves required false, so no marker is
                // shown.
                try
                {
                    string parentName = dataField.Name.Substring(0, dataField.Name.IndexOf(NameLookup.Get(5342), StringComparison.Ordinal));

                    if (!this.ExcludedFields.Contains(parentName) && this.ParentForm != null)
                    {
                        required = this.ParentForm.ConnectorDataTable.Fields[parentName].Required;
                    }
                }
                catch (Exception ex)
                {
                    Shared.LogError(this, ex, NameLookup.Get(51652));
                }
            }
            else
            {
                required = dataField.Required;
            }

            // Each check from here on hides the marker when the field cannot be left empty in
            // practice: it is read-only, has a non-DBNull default, has list items, or is a
            // division.
            if (!required)
                return;

            if (this.IsReadonly)
                return;

            if (dataField.DefaultValue != null && !(dataField.DefaultValue is DBNull))
                return;

            if (dataField.ListItems.Count != 0)
                return;

            if (this.FormField.Type == eFieldType.Division)
                return;

            // A linked selection box that already holds a non-empty value counts as filled.
            VelrinexControlField linkedField = this.ParentForm?.ActiveControls.FirstOrDefault(IsSameField);

            string value = null;

            if (linkedField != null)
            {
                VelrinexSelectionbox selection_box = linkedField.LinkedSelectionBox;

                if (selection_box != null)
                {
                    value = selection_box.Value;
                }
            }

            if (!string.IsNullOrEmpty(value))
                return;

            // Items in this control's own selection box also suppress the marker.
            if (this.SelectionBox != null && this.SelectionBox.Source.Items.Count != 0)
                return;

            // The marker only appears when the control sits inside a parent form.
            if (this.ParentForm != null)
            {
                GridRequired.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs on the UI thread. It can only make a collapsed field visible, once the sender has
        /// an index state that is neither null nor -1. It never hides the field.
        /// </summary>
        private async void SelectionBoxValue_ValueChanged(object sender, EventArgs e)
        {
            await Dispatcher.InvokeAsync(() =>
            {
                VelrinexSelectionbox sender_box = sender as VelrinexSelectionbox;

                if (sender_box == null)
                    return;

                if (sender_box.IndexState != -1 && sender_box.IndexState != null && this.Visibility == Visibility.Collapsed)
                {
                    this.Visibility = Visibility.Visible;
                }

            });
        }

        private void InitializeCheckBox()
        {
            // Carries the old check box's content over when the check box is rebuilt.
            object content = null;

            if (this.checkBox != null)
            {
                content = this.checkBox.Content;
            }

            this.checkBox = new CheckBox { Content = content };

            checkBox.LostFocus += TextBoxValue_LostFocus;
            checkBox.GotFocus += TextBoxValue_GotFocus;
            checkBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
            checkBox.VerticalAlignment = VerticalAlignment.Center;
            checkBox.Checked += CheckBoxValue_Checked;
            checkBox.Unchecked += CheckBoxValue_Unchecked;
            checkBox.Content = content;

            // Replaces whatever editor InputField held before.
            this.InputField.Child = checkBox;

            checkBox.Margin = new Thickness(0);

            // Replaces the label text for check box fields.
            this.FieldLabel.Text = NameLookup.Get(46658);
        }

        private async void CheckBoxValue_Unchecked(object sender, RoutedEventArgs e)
        {
            await PlaySound(this.FormField.ID, VelrinexPropertyField.eSoundType.FieldValueChanged);
        }

        private async void CheckBoxValue_Checked(object sender, RoutedEventArgs e)
        {
            await PlaySound(this.FormField.ID, VelrinexPropertyField.eSoundType.FieldValueChanged);
        }

        private void InitializeDateTimePicker()
        {
            // Tag carries the parent form to the picker.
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
            await PlaySound(this.FormField.ID, VelrinexPropertyField.eSoundType.FieldValueChanged);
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
            if (this.textBoxWithButton != null)
            {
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

        /// <summary>
        /// Does nothing when no rtfBox exists. Otherwise it passes the target file name to the box
        /// as its HTMLFileName.
        /// </summary>
        public void SaveHTML(string fileName)
        {
            var a = this.rtfBox;

            if (a == null)
            {
                return;
            }

            a.SetPropertyValue(fileName, nameof(a.HTMLFileName));
        }

        /// <summary>
        /// Counts the exact occurrences of v, so for example "a.b.c" with '.' gives 2.
        /// </summary>
        private int CountCharacter(string name, char v)
        {
            return name.Count(c => c == v);
        }
    }
}
