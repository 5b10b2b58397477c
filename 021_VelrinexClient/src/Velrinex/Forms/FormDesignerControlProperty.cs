/*
 * Represents a named, grouped designer property as an attribute. It also keeps such entries in a
 * list that can be searched by name, ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Forms;
public class FormDesignerControlProperties : List<FormDesignerControlProperty>
{
   /// <summary>
   /// Returns the first entry whose Name matches ignoring case, or null when none match.
   /// </summary>
   public FormDesignerControlProperty Item(string name)
   => Find(property => string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase));
}

public class FormDesignerControlProperty : System.Attribute
{
   string _name;
   public string Name
   {
      get
      {
         return _name;
      }
      set
      {
         _name = value;
      }
   }
   string _group;
   public string Group
   {
      get
      {
         return _group;
      }
      set
      {
         _group = value;
      }
   }

   public FormDesignerControlProperty(string group, string name)
   : base()
   {
      Group = group;
      Name = name;
   }
}
