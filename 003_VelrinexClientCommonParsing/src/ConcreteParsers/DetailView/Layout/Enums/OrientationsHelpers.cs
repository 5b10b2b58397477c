/*
 * Helpers for layout orientation: testing for the horizontal case, and choosing an axis as either
 * the given one or its cross axis.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums {
   public static class OrientationsHelpers {
      public static bool IsHorizontal(this Orientations orientation) => orientation == Orientations.Horizontal;

      /// <summary>
      /// The primary axis follows isHorizontal and the secondary axis is the other one, so (true,
      /// false) gives Vertical.
      /// </summary>
      public static Orientations GetOrientation(bool isHorizontal, bool isPrimary) {
         if (isPrimary) return isHorizontal ? Orientations.Horizontal : Orientations.Vertical;
         return isHorizontal ? Orientations.Vertical : Orientations.Horizontal;
      }
   }
}
