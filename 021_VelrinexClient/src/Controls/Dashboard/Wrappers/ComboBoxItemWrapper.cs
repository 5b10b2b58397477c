/*
 * Item types for combo boxes that pair a display name with a value. ToString returns only the
 * name, so a WPF ComboBox with no display path shows the name. The generic form carries a typed
 * value, and the string form defaults the value to the name.
 */
namespace Velrinex.Client.Controls.Dashboard.Wrappers;

public class ComboBoxItemWrapper<T>
{
   private string name;
   private T value;

   public string Name
   {
      get => this.name;
      set => this.name = value;
   }

   public T Value
   {
      get { return this.value; }
      set { this.value = value; }
   }

   /// <summary>
   /// Value keeps default(T), for example null for reference types or 0 for int.
   /// </summary>
   public ComboBoxItemWrapper(string name)
   {
      this.Name = name;
   }

   public ComboBoxItemWrapper(string name, T value)
   {
      this.Name  = name;
      this.Value = value;
   }

   public override string ToString()
   {
      return Name;
   }
}

public class ComboBoxItemWrapper
{
   private string name;
   private string value;

   public string Name
   {
      get => this.name;
      set => this.name = value;
   }

   public string Value
   {
      get { return this.value; }
      set { this.value = value; }
   }

   public ComboBoxItemWrapper(string name)
   {
      this.Name  = name;
      // Without an explicit value, the name doubles as the value, so ("Sand") gives Name and Value
      // both equal to "Sand".
      this.Value = name;
   }

   public ComboBoxItemWrapper(string name, string value)
   {
      this.Name  = name;
      this.Value = value;
   }

   public override string ToString()
   {
      return this.Name;
   }
}
