/*
 * Holds six boolean flags about the active document as bindable properties. Every setter compares
 * the incoming value with its backing field and returns early when they match, so
 * OnPropertyChanged is called with the property's name only when a flag actually changes. A fresh
 * instance starts with all six flags false, because the fields keep their default value until a
 * setter runs.
 */
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.DocumentMenuVisibility
{
    public class DocumentMenuVisibilityHelper : PropertyChangedBase
    {
        /// <summary>
        /// Backing fields start false and change only through the matching property setters below.
        /// </summary>
        private bool isActiveGuidOk;
        private bool isActiveObjectDocumentObject;
        private bool isLinked;
        private bool isVersionGreaterThanOne;
        private bool isMacAndUserOk;
        private bool isChecksumOk;

        public bool IsActiveGuidOk
        {
            get => this.isActiveGuidOk;
            set
            {
                // Skipping equal values means that setting the same flag to true twice produces a
                // single OnPropertyChanged call rather than two.
                if (this.isActiveGuidOk == value)
                {
                    return;
                }

                this.isActiveGuidOk = value;
                // nameof keeps the reported name in step with the property if the property is
                // renamed.
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsActiveGuidOk));
            }
        }

        public bool IsActiveObjectDocumentObject
        {
            get => this.isActiveObjectDocumentObject;
            set
            {
                if (this.isActiveObjectDocumentObject == value)
                {
                    return;
                }

                this.isActiveObjectDocumentObject = value;
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsActiveObjectDocumentObject));
            }
        }

        public bool IsLinked
        {
            get => this.isLinked;
            set
            {
                if (this.isLinked == value)
                {
                    return;
                }

                this.isLinked = value;
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsLinked));
            }
        }

        public bool IsVersionGreaterThanOne
        {
            get => this.isVersionGreaterThanOne;
            set
            {
                if (this.isVersionGreaterThanOne == value)
                {
                    return;
                }

                this.isVersionGreaterThanOne = value;
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsVersionGreaterThanOne));
            }
        }

        public bool IsMacAndUserOk
        {
            get => this.isMacAndUserOk;
            set
            {
                if (this.isMacAndUserOk == value)
                {
                    return;
                }

                this.isMacAndUserOk = value;
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsMacAndUserOk));
            }
        }

        /// <summary>
        /// Follows the same compare-then-notify pattern as the other five flags; setting
        /// IsChecksumOk to false on a new instance calls nothing, because the field already holds
        /// false.
        /// </summary>
        public bool IsChecksumOk
        {
            get => this.isChecksumOk;
            set
            {
                if (this.isChecksumOk == value)
                {
                    return;
                }

                this.isChecksumOk = value;
                this.OnPropertyChanged(nameof(DocumentMenuVisibilityHelper.IsChecksumOk));
            }
        }
    }
}
