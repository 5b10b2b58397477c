/*
 * Holds a read-only flag and a button icon key for binding. Each setter stores the value and then
 * raises a change notification with the property's name, so bound views refresh.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Controls.DefaultControls;

namespace Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels
{
    public class SyntaxEditorViewModel : ModelBase
    {

        private bool isDocumentReadOnly;

        private ButtonPathIconKeys buttonPathIconKey;
        public bool IsDocumentReadOnly
        {
            get => this.isDocumentReadOnly;
            // The notification fires on every set, even when the new value equals the old one.
            set { this.isDocumentReadOnly = value; OnPropertyChanged(nameof(this.IsDocumentReadOnly)); }
        }

        public ButtonPathIconKeys ButtonPathIconKey
        {
            get => this.buttonPathIconKey;
            set { this.buttonPathIconKey = value; OnPropertyChanged(nameof(this.ButtonPathIconKey)); }
        }

        public SyntaxEditorViewModel()
        {

        }

    }

}
