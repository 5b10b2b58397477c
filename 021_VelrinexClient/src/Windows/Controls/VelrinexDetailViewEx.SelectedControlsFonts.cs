/*
 * Applies font settings to the selected designer controls and reads a shared setting back. Each
 * setter passes the group and value to every selected element that implements
 * IFormDesignerControlWithFont and skips other elements. The getters read those same elements in
 * list order. The name and size getters return a value only when all such elements agree, and an
 * empty string otherwise; the bold getter takes the first element's value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    public partial class DesignModeRibbon : DependencyObject
    {
        public enum EditPart
        {
            Title,
            InputField,
            WholeControl,
        }
    }

    public partial class CSelectedControls : List<UIElement>
    {
        public void SetFontName(string group, string fontName)
        {
            foreach (var i in
                     this.OfType<IFormDesignerControlWithFont>())
            {
                i.SetFontName(group, fontName);
            }
        }

        public string GetFontName(string group)
        {
            // This stays empty when no selected element supports fonts, so an empty selection and
            // mixed fonts both give an empty string.
            var fontName = string.Empty;

            var firstNotFound = true;

            foreach (var i in
                     this.OfType<IFormDesignerControlWithFont>())
            {
                if (firstNotFound)
                {
                    fontName = i.GetFontName(group);
                    firstNotFound = false;
                }
                else
                {
                    var newFontName = i.GetFontName(group);

                    // The first mismatch ends the scan; for example, Arial followed by Verdana
                    // returns an empty string.
                    if (fontName != newFontName)
                    {
                        return string.Empty;
                    }
                }
            }

            return fontName;
        }

        public void SetFontSize(string group, double fontSize)
        {
            foreach (var i in
                     this.OfType<IFormDesignerControlWithFont>())
            {
                i.SetFontSize(group, fontSize);
            }
        }

        public string GetFontSize(string group)
        {
            var ret = string.Empty;

            var firstNotFound = true;

            foreach (var i in
                     this.OfType<IFormDesignerControlWithFont>())
            {
                var fontSize =
                    i.GetFontSize(group);

                if (firstNotFound)
                {
                    // Sizes are compared as invariant-culture strings, so 12 and 12.0 both become
                    // "12" and match, and the result does not depend on the user's decimal
                    // separator.
                    ret = fontSize.ToString(CultureInfo.InvariantCulture);
                    firstNotFound = false;
                }
                else
                {
                    if (ret != fontSize.ToString(CultureInfo.InvariantCulture))
                    {
                        return string.Empty;
                    }
                }
            }

            return ret;
        }

        public void SetFontBold(string group, bool bold)
        {
            foreach (var i in
                     this.OfType<IFormDesignerControlWithFont>())
            {
                i.SetFontBold(group, bold);
            }
        }

        /// <summary>
        /// Agreement is not checked here: this returns the first font-capable element's bold state,
        /// or false when there is none.
        /// </summary>
        public bool GetFontBold(string group)
        {
            return
                this
                    .OfType<IFormDesignerControlWithFont>()
                    .Select(item => item.GetFontBold(group))
                    .FirstOrDefault();
        }
    }
}
