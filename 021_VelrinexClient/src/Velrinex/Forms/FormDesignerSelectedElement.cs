/*
 * Records a selected UI element with two original offsets and two flags that mark whether its left
 * and top offsets may be changed. The second class is a plain list of these records.
 */
using System.Collections.Generic;
using System.Windows;

namespace Velrinex.Forms;
public class FormDesignerSelectedElement
{
   UIElement _element;
   public UIElement Element
   {
      set
      {
         _element = value;
      }
      get
      {
         return _element;
      }
   }

   /// <summary>
   /// The constructor assigns nothing, so this and the vertical offset start at 0 and both flags
   /// start false until set.
   /// </summary>
   double _origHorizOffset;
   public double OrigHorizOffset
   {
      set
      {
         _origHorizOffset = value;
      }
      get
      {
         return _origHorizOffset;
      }
   }

   double _origVertOffset;
   public double OrigVertOffset
   {
      set
      {
         _origVertOffset = value;
      }
      get
      {
         return _origVertOffset;
      }
   }

   bool _modifyLeftOffset;
   public bool ModifyLeftOffset
   {
      set
      {
         _modifyLeftOffset = value;
      }
      get
      {
         return _modifyLeftOffset;
      }
   }

   bool _modifyTopOffset;
   public bool ModifyTopOffset
   {
      set
      {
         _modifyTopOffset = value;
      }
      get
      {
         return _modifyTopOffset;
      }
   }

   public FormDesignerSelectedElement()
      : base()
   {
   }
}

/// <summary>
/// Adds nothing to List beyond its own type name.
/// </summary>
public class FormDesignerSelectedElements : List<FormDesignerSelectedElement>
{
   public FormDesignerSelectedElements()
      : base()
   {
   }
}
