/*
 * A layout group that carries a header, an orientation, a view and a list of child elements, and
 * resolves primary and secondary alignment against its own orientation.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout {
   using System.Collections.Generic;
   using System.Linq;
   using System.Xml.Linq;
   using Base;
   using Collections;
   using Enums;
   using Velrinex.Client.Common.Utils.Helpers;

   public class LayoutGroupXml : LayoutElementXml {
      public LayoutGroupXml(XElement rootXml) : base(rootXml) { }

      public new string Header {
         get => base.Header;
         set => base.Header = value;
      }

      public new Orientations Orientation {
         get => base.Orientation;
         set => base.Orientation = value;
      }

      public new GroupViews View {
         get => base.View;
         set => base.View = value;
      }

      public new XElementList<LayoutElementXml> Layout {
         get => base.Layout;
         set => base.Layout = value;
      }

      protected override HorizontalAlignments? DefaultHorizontalAlignment => null;
      protected override VerticalAlignments? DefaultVerticalAlignment => null;

      public bool IsHorizontal => this.Orientation.IsHorizontal();

      /// <summary>
      /// The group's orientation serves as the axis flag, so in a horizontal group the primary
      /// alignment is HorizontalAlignment. Any Orientation other than Horizontal counts as
      /// vertical.
      /// </summary>
      public Alignments? GetAlignment(bool isPrimary) => base.GetAlignment(isPrimary, this.IsHorizontal);

      public void SetAlignment(Alignments alignment, bool isPrimary) {
         // The base. call binds directly to LayoutElementXml's implementation, bypassing any
         // subclass override of the three-argument overload.
         base.SetAlignment(alignment, isPrimary, this.IsHorizontal);
      }

      /// <summary>
      /// Yields whatever this.Yield() produces, then each child's Enumerate results in list order.
      /// A child that is itself a group expands its own children, so nested groups are walked
      /// depth-first.
      /// </summary>
      public override IEnumerable<LayoutElementBaseXml> Enumerate() =>
         this.Yield().Concat(this.Layout.SelectMany(lex => lex.Enumerate()));
   }
}
