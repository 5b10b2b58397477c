/*
 * Extension methods that find properties and interfaces by reflection against an object's runtime
 * type, passing failures through Log.Error and throwing what it returns. GetPropertyValue and
 * SetPropertyValue both go through GetPropertyInfo, which asks the private GetProperty to choose
 * among same-named matches and throws MissingMemberException when none exists. The interface
 * helpers all end in SelectLeafInterface, which keeps only interfaces that no other candidate
 * inherits and requires exactly one to remain.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velrinex.Client.Common.Utils.Helpers
{
  public static class ReflectionHelpers
  {
    
        /// <summary>
        /// Passed to Log.Error as the source type of logged failures.
        /// </summary>
        private static readonly Type _classType = typeof (ReflectionHelpers);
        /// <summary>
        /// The default bindingFlags of the property methods below is this same combination, so
        /// static and non-public properties are found unless the caller narrows it.
        /// </summary>
        public const BindingFlags BindingFlagsAll = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    public const BindingFlags BindingFlagsPublic = BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static;
    public const BindingFlags BindingFlagsNonPublic = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static;
    public const BindingFlags BindingFlagsStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    public const BindingFlags BindingFlagsInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public const BindingFlags BindingFlagsPublicInstance = BindingFlags.Instance | BindingFlags.Public;

    //---------------------------------------------------------------------

    public static PropertyInfo[] GetPropertyInfos(this object obj, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
    {
      // Uses the runtime type, so a derived instance exposes its own properties; a null obj throws
      // NullReferenceException.
      return obj.GetType().GetProperties(bindingFlags);
    }

    //---------------------------------------------------------------------

    public static PropertyInfo GetPropertyInfo(this object obj, string propertyName, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
    {
      var type = obj.GetType();
      PropertyInfo property = GetProperty(type, propertyName, bindingFlags);
      // Null from GetProperty covers any name with no match; the property name and type go into
      // the exception message.
      if (property == null)
        throw Log.Error(_classType, (Exception) new MissingMemberException(string.Format("Property '{0}' could not be resolved in '{1}'", propertyName, type)), nameof (GetPropertyInfo));
      return property;
    }

    private static PropertyInfo GetProperty(Type type, string propertyName, BindingFlags bindingFlags)
    {
      // Several matches are possible, for example overloaded indexers that share a name, so all
      // are collected before choosing.
      List<PropertyInfo> list = (type != null ? type.GetProperties(bindingFlags).Where(x => x.Name == propertyName) : (IEnumerable<PropertyInfo>) null)?.ToList();
      if (list == null || list.Count == 0)
        return (PropertyInfo) null;
      // Prefers a property declared on the type itself over inherited ones; otherwise takes the
      // first match, and GetProperties returns properties in no guaranteed order.
      PropertyInfo propertyInfo = list.FirstOrDefault(x => x.DeclaringType == type);
      if (propertyInfo == (PropertyInfo) null)
        propertyInfo = list.First();
      return propertyInfo;
    }

    //---------------------------------------------------------------------

    public static T GetPropertyValue<T>(this object obj, string propertyName = null, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
    {
      // The cast throws InvalidCastException for a value of another type, and
      // NullReferenceException when the value is null and T is a non-nullable value type.
      return (T) obj.GetPropertyValue(propertyName, bindingFlags);
    }

    /// <summary>
    /// Leaving propertyName null matches no property name, so the lookup throws
    /// MissingMemberException.
    /// </summary>
    public static object GetPropertyValue(this object obj, string propertyName = null, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
    {
      PropertyInfo propertyInfo = obj.GetPropertyInfo(propertyName, bindingFlags);
      // For a static property GetValue ignores the obj argument; the null index array suits only
      // non-indexed properties.
      return propertyInfo.GetValue(obj, (object[]) null);
    }

    public static void SetPropertyValue(this object obj, object value, string propertyName = null, BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
    {
      PropertyInfo propertyInfo = obj.GetPropertyInfo(propertyName, bindingFlags);
      // SetValue throws for a property with no setter, and value must be assignable to the
      // property type.
      propertyInfo.SetValue(obj, value, (object[]) null);
    }

    public static Type GetLeafInterface(this object instance, Func<Type, bool> interfaceFilter = null)
    {
      return instance.GetType().GetLeafInterface(interfaceFilter);
    }

    public static Type GetLeafInterface(this Type instanceType, Func<Type, bool> interfaceFilter = null)
    {
      return instanceType.GetInterfaces().SelectLeafInterface(interfaceFilter);
    }

    public static Type SelectLeafInterface(this IEnumerable<Type> interfaces, Func<Type, bool> interfaceFilter = null)
    {
      if (interfaceFilter != null)
        interfaces = interfaces.Where(interfaceFilter);
      // Materialises a possibly lazy sequence once, since the leaf test below scans the whole list
      // for every element.
      IList<Type> source = interfaces as IList<Type> ?? interfaces.ToList();
      // Keeps each interface that appears in no other candidate's GetInterfaces; for {IList<int>,
      // ICollection<int>, IEnumerable<int>, IEnumerable} only IList<int> remains, because
      // IList<int> lists each of the other three.
      var list = source.Where(typeOuter => !source.Any(typeInner => CollectionHelpers.Contains(typeInner.GetInterfaces(), typeOuter))).ToList();
      Type type = list.FirstOrDefault();
      // Zero leaves, which only empty or fully filtered input can give, and several unrelated
      // leaves both throw, with the candidate names joined in the message.
      if (list.Count != 1)
        throw Log.Error(ReflectionHelpers._classType, new Exception("No leaf interface contained in '" + source.Select(item => item.Name).Join(", ") + "'"), nameof (SelectLeafInterface));
      return type;
    }
  }
}
