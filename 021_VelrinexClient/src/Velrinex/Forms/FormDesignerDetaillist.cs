/*
 * Holds a detail list's name, caption and description as three settable strings, which the
 * constructor fills and the properties can change later.
 */
namespace Velrinex.Forms;
public class FormDesignerDetaillist
{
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

   /// <summary>
   /// Arguments are stored without checks, so null or empty strings are kept as given.
   /// </summary>
   public FormDesignerDetaillist(string name, string caption, string description)
      : base()
   {
      Name = name;
      Caption = caption;
      Description = description;
   }
}
