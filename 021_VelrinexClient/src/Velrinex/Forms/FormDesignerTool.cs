/*
 * Holds a tool's name, caption and description as settable strings, all given to the constructor.
 */
namespace Velrinex.Forms;
public class FormDesignerTool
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
   /// Stores the arguments as given, without checks, so null or empty strings are kept.
   /// </summary>
   public FormDesignerTool(string name, string caption, string description) : base()
   {
      Name = name;
      Caption = caption;
      Description = description;
   }

}
