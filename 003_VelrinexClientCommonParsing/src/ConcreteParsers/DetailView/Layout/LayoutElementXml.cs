/*
 * Wraps a layout element's XML so callers can read and write its alignment and size in terms of a
 * primary and a secondary axis instead of fixed horizontal and vertical ones. The forHorizontal
 * flag says whether the primary axis is horizontal. GetAlignment, SetAlignment and
 * GetSizeComponent all pick the same underlying member for the same flags, so an alignment set
 * through one pair of flags is read back through that same pair.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout {
   using System.Collections.Generic;
   using System.Xml.Linq;
   using Base;
   using Enums;

   public class LayoutElementXml : LayoutElementBaseXml {
      public LayoutElementXml(XElement rootXml) : base(rootXml) { }

      /// <summary>
      /// Each of these new members hides the inherited member of the same name and forwards get and
      /// set straight to it, making it reachable through this type.
      /// </summary>
      public new int Height {
         get => base.Height;
         set => base.Height = value;
      }

      public new HorizontalAlignments? HorizontalAlignment {
         get => base.HorizontalAlignment;
         set => base.HorizontalAlignment = value;
      }

      public new string ID {
         get => base.ID;
         set => base.ID = value;
      }

      public new int SelectedTabIndex {
         get => base.SelectedTabIndex;
         set => base.SelectedTabIndex = value;
      }

      public new VerticalAlignments? VerticalAlignment {
         get => base.VerticalAlignment;
         set => base.VerticalAlignment = value;
      }

      public new int Width {
         get => base.Width;
         set => base.Width = value;
      }

      protected override HorizontalAlignments? DefaultHorizontalAlignment => null;
      protected override VerticalAlignments? DefaultVerticalAlignment => null;

      /// <summary>
      /// Primary on a horizontal axis and secondary on a vertical axis both read
      /// HorizontalAlignment, and the other two cases read VerticalAlignment. A null stored
      /// alignment yields null rather than a conversion.
      /// </summary>
      public virtual Alignments? GetAlignment(bool forPrimary, bool forHorizontal) {
         if (!forHorizontal) return forPrimary ? this.VerticalAlignment?.ToAlignment() : this.HorizontalAlignment?.ToAlignment();
         return forPrimary ? this.HorizontalAlignment?.ToAlignment() : this.VerticalAlignment?.ToAlignment();
      }

      public virtual void SetAlignment(Alignments alignment, bool forPrimary, bool forHorizontal) {
         if (!forHorizontal) {
            if (!forPrimary) {
               this.HorizontalAlignment = alignment.ToHorizontalAlignment();
               return;
            }
            this.VerticalAlignment = alignment.ToVerticalAlignment();
            return;
         }
         if (forPrimary) {
            this.HorizontalAlignment = alignment.ToHorizontalAlignment();
            return;
         }
         this.VerticalAlignment = alignment.ToVerticalAlignment();
      }

      /// <summary>
      /// Example: forPrimary true with forHorizontal false returns Height; forPrimary false with
      /// forHorizontal false returns Width.
      /// </summary>
      public int GetSizeComponent(bool forPrimary, bool forHorizontal) {
         if (forPrimary) return forHorizontal ? this.Width : this.Height;
         return forHorizontal ? this.Height : this.Width;
      }

      /// <summary>
      /// A plain element enumerates only itself, while groups override this to add their children.
      /// </summary>
      public override IEnumerable<LayoutElementBaseXml> Enumerate() {
         yield return this;
      }
   }
}
