using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Velrinex.Client.Windows.ControlsV2.Annotations;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// represents an entry of the intellisense popup.
    /// </summary>
    public class PopupIntellisenseItem
    {
        /// <summary>Gets or sets the image.</summary>
        public BitmapImage Image { get; set; }
		
        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; }
		
        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="PopupIntellisenseItem"/> class.
        /// </summary>
        /// <param name="image">The item image.</param>
        /// <param name="text">The item text.</param>
        /// <param name="description">The item description.</param>
        public PopupIntellisenseItem(BitmapImage image, string text, string description)
        {
            // Any argument may be null; the constructor stores the values as given and does not
            // check them.
            Image = image;
            Text = text;
            Description = description;
        }
    }

    /// <summary>
    /// Collection type for the popup's entries; it adds nothing to the list, so order and
    /// duplicates are kept exactly as added.
    /// </summary>
    public class PopupIntellisenseItems : List<PopupIntellisenseItem>
    {
    }
}
