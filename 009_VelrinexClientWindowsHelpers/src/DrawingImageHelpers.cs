/*
 * Builds, on first use of the class, a static table of DrawingImage icons and lets callers look an
 * icon up by key or find the key of an image. The static constructor reuses one IconSetFormatEx:
 * it clears the set, has a QuickIconSetFormatExtensionEx fill it with one preset, then passes both
 * to CreateDictionary. CreateDictionary keys each icon by the extension's ToString() text plus its
 * 1-based position. GetDrawingImageName goes the other way, matching an image by the brushes of
 * its geometry children. Two small subclasses follow: one sets FormatInfo fields in its
 * constructor, the other adds nothing.
 */
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core.ConditionalFormatting.Themes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Helpers
{
    public abstract class DrawingImageHelpers
    {
        /// <summary>
        /// Filled only by the static constructor. A repeated key makes Dictionary.Add throw, and an
        /// exception there surfaces as a TypeInitializationException on the first use of the class.
        /// </summary>
        public static Dictionary<string, DrawingImage> Images = new Dictionary<string, DrawingImage>();
        static DrawingImageHelpers()
        {
            var s = new IconSetFormatEx();
            var ex = new QuickIconSetFormatExtensionEx();
            // Clearing before each Format call keeps the previous preset's icons out of the set,
            // so they are not added again under the next name.
            s.IconSet.Clear();
            ex.Format(s, 3, false, 33);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, true, 33);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 34);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 4, true, 35);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 4, false, 35);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 5, true, 35);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 5, false, 35);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, false, 36);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, true, 36);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 37);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 4, false, 36);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 4, 38);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 39);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 40);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 41);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 3, 42);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 4, false, 43);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 5, 44);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 5, false, 43);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 2, false, 45);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 2, true, 45);
            CreateDictionary(s, ex.ToString());
            s.IconSet.Clear();
            ex.Format(s, 2, 46);
            CreateDictionary(s, ex.ToString());
        }
        public static DrawingImage GetDrawingImage(string name)
        {
            // Throws KeyNotFoundException for an unknown name, where FindDrawingImage returns null
            // instead.
            return Images[name];
        }
        public static DrawingImage FindDrawingImage(string name)
        {
            DrawingImage image;
            if (Images.TryGetValue(name, out image))
                return image;
            return null;
        }

        private static void CreateDictionary(object s, object i)
        {
            var iconSets = ((IconSetFormatEx)s).IconSet;
            if (iconSets?.Count > 0)
            {
                // Keys are 1-based. If ToString() gives "X" and the set holds three icons, the
                // keys are "X1", "X2" and "X3".
                int index = 1;
                foreach (QuickIconSetFormatExtensionEx.VelrinexIconSetElement element in iconSets)
                {
                    // The as cast gives null for an icon that is not a DrawingImage, and that null
                    // is still stored under its key.
                    var image = element.Icon as DrawingImage;
                    Images.Add((string)i + index, image);
                    index++;
                }
            }
        }
        
        public static string GetDrawingImageName(DrawingImage image)
        {
            var drawing = image.Drawing as DrawingGroup;
            // An image whose Drawing is not a DrawingGroup cannot be matched, so it gets null.
            if (drawing == null) return null;
            foreach(var icon in Images)
            {
                var test = icon.Value.Drawing as DrawingGroup;
                // Entries are compared by child count first, then child by child. The first entry,
                // in dictionary enumeration order, whose children all have the same fill brush and
                // pen brush wins. The brushes are compared as references, not by colour.
                if (test.Children.Count != drawing.Children.Count) continue;
                bool incorrect = false;
                for (int i = 0; i < test.Children.Count; i++)
                {
                    var a = drawing.Children[i] as GeometryDrawing;
                    var b = test.Children[i] as GeometryDrawing;
                    if (a.Brush != b.Brush || a.Pen.Brush != b.Pen.Brush)
                    {
                        incorrect = true;
                        break;
                    }
                }
                if (!incorrect) return icon.Key;
            }
            return null;
        }
    }
    public class FormatInfoEx : FormatInfo
    {
        /// <summary>
        /// The base constructor runs first; Description and Group are then set from the arguments.
        /// </summary>
        public FormatInfoEx(string description, string group) : base()
        {
            this.Description = description;
            this.Group = group;
        }
    }

    public class FormatThemeKeyExtensionEx : FormatThemeKeyExtension
    {
        public FormatThemeKeyExtensionEx() : base()
        {
        }
    }
}
