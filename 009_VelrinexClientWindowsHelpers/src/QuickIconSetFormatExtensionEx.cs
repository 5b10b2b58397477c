/*
 * Builds a frozen DevExpress icon-set conditional format from XAML markup. ProvideValue creates an
 * IconSetFormatEx, ApplyIcons picks an icon family by the lowercased NameEx, and one Get...Images
 * method fills the format's Elements. When IconsConstants.PathIconsEnabled is set, icons are
 * vector DrawingImages built from path-geometry strings in the project resources, colored from a
 * small palette, and scaled and rotated through CreateDrawingImage; otherwise GetDefaultIcons
 * loads PNG files by pack URI. Each builder gives element i a percentage threshold of
 * 100·(ElementCount−1−i)/ElementCount, so the first element covers the highest band, and then
 * copies ElementThresholdType onto the format.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core.ConditionalFormatting.Themes;

namespace Velrinex.Client.Windows.Helpers;

/// <summary>
/// Markup extension that replaces the base icon-set format with an IconSetFormatEx whose icons are
/// chosen by NameEx. ElementCount and ElementThresholdType come from the base
/// QuickIconSetFormatExtension and are read by every builder below.
/// </summary>
public class QuickIconSetFormatExtensionEx : QuickIconSetFormatExtension {
    /// <summary>
    /// Fixed opaque colors shared by all instances. GetIconsPalette maps indices 0, 1 and 2 onto
    /// GreenBrush, GoldBrush and RedBrush; the other builders use the remaining brushes directly.
    /// </summary>
    private static readonly SolidColorBrush GreenBrush = new SolidColorBrush(Color.FromArgb(255, 91, 119, 96));
    private static readonly SolidColorBrush GoldBrush = new SolidColorBrush(Color.FromArgb(255, 243, 193, 44));
    private static readonly SolidColorBrush RedBrush = new SolidColorBrush(Color.FromArgb(255, 224, 73, 82));
    private static readonly SolidColorBrush OrangeBrush = new SolidColorBrush(Color.FromArgb(255, 210, 113, 62));
    /// <summary>
    /// Gray and Black come from the WPF Brushes class, which hands out frozen shared brushes,
    /// unlike the SolidColorBrush instances created on the neighbouring lines.
    /// </summary>
    private static readonly SolidColorBrush GrayBrush = Brushes.Gray;
    private static readonly SolidColorBrush BlackBrush = Brushes.Black;
    /// <summary>
    /// Serves as the fill for empty or light shapes and as the palette's fallback for any index
    /// other than 0, 1 or 2.
    /// </summary>
    private static readonly SolidColorBrush White = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
    private static readonly SolidColorBrush BlueBrush = new SolidColorBrush(Color.FromArgb(255, 56, 79, 159));

    /// <summary>
    /// Called by the XAML loader. A new format object is built on every call, so two usages of the
    /// extension never share one format instance.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) {
        IconSetFormatEx format = new IconSetFormatEx();
        ApplyIcons(format);
        // Freezing comes after ApplyIcons because a frozen format is read-only; every element and
        // property must be set before this call.
        format.Freeze();
        return format;
    }

    /// <summary>
    /// Write-only from outside, so it is meant to be set in markup. Its value selects the icon
    /// family and is compared in lower case, so "Arrows3" and "arrows3" pick the same case.
    /// </summary>
    public string NameEx { private get; set; }

    private void ApplyIcons(IconSetFormatEx format) {
        // With no elements requested or no name given, the format is returned with no elements and
        // no IconSetName.
        if (ElementCount == 0 || string.IsNullOrEmpty(NameEx)) {
            return;
        }

        // IconSetName is set before the switch, so a name that matches no case still yields a
        // format that carries the name but has no elements.
        format.IconSetName = NameEx.ToLower();
        string name = NameEx.ToLower();
        // Every case follows one pattern: vector icons when PathIconsEnabled is true, otherwise
        // PNG files whose base name is passed to GetDefaultIcons. Several names share a builder
        // and differ only by ElementCount or a flag.
        switch (name) {
            case "arrows3":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrow3Images(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "arrows3", false);
                }

                break;
            case "arrows3gray":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrow3Images(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "Arrows3Gray", false);
                }

                break;
            case "triangles3":
                if (IconsConstants.PathIconsEnabled) {
                    GetTriangles3Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "triangles3", false);
                }

                break;
            // arrows4gray and arrows5gray reach the same builder; GetArrows45Images uses
            // elementCount to choose its rotation and color steps.
            case "arrows4gray":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrows45Images(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "Arrows4Gray", false);
                }

                break;
            case "arrows4":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrows45Images(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "arrows4", false);
                }

                break;
            case "arrows5gray":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrows45Images(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "Arrows5Gray", false);
                }

                break;
            case "arrows5":
                if (IconsConstants.PathIconsEnabled) {
                    GetArrows45Images(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "arrows5", false);
                }

                break;
            case "trafficlights3":
                if (IconsConstants.PathIconsEnabled) {
                    GetTrafficLightsImages(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "trafficlights3", false);
                }

                break;
            case "signs3":
                if (IconsConstants.PathIconsEnabled) {
                    GetSigns3Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "signs3", false);
                }

                break;
            case "trafficlights4":
                if (IconsConstants.PathIconsEnabled) {
                    GetTrafficLightsImages(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "trafficlights4", false);
                }

                break;
            case "redtoblack4":
                if (IconsConstants.PathIconsEnabled) {
                    GetRedToBlack4Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "redtoblack4", false);
                }

                break;
            // The circled symbols fall back to the "symbols3" bitmaps, while the plain symbols3
            // case below falls back to "Symbols3Plain".
            case "symbols3circled":
                if (IconsConstants.PathIconsEnabled) {
                    GetSymbols3CircledImages(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "symbols3", false);
                }

                break;
            case "symbols3":
                if (IconsConstants.PathIconsEnabled) {
                    GetSymbols3Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "Symbols3Plain", false);
                }

                break;
            case "flags3":
                if (IconsConstants.PathIconsEnabled) {
                    GetFlags3Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "flags3", false);
                }

                break;
            case "stars3":
                if (IconsConstants.PathIconsEnabled) {
                    GetStars3Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "stars3", false);
                }

                break;
            // rating4 and rating5 share GetRatingImages; with five elements the fifth reaches that
            // method's empty-icon branch.
            case "rating4":
                if (IconsConstants.PathIconsEnabled) {
                    GetRatingImages(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "rating4", false);
                }

                break;
            case "quarters5":
                if (IconsConstants.PathIconsEnabled) {
                    GetQuarters5Images(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "quarters5", false);
                }

                break;
            case "rating5":
                if (IconsConstants.PathIconsEnabled) {
                    GetRatingImages(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "rating5", false);
                }

                break;
            // boxes5 reuses the rating builder with isBox set, which swaps the star geometries for
            // box geometries.
            case "boxes5":
                if (IconsConstants.PathIconsEnabled) {
                    GetRatingImages(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "boxes5", false);
                }

                break;
            // The pn cases pass true as the last argument, which reorders the bitmap indices in
            // GetDefaultIcons so the first icon is the third file of the set.
            case "pnarrows":
                if (IconsConstants.PathIconsEnabled) {
                    GetPnArrowsImages(format, ElementCount, false);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "arrows3", true);
                }

                break;
            case "pnarrowsgray":
                if (IconsConstants.PathIconsEnabled) {
                    GetPnArrowsImages(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "Arrows3Gray", true);
                }

                break;
            case "pntriangles":
                if (IconsConstants.PathIconsEnabled) {
                    GetPnTrianglesImages(format, ElementCount);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "triangles3", true);
                }

                break;
            // Traffic lights drawn over a gray rounded-square background; the plain trafficlights3
            // and trafficlights4 cases pass false and skip it.
            case "trafficlightsrimmed":
                if (IconsConstants.PathIconsEnabled) {
                    GetTrafficLightsImages(format, ElementCount, true);
                }
                else {
                    GetDefaultIcons(format, ElementCount, "TrafficLightsRimmed", false);
                }

                break;
        }
    }

    /// <summary>
    /// Bitmap path: loads one PNG per element from the application's Images/IconSets folder, named
    /// base name, underscore, 1-based index. Unlike the vector builders it adds plain
    /// IconSetElement objects, not VelrinexIconSetElement.
    /// </summary>
    public void GetDefaultIcons(IconSetFormatEx format, int elementCount, string name, bool isPositiveNegative = false) {
        for (int i = 0; i < elementCount; i++) {
            int idx = i + 1;
            // Positive/negative order swaps the ends: i=0 loads index 3 and i=1 loads index 1,
            // while i=2 keeps i+1, which is 3 again. With two elements and name "arrows3" the
            // files are arrows3_3.png then arrows3_1.png.
            if (isPositiveNegative) {
                if (i == 0) {
                    idx = 3;
                }
                else if (i == 1) {
                    idx = 1;
                }
            }

            // An absolute pack URI resolves against resources compiled into the application
            // assembly; a missing file fails when the bitmap is loaded, not here.
            ImageSource icon = new BitmapImage(new Uri("pack://application:,,,/Images/IconSets/" + name + "_" + idx + ".png", UriKind.Absolute));
            // Threshold uses the ElementCount property, not the elementCount argument. With
            // ElementCount 3, i=0 gets 66.67, i=1 gets 33.33 and i=2 gets 0.
            IconSetElement element = new IconSetElement {
                Threshold = 100d * (ElementCount - 1 - i) / ElementCount,
                Icon = icon
            };

            format.Elements.Add(element);
        }

        // The threshold type is copied after the loop, so thresholds above are read as percent or
        // number according to the extension's setting.
        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Positive/negative triangles built from one upward geometry. Element 0 is turned 180 degrees
    /// (angle 4 × 45) and drawn red, palette index 2; every later element stays upright and green,
    /// palette index 0.
    /// </summary>
    public void GetPnTrianglesImages(IconSetFormat format, int elementCount) {
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/triangle_up"));
        for (int i = 0; i < elementCount; i++) {
            int angle = i >= 1 ? 0 : 4;

            Brush brush = GetIconsPalette(i < 1 ? 2 : 0);

            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = upGeometry;
            d.Brush = brush;

            // The angle counts steps of 45 degrees, so 4 gives a half turn and 0 leaves the shape
            // as parsed.
            int angleUpDown = 45 * angle;
            DrawingImage img = CreateDrawingImage(d, 0.42, angleUpDown);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Positive/negative arrows. Element 0 rotates 45 degrees and uses red; later elements rotate
    /// 225 degrees, a half turn away, and use green.
    /// </summary>
    public void GetPnArrowsImages(IconSetFormat format, int elementCount, bool isGray) {
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_up"));
        Geometry downGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_down"));

        for (int i = 0; i < elementCount; i++) {
            int angle = i >= 1 ? 5 : 1;
            int paletteIndex = i < 1 ? 2 : 0;

            // The gray variant ignores the palette and also swaps in the downward geometry, so the
            // same rotations apply to a different base shape.
            Brush brush = isGray ? GrayBrush : GetIconsPalette(paletteIndex);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = isGray ? downGeometry : upGeometry;
            d.Brush = brush;

            int angleUpDown = 45 * angle;
            DrawingImage img = CreateDrawingImage(d, 0.42, angleUpDown);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Rating icons from four partial fills of a star or box. Element 0 is full, 1 three quarters,
    /// 2 half, 3 one quarter, and any element from index 4 on is an empty outline.
    /// </summary>
    public void GetRatingImages(IconSetFormat format, int elementCount, bool isBox) {
        Geometry quarterGeometry;
        Geometry halfGeometry;
        Geometry threeQuartersGeometry;
        Geometry fullGeometry;
        if (isBox) {
            quarterGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rating_box_quarter"));
            halfGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rating_box_half"));
            threeQuartersGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rating_box_three_quarters"));
            fullGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rating_box"));
        }
        else {
            quarterGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star_quarter"));
            halfGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star_half"));
            threeQuartersGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star_three_quarters"));
            fullGeometry =
                Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star"));
        }

        // Once set in the default branch this flag stays true; since i only grows, every element
        // past index 3 is drawn empty.
        bool isEmpty = false;

        Brush blue = BlueBrush;
        Brush white = White;

        // A white shape with a thicker blue outline sits under each partial fill, so the unfilled
        // part still shows the full shape.
        GeometryDrawing outlineDrawing = new GeometryDrawing();
        outlineDrawing.Geometry = fullGeometry;
        outlineDrawing.Brush = white;
        outlineDrawing.Pen = new Pen(BlueBrush, 0.7);

        // Empty icons use only a white shape with a thinner blue pen.
        GeometryDrawing emptyDrawing = new GeometryDrawing();
        emptyDrawing.Geometry = fullGeometry;
        emptyDrawing.Brush = white;
        emptyDrawing.Pen = new Pen(BlueBrush, 0.3);

        for (int i = 0; i < elementCount; i++) {
            GeometryDrawing? fillDrawing = null;

            switch (i) {
                case 0:
                    fillDrawing = new GeometryDrawing();
                    fillDrawing.Geometry = fullGeometry;
                    fillDrawing.Brush = blue;
                    break;
                case 1:
                    fillDrawing = new GeometryDrawing();
                    fillDrawing.Geometry = threeQuartersGeometry;
                    fillDrawing.Brush = blue;
                    break;
                case 2:
                    fillDrawing = new GeometryDrawing();
                    fillDrawing.Geometry = halfGeometry;
                    fillDrawing.Brush = blue;
                    break;
                case 3:
                    fillDrawing = new GeometryDrawing();
                    fillDrawing.Geometry = quarterGeometry;
                    fillDrawing.Brush = blue;
                    break;
                default:
                    isEmpty = true;
                    break;
            }

            // For filled icons the outline goes into the first slot, so it is drawn first and the
            // blue fill paints over it; the fill then fills the remaining slots.
            DrawingImage img = isEmpty
                ? CreateDrawingImage(emptyDrawing, 0.5, 0d)
                : CreateDrawingImage(fillDrawing!, 0.5, 0d, outlineDrawing);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Pie icons of a circle shading from fully black through quarter and half cuts to a white
    /// circle. Each element gets its own circle drawing because the circle fill changes with i.
    /// </summary>
    public void GetQuarters5Images(IconSetFormat format, int elementCount) {
        Brush black = BlackBrush;
        Brush white = White;
        Geometry quarterGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/quarter_pie"));
        Geometry halfGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/half_pie"));
        Geometry circleGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/circle"));

        // Declared outside the loop, so each case that sets it also sets the angle for later
        // elements; index 4 and beyond reuse 0, the value left by case 3.
        int angle = 0;
        for (int i = 0; i < elementCount; i++) {
            GeometryDrawing circleDrawing = new GeometryDrawing();
            circleDrawing.Geometry = circleGeometry;
            // Elements 0 and 1 start from a black circle; from element 2 on the circle is white
            // and the pie piece supplies the black.
            circleDrawing.Brush = i == 0 || i == 1 ? black : white;
            circleDrawing.Pen = new Pen(BlackBrush, 1d);

            DrawingImage img;
            GeometryDrawing d;
            switch (i) {
                case 0:
                    // Element 0 is the plain black circle with no overlay.
                    img = CreateDrawingImage(circleDrawing, 0.5, angle);
                    break;
                case 1:
                    // Element 1 places a white quarter over the black circle, turned a quarter
                    // turn counter-clockwise.
                    angle = -90;
                    d = new GeometryDrawing();
                    d.Geometry = quarterGeometry;
                    d.Brush = white;
                    d.Pen = new Pen(BlackBrush, 1d);
                    img = CreateDrawingImage(d, 0.5, angle, circleDrawing);
                    break;
                case 2:
                    // Element 2 places a black half over the white circle, turned a half turn,
                    // with a thicker pen.
                    angle = 180;
                    d = new GeometryDrawing();
                    d.Geometry = halfGeometry;
                    d.Brush = black;
                    d.Pen = new Pen(BlackBrush, 3d);
                    img = CreateDrawingImage(d, 0.5, angle, circleDrawing);
                    break;
                case 3:
                    // Element 3 places a black quarter, unrotated, over the white circle.
                    angle = 0;
                    d = new GeometryDrawing();
                    d.Geometry = quarterGeometry;
                    d.Brush = black;
                    d.Pen = new Pen(BlackBrush, 1d);
                    img = CreateDrawingImage(d, 0.5, angle, circleDrawing);
                    break;
                default:
                    // Elements from index 4 on show the plain white circle.
                    img = CreateDrawingImage(circleDrawing, 0.5, angle);
                    break;
            }

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Three gold stars built from three geometries, indexed directly by element position.
    /// </summary>
    public void GetStars3Images(IconSetFormat format, int elementCount) {
        Geometry fillStarGeometry = Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star"));
        Geometry starFillGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star_fill"));
        Geometry starStrokeGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/star_stroke"));

        // Order runs from strongest to weakest: fully filled, partly filled, then stroke-only.
        // Only three geometries exist, so elementCount must not exceed 3.
        List<Geometry> geometries = new() {fillStarGeometry, starFillGeometry, starStrokeGeometry};

        Brush gold = GoldBrush;

        // Every star uses the same gold fill and scale; only the geometry differs from one element
        // to the next.
        for (int i = 0; i < elementCount; i++) {
            GeometryDrawing drawing = new GeometryDrawing();
            drawing.Geometry = geometries[i];
            drawing.Brush = gold;
            DrawingImage img = CreateDrawingImage(drawing, 0.5, 0d);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// One flag shape repeated, colored green, gold and red for elements 0 to 2 and white from
    /// element 3 on.
    /// </summary>
    public void GetFlags3Images(IconSetFormat format, int elementCount) {
        Geometry flagMediumGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/flag_medium"));

        for (int i = 0; i < elementCount; i++) {
            Brush brush = GetIconsPalette(i);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = flagMediumGeometry;
            d.Brush = brush;
            DrawingImage img = CreateDrawingImage(d, 0.5, 0d);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Check, warning and cross symbols colored green, gold and red. The list holds three
    /// geometries, so an elementCount above 3 throws on the index.
    /// </summary>
    public void GetSymbols3Images(IconSetFormat format, int elementCount) {
        Geometry checkGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/check"));
        Geometry warningGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/warning"));
        Geometry crossGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/cross"));
        Geometry squareGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rounded_square"));
        Geometry downGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/triangle_down"));

        List<Geometry> geometries = new() {
            checkGeometry,
            warningGeometry,
            crossGeometry
        };

        // Uses the framework's white brush, not the White field; both are opaque white.
        Brush white = Brushes.White;

        GeometryDrawing squareDrawing = new GeometryDrawing();
        squareDrawing.Geometry = squareGeometry;
        squareDrawing.Brush = white;

        GeometryDrawing downDrawing = new GeometryDrawing();
        downDrawing.Geometry = downGeometry;
        downDrawing.Brush = white;

        for (int i = 0; i < elementCount; i++) {
            double k;
            // Per-element scale offsets: element 0 draws at 0.62, element 1 at 0.21 and element 2
            // and later at 0.47.
            if (i >= 1) {
                k = i >= 2 ? 0.05 : -0.21;
            }
            else {
                k = 0.2;
            }

            Brush brush = GetIconsPalette(i);
            GeometryDrawing symbolDrawing = new GeometryDrawing();
            symbolDrawing.Geometry = geometries[i];
            symbolDrawing.Brush = brush;

            // Only the warning symbol gets a backdrop: the white rounded square and the white down
            // triangle fill the first two slots and are painted under the symbol.
            DrawingImage img = i == 1
                ? CreateDrawingImage(symbolDrawing, 0.42 + k, 0d, squareDrawing, downDrawing)
                : CreateDrawingImage(symbolDrawing, 0.42 + k, 0d);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Circled check, exclamation and x symbols colored green, gold and red. As with the plain
    /// symbols, only three geometries exist, so elementCount above 3 throws.
    /// </summary>
    public void GetSymbols3CircledImages(IconSetFormat format, int elementCount) {
        Geometry checkGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/checkmark_shape_noeye_rem"));
        Geometry xGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/character_x_noeye_rem"));
        Geometry exmarkGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/warning_noeyes_rem"));

        // The list order differs from the declaration order: the warning geometry comes second so
        // the middle element uses it.
        List<Geometry> geometries = new() {
            checkGeometry,
            exmarkGeometry,
            xGeometry
        };

        for (int i = 0; i < elementCount; i++) {
            Brush brush = GetIconsPalette(i);

            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = geometries[i];
            d.Brush = brush;

            DrawingImage img = CreateDrawingImage(d, 0.5, 0d);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Four circles fading from red through orange and white to black; elements past index 3 are
    /// plain white.
    /// </summary>
    public void GetRedToBlack4Images(IconSetFormat format, int elementCount) {
        Geometry circleGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/circle"));

        for (int i = 0; i < elementCount; i++) {
            Brush brush;
            // Only the white circle at index 2 gets a visible gray outline; a pen of thickness 0
            // draws nothing.
            int thickness = 0;

            switch (i) {
                case 0:
                    brush = RedBrush;
                    break;
                case 1:
                    brush = OrangeBrush;
                    break;
                case 2:
                    brush = White;
                    thickness = 1;
                    break;
                case 3:
                    brush = BlackBrush;
                    break;
                default:
                    brush = White;
                    break;
            }

            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = circleGeometry;
            d.Brush = brush;
            d.Pen = new Pen(GrayBrush, thickness);
            DrawingImage img = CreateDrawingImage(d, 0.5, 0d);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Signs built from a circle, an upward triangle and a rounded square, colored green, gold and
    /// red.
    /// </summary>
    public void GetSigns3Images(IconSetFormat format, int elementCount) {
        Geometry circleGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/circle"));
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/triangle_up"));
        Geometry squareGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rounded_square"));

        List<Geometry> geometries = new() {
            circleGeometry,
            upGeometry,
            squareGeometry
        };

        for (int i = 0; i < elementCount; i++) {
            // Only element 2 and later are turned by 45 degrees.
            int angle = i < 2 ? 0 : 1;
            // Scales work out to 0.50 for element 0, 0.52 for element 1 and 0.36 for element 2 and
            // later.
            double k = i < 1 ? .08 : i >= 2 ? -.06 : .1;

            Brush brush = GetIconsPalette(i);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = geometries[i];
            d.Brush = brush;
            DrawingImage img = CreateDrawingImage(d, .42 + k, 45 * angle);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Traffic-light circles colored green, gold and red, with gray for the fourth and later
    /// lights. When isBackground is set, each circle is drawn over a gray rounded square.
    /// </summary>
    public void GetTrafficLightsImages(IconSetFormat format, int elementCount, bool isBackground) {
        Geometry circleGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/circle"));
        Geometry squareGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/rounded_square"));

        Brush tintsOfBlack = GrayBrush;
        GeometryDrawing background = new GeometryDrawing();
        background.Geometry = squareGeometry;
        background.Brush = tintsOfBlack;
        // The wide gray pen extends the background beyond the square's geometry on every side.
        background.Pen = new Pen(GrayBrush, 10d);

        for (int i = 0; i < elementCount; i++) {
            Brush brush = i >= 3 ? GrayBrush : GetIconsPalette(i);
            GeometryDrawing drawing = new GeometryDrawing();
            drawing.Geometry = circleGeometry;
            drawing.Brush = brush;
            // The background goes into the first slot so it is drawn first and the circle sits on
            // top.
            DrawingImage img = isBackground
                ? CreateDrawingImage(drawing, 0.5, 0d, background)
                : CreateDrawingImage(drawing, 0.5, 0d);
            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Arrows for four- and five-element sets. Rotation is 45 × (i + 5 + skip) degrees and color is
    /// palette index i + paletteShift.
    /// </summary>
    public void GetArrows45Images(IconSetFormat format, int elementCount, bool isGray) {
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_up"));
        Geometry downGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_down"));

        // Only the four-element branch changes skip; for any other count it stays 0.
        int skip = 0;
        for (int i = 0; i < elementCount; i++) {
            int paletteShift;
            // With four elements: i=0 green at 225, i=1 gold at 270, i=2 gold at 360, i=3 red at
            // 405 degrees, since skip adds one 45-degree step from i=2 on.
            if (elementCount == 4) {
                skip = i < 2 ? 0 : 1;
                paletteShift = i < 2 ? 0 : -1;
            }
            else if (i < 2) {
                paletteShift = 0;
            }
            else {
                paletteShift = i >= 3 ? -2 : -1;
            }

            Brush brush = isGray ? GrayBrush : GetIconsPalette(i + paletteShift);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = isGray ? downGeometry : upGeometry;
            d.Brush = brush;
            DrawingImage img = CreateDrawingImage(d, 0.42, 45 * (i + 5 + skip));

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Three triangles colored green, gold and red. The list repeats the upward geometry for the
    /// third element, which is then turned 180 degrees.
    /// </summary>
    public void GetTriangles3Images(IconSetFormat format, int elementCount) {
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/triangle_up"));
        Geometry downGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/triangle_down"));
        List<Geometry> geometries = new() {
            upGeometry,
            downGeometry,
            upGeometry
        };
        for (int i = 0; i < elementCount; i++) {
            // Only element 2 and later get the half turn.
            int angle = i < 2 ? 0 : 4;
            // The down triangle at index 1 draws at 0.36; the others draw at 0.52.
            double k = i == 1 ? -0.06 : 0.1;

            Brush brush = GetIconsPalette(i);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = geometries[i];
            d.Brush = brush;
            DrawingImage img = CreateDrawingImage(d, 0.42 + k, 45 * angle);

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Three arrows rotated 225, 315 and 405 degrees for i = 0, 1 and 2, using 45 × (2i + 5),
    /// colored green, gold and red unless isGray.
    /// </summary>
    public void GetArrow3Images(IconSetFormatEx format, int elementCount, bool isGray) {
        Geometry upGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_up"));
        Geometry downGeometry =
            Geometry.Parse(Properties.Resources.ResourceManager.GetString("encoded-resources/arrow_down"));

        for (int i = 0; i < elementCount; i++) {
            Brush brush = isGray ? GrayBrush : GetIconsPalette(i);
            GeometryDrawing d = new GeometryDrawing();
            d.Geometry = isGray ? downGeometry : upGeometry;
            d.Brush = brush;
            DrawingImage img = CreateDrawingImage(d, 0.42, 45 * (i * 2 + 5));

            format.Elements.Add(CreateIconSetElement(img, ElementCount, i));
        }

        format.ElementThresholdType = ElementThresholdType;
    }

    /// <summary>
    /// Wraps one drawing in a DrawingImage that scales by scale and then rotates by angle degrees
    /// about the origin. u, v and w are extra layers drawn before the main drawing, so they sit
    /// beneath it.
    /// </summary>
    private static DrawingImage CreateDrawingImage(object drawing, double scale, double angle,
        GeometryDrawing? u = null, GeometryDrawing? v = null, GeometryDrawing? w = null) {
        // The null check comes before the casts so a missing drawing fails as an argument error
        // rather than in a cast.
        if (drawing == null) throw new ArgumentNullException(nameof(drawing));
        // Every missing layer is filled with the main drawing itself, so a call with no extras
        // adds that drawing four times. Any slot that gets this fallback needs the drawing to be a
        // GeometryDrawing, or the cast throws.
        if (u == null) {
            u = (GeometryDrawing) drawing;
        }

        if (v == null) {
            v = (GeometryDrawing) drawing;
        }

        if (w == null) {
            w = (GeometryDrawing) drawing;
        }

        DrawingImage img = new DrawingImage();
        // img and drawingImage name the same object, as do drawingGroup and drawingGrp and tgroup
        // and transformGroup; setting a property through either name changes that one instance.
        DrawingImage drawingImage = img;
        DrawingGroup drawingGroup = new();
        DrawingGroup drawingGrp = drawingGroup;
        TransformGroup tgroup = new();
        TransformGroup transformGroup = tgroup;
        TransformCollection transformCol = new();
        // TransformGroup applies its children in order, so the scale happens first and the
        // rotation acts on the already scaled drawing.
        transformCol.Add(new ScaleTransform(scale, scale));
        transformCol.Add(new RotateTransform(angle));
        transformGroup.Children = transformCol;
        drawingGrp.Transform = tgroup;
        // DrawingCollection draws in insertion order; the main drawing is added last, so it ends
        // up on top.
        DrawingCollection childs = new();
        childs.Add(u);
        childs.Add(v);
        childs.Add(w);
        childs.Add((Drawing) drawing);
        drawingGroup.Children = childs;
        drawingImage.Drawing = drawingGroup;
        return img;
    }

    /// <summary>
    /// Uses the ElementCount property for the threshold, not the elementCount argument. With
    /// ElementCount 5, indices 0 to 4 get 80, 60, 40, 20 and 0.
    /// </summary>
    private IconSetElement CreateIconSetElement(ImageSource img, int elementCount, int index) {
        VelrinexIconSetElement mel = new VelrinexIconSetElement();
        mel.Threshold = 100d * (ElementCount - 1 - index) / ElementCount;
        mel.Icon = img;
        // Every vector element gets the same fixed IconName string, whatever its shape or
        // position.
        mel.IconName = "pomp";
        return mel;
    }

    /// <summary>
    /// Maps element positions to colors: 0 green, 1 gold, 2 red. Any other index, including
    /// negative ones, gets white.
    /// </summary>
    private static Brush GetIconsPalette(int i) {
        switch (i) {
            case 0:
                return GreenBrush;
            case 1:
                return GoldBrush;
            case 2:
                return RedBrush;
            default:
                return White;
        }
    }

    /// <summary>
    /// Element type added by the vector builders; it carries an extra IconName string on top of the
    /// base element's threshold and icon.
    /// </summary>
    public class VelrinexIconSetElement : IconSetElement {
        public string IconName { get; set; }
    }
}
