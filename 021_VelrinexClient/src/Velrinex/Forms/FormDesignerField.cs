/*
 * Describes a designer field by its name, caption and description, the cField it wraps, an
 * optional list of child FormDesignerField entries and a free Tag slot.
 */
using System.Collections.Generic;

using Velrinex.Database;

namespace Velrinex.Forms;
public class FormDesignerField
{
   /// <summary>
   /// This is a public field, not a property, and holds whatever object a caller attaches.
   /// </summary>
   public object Tag;

   string _name;
   public string Name
   {
      set
      {
         _name = value;
      }
      get
      {
         return _name;
      }
   }

   string _caption;
   public string Caption
   {
      set
      {
         _caption = value;
      }
      get
      {
         return _caption;
      }
   }

   string _description;
   public string Description
   {
      set
      {
         _description = value;
      }
      get
      {
         return _description;
      }
   }

   cField _field;
   public cField Field
   {
      set
      {
         _field = value;
      }
      get
      {
         return _field;
      }
   }

   /// <summary>
   /// The constructor does not set this, so it stays null until assigned.
   /// </summary>
   List<FormDesignerField> _fields;
   public List<FormDesignerField> Fields
   {
      set
      {
         _fields = value;
      }
      get
      {
         return _fields;
      }
   }

   public FormDesignerField(cField field, string name, string caption, string description)
   {
      Name = name;
      Caption = caption;
      Description = description;
      Field = field;
   }
}
