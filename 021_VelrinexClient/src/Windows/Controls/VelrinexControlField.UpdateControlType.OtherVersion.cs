/*
 * Chooses which kind of editor a bound form field shows, and makes that editor read-only when the
 * field path is nested deeply. A source field is found through the form's record table, or the
 * field itself is used for text fields when there is no form context. ControlType then comes from
 * the field, from that source, or from a field one link further on. Afterwards, any reference
 * selector is reloaded, and the whole method does nothing for an unbound control.
 */
using Velrinex.Database;
using Velrinex.Types;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : System.Windows.Controls.UserControl, global::Velrinex.Forms.IFormDesignerControl, global::Velrinex.Forms.IFormDesignerControlWithFont, System.IDisposable, global::Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, global::Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement
    {
        private async Task UpdateControlTypeAsync(cField field)
        {
            if (!this.IsFieldBound)
            {
                return;
            }
            // This is reset first so that only the nested-path rule below can turn focus off;
            // editor flags set by that rule on an earlier call are not reset here.
            this.Focusable = true;

            cField sourceField = null;
            // Without a form context, only text fields get a source, and it is the field itself;
            // other types keep a null source and use their own ControlType.
            if (this.FormContext != null)
            {
                sourceField = field.GetSourceField(this.FormContext.Record.Table);
            }
            else if (field.Type == eFieldType.Text)
            {
                sourceField = field;
            }

            if (sourceField == null)
            {
                this.ControlType = field.ControlType;
            }
            else if (field.Type == eFieldType.Text)
            {
                this.ControlType = sourceField.ControlType;
            }
            else if (field.ControlType == eControlType.Number
                || field.ControlType == eControlType.Selectionbox
                || field.ControlType == eControlType.ListBox)
            {
                // A number, selection box or list box setting on the field itself takes priority
                // over the source field's setting.
                this.ControlType = field.ControlType;
            }
            else if (field.Type == eFieldType.Reference
                || field.Type == eFieldType.Expression
                || field.Type == eFieldType.Lookup)
            {
                cField linkedField = null;
                if (this.FormContext != null)
                {
                    linkedField = sourceField.GetSourceField(this.FormContext.Record.Table);
                }
                // A second lookup follows the source one link further. If it finds a field, that
                // field's OriginalControlType is used; otherwise the first source's ControlType is
                // used.
                this.ControlType = linkedField != null ? linkedField.OriginalControlType : sourceField.ControlType;
            }
            else
            {
                this.ControlType = field.ControlType;
            }

            // A path such as A.B.C has two dots and is locked, while A.B stays editable. Only the
            // first non-null editor in this chain is changed, so the order of the checks matters.
            if (this.FormContext != null && CountOccurrences(field.FieldPath, '.') > 1)
            {
                this.Focusable = false;
                if (this.textBox != null)
                {
                    this.textBox.IsReadOnly = true;
                    this.textBox.IsTabStop = false;
                }
                else if (this.LookupEditor != null)
                {
                    this.LookupEditor.IsReadOnly = true;
                    this.LookupEditor.AllowDefaultButton = false;
                }
                else if (this.passwordBox != null)
                {
                    this.passwordBox.IsEnabled = false;
                    this.passwordBox.IsTabStop = false;
                }
                else if (this.rtfBox != null)
                {
                    this.rtfBox.IsEnabled = false;
                    this.rtfBox.IsTabStop = false;
                }
                else if (this.ReferenceSelector != null)
                {
                    this.ReferenceSelector.IsReadOnly = true;
                    this.ReferenceSelector.ShowButtons = false;
                }
                else if (this.checkBox != null)
                {
                    this.checkBox.IsEnabled = false;
                    this.checkBox.IsTabStop = false;
                }
                else if (this.imageViewer != null)
                {
                    this.imageViewer.IsEnabled = false;
                }
                else if (this.dateTimePicker != null)
                {
                    this.dateTimePicker.IsEnabled = false;
                    this.dateTimePicker.IsHitTestVisible = false;
                }
                else if (this.syntaxEditor != null)
                {
                    this.syntaxEditor.IsEnabled = false;
                    this.syntaxEditor.IsTabStop = false;
                }
            }

            // This is awaited last, after ControlType and any lock are set, so the returned task
            // completes only once the reload finishes.
            if (this.ReferenceSelector != null)
            {
                await this.ReferenceSelector.ReloadAsync();
            }
        }
    }
}
