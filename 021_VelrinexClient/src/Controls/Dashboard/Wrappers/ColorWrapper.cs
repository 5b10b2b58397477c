/*
 * Maps each TileColor value to a fixed WPF brush and a German display name for dashboard tiles. A
 * static dictionary holds one entry per color. Each entry carries the color value, its
 * SolidColorBrush and a ColorWrapper built once from that value. The static constructor adds Gray
 * to that dictionary after the field initializers have run. ToBrush looks up an instance's brush,
 * GetAvailableTileBackgrounds lists every stored wrapper, and the implicit conversion lets a plain
 * TileColor be used wherever a ColorWrapper is expected.
 */
namespace Velrinex.Client.Controls.Dashboard.Wrappers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Controls.Dashboard.Enumerables;
using Common.Wrappers;

public class ColorWrapper : EnumerableWrapper<TileColor>
{
   /// <summary>
   /// Builds its own ColorWrapper once, so repeated calls to GetAvailableTileBackgrounds hand out
   /// these same stored instances rather than new ones.
   /// </summary>
   private class TileColoration
   {
      public   TileColor       Type  { get; set; }
      public   SolidColorBrush Brush { get; set; }
      public   ColorWrapper    Color { get; private set; }

      public TileColoration(TileColor tileColor, SolidColorBrush brush)
      {
         this.Type  = tileColor;
         this.Brush = brush;
         // Goes through the implicit TileColor-to-ColorWrapper operator below, which creates a new
         // wrapper.
         this.Color = tileColor;
      }
   }

   /// <summary>
   /// Holds seventeen entries, none of them Gray. Each brush is opaque (alpha 255) and is created
   /// once, so every caller of ToBrush for a color gets the same instance, and changing that brush
   /// changes every tile using the color.
   /// </summary>
   static readonly Dictionary<TileColor, TileColoration> tileColorations = new Dictionary<TileColor, TileColoration>
                                                                                             {
                                                                                                { TileColor.QuanozaBlue, new TileColoration(TileColor.QuanozaBlue, new SolidColorBrush(Color.FromArgb(255, 0, 113, 153))) },
                                                                                                { TileColor.QuanozaGreen, new TileColoration(TileColor.QuanozaGreen, new SolidColorBrush(Color.FromArgb(255, 134, 189, 52))) },
                                                                                                { TileColor.Cayenne, new TileColoration(TileColor.Cayenne, new SolidColorBrush(Color.FromArgb(255, 224, 73, 82))) },
                                                                                                { TileColor.CelosiaOrange, new TileColoration(TileColor.CelosiaOrange, new SolidColorBrush(Color.FromArgb(255, 210, 113, 62))) },
                                                                                                { TileColor.Comfrey, new TileColoration(TileColor.Comfrey, new SolidColorBrush(Color.FromArgb(255, 91, 119, 96))) },
                                                                                                { TileColor.DazzlingBlue, new TileColoration(TileColor.DazzlingBlue, new SolidColorBrush(Color.FromArgb(255, 56, 79, 159))) },
                                                                                                { TileColor.Freesia, new TileColoration(TileColor.Freesia, new SolidColorBrush(Color.FromArgb(255, 243, 193, 44))) },
                                                                                                { TileColor.MagentaPurple, new TileColoration(TileColor.MagentaPurple, new SolidColorBrush(Color.FromArgb(255, 108, 38, 74))) },
                                                                                                { TileColor.Paloma, new TileColoration(TileColor.Paloma, new SolidColorBrush(Color.FromArgb(255, 159, 155, 152))) },
                                                                                                { TileColor.PlacidBlue, new TileColoration(TileColor.PlacidBlue, new SolidColorBrush(Color.FromArgb(255, 139, 173, 211))) },
                                                                                                { TileColor.PurpleHaze, new TileColoration(TileColor.PurpleHaze, new SolidColorBrush(Color.FromArgb(255, 128, 114, 150))) },
                                                                                                { TileColor.Sand, new TileColoration(TileColor.Sand, new SolidColorBrush(Color.FromArgb(255, 204, 165, 126))) },
                                                                                                { TileColor.Red, new TileColoration(TileColor.Red, new SolidColorBrush(Color.FromArgb(255, 255, 0, 0))) },
                                                                                                { TileColor.White, new TileColoration(TileColor.White, new SolidColorBrush(Color.FromArgb(255, 255, 255, 255))) },
                                                                                                { TileColor.VioletTulip, new TileColoration(TileColor.VioletTulip, new SolidColorBrush(Color.FromArgb(255, 143, 156, 255))) },
                                                                                                { TileColor.Hemlock, new TileColoration(TileColor.Hemlock, new SolidColorBrush(Color.FromArgb(255, 156, 245, 166))) },
                                                                                                { TileColor.RadiantOrchid, new TileColoration(TileColor.RadiantOrchid, new SolidColorBrush(Color.FromArgb(255, 173, 89, 255))) },
                                                                                                };
   static TileColoration Gray = new TileColoration(TileColor.Gray, new SolidColorBrush(Color.FromArgb(255, 30, 30, 30)));

   static ColorWrapper()
   {
      // Putting Gray into the dictionary makes it appear in GetAvailableTileBackgrounds and lets
      // ToBrush find it by lookup instead of through the fallback.
      tileColorations[TileColor.Gray] = Gray;
   }

   /// <summary>
   /// Returns the German display name used by list and combo box controls. Any TileColor value that
   /// has no case here throws instead of returning text.
   /// </summary>
   public override string ToString()
   {
      return this.Type switch
             {
                TileColor.Gray           => "Schiefergrau"
              , TileColor.QuanozaBlue    => "Quanoza-Blau"
              , TileColor.QuanozaGreen   => "Quanoza-Grün"
              , TileColor.Comfrey        => "Beinwell"
              , TileColor.Freesia        => "Freesie"
              , TileColor.Cayenne        => "Cayennepfeffer"
              , TileColor.DazzlingBlue   => "Strahlendblau"
              , TileColor.PurpleHaze     => "Purpurner Nebel"
              , TileColor.PlacidBlue     => "Friedliches Blau"
              , TileColor.MagentaPurple  => "Magenta Purpur"
              , TileColor.Paloma         => "Paloma"
              , TileColor.Sand           => "Sand"
              , TileColor.CelosiaOrange  => "Celosia Orange"
              , TileColor.Red            => "Rot"
              , TileColor.White          => "Weiß"
              , TileColor.VioletTulip    => "Vergissmeinnicht"
              , TileColor.Hemlock        => "Schierling"
              , TileColor.RadiantOrchid  => "Radiant Orchid"
              , _                        => throw new ArgumentNullException()
             };
   }

   /// <summary>
   /// Each conversion builds a new instance, so two wrappers made from the same TileColor are
   /// separate objects.
   /// </summary>
   public static implicit operator ColorWrapper(TileColor type)
   {
      return new ColorWrapper { Type = type };
   }

   /// <summary>
   /// For a value missing from the dictionary, this falls back to the Gray brush. For example, a
   /// TileColor added to the enum without a dictionary entry is drawn with the dark gray brush (30,
   /// 30, 30).
   /// </summary>
   public SolidColorBrush ToBrush()
   {
      if (tileColorations.TryGetValue(this.Type, out TileColoration colorPair))
         return colorPair.Brush;

      return ColorWrapper.Gray.Brush;
   }

   public static IEnumerable<ColorWrapper> GetAvailableTileBackgrounds()
   {
      // The query runs lazily. Each enumeration reads the dictionary as it is at that moment and
      // yields the stored wrappers, Gray included.
      return tileColorations.Values.Select(c => c.Color);
   }
}
