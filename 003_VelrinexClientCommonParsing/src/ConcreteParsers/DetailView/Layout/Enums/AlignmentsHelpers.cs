/*
 * Translates between the axis-neutral Alignments values and the concrete horizontal and vertical
 * alignment enums, in both directions. Start maps to Left or Top, End maps to Right or Bottom, and
 * Center and Stretch keep their names. A value converted out and back is unchanged: End becomes
 * Right, and Right becomes End again. Each method throws for any value outside its four handled
 * members.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums {
   using System;
   using Velrinex.Client.Common.Logging;

   public static class AlignmentsHelpers {
      /// <summary>
      /// Passed to Log.Error in every default branch as the type that reports the failure.
      /// </summary>
      private static readonly Type ThisType = typeof(AlignmentsHelpers);

      public static HorizontalAlignments ToHorizontalAlignment(this Alignments alignment) {
         switch (alignment) {
            case Alignments.Start:
               return HorizontalAlignments.Left;
            case Alignments.Center:
               return HorizontalAlignments.Center;
            case Alignments.End:
               return HorizontalAlignments.Right;
            case Alignments.Stretch:
               return HorizontalAlignments.Stretch;
            default:
               // An undefined value, such as an integer cast to Alignments, lands here; the result
               // of Log.Error for an ArgumentOutOfRangeException naming the parameter is thrown,
               // so callers never get a fallback alignment.
               throw Log.Error(ThisType, new ArgumentOutOfRangeException(nameof(alignment)), $"Unknown alignment {alignment}!");
         }
      }

      public static VerticalAlignments ToVerticalAlignment(this Alignments alignment) {
         switch (alignment) {
            case Alignments.Start:
               return VerticalAlignments.Top;
            case Alignments.Center:
               return VerticalAlignments.Center;
            case Alignments.End:
               return VerticalAlignments.Bottom;
            case Alignments.Stretch:
               return VerticalAlignments.Stretch;
            default:
               throw Log.Error(ThisType, new ArgumentOutOfRangeException(nameof(alignment)), $"Unknown alignment {alignment}!");
         }
      }

      /// <summary>
      /// Inverse of ToHorizontalAlignment: each of the four horizontal values maps back to the
      /// Alignments member that produces it.
      /// </summary>
      public static Alignments ToAlignment(this HorizontalAlignments alignment) {
         switch (alignment) {
            case HorizontalAlignments.Left:
               return Alignments.Start;
            case HorizontalAlignments.Center:
               return Alignments.Center;
            case HorizontalAlignments.Right:
               return Alignments.End;
            case HorizontalAlignments.Stretch:
               return Alignments.Stretch;
            default:
               throw Log.Error(ThisType, new ArgumentOutOfRangeException(nameof(alignment)), $"Unknown alignment {alignment}!");
         }
      }

      public static Alignments ToAlignment(this VerticalAlignments alignment) {
         switch (alignment) {
            case VerticalAlignments.Top:
               return Alignments.Start;
            case VerticalAlignments.Center:
               return Alignments.Center;
            case VerticalAlignments.Bottom:
               return Alignments.End;
            case VerticalAlignments.Stretch:
               return Alignments.Stretch;
            default:
               throw Log.Error(ThisType, new ArgumentOutOfRangeException(nameof(alignment)), $"Unknown alignment {alignment}!");
         }
      }
   }
}
