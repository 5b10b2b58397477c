using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.Utils.Helpers
{
    /// <summary>
    /// Helper class for general usage
    /// </summary>
  public static class GeneralHelpers
  {
    #region TryParse

    /// <summary>
    /// TryParse the given string to an enum of type T. safe cast on error
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumStr"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static T ToEnumSafe<T> ( this string enumStr, bool ignoreCase = true ) where T : struct
    {
      // On a failed parse TryParse leaves the out value at default(T), which is returned. Numeric
      // strings parse even when no member has that value.
      Enum.TryParse<T>( enumStr, ignoreCase, out T safeEnum );
      return safeEnum;
    }

    /// <summary>
    /// TryParse the given object to an enum of type T. safe cast on error
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumObj"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static T ToEnumSafe<T> ( this object enumObj, bool ignoreCase = true ) where T : struct
    {
      // A null object yields default(T) without parsing.
      return enumObj?.ToString().ToEnumSafe<T>(ignoreCase) ?? default(T);
    }

    #endregion TryParse

    #region ToEnum

    /// <summary>
    /// Parses the given enum string to an enum of type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumStr"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static T ToEnum<T>(this string enumStr, bool ignoreCase = true) where T: struct
    {
      return (T)ToEnum(enumStr, typeof(T), ignoreCase);
    }

    /// <summary>
    /// Parses the given enum string to an enum of type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumStr"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static object ToEnum(this string enumStr, Type enumType, bool ignoreCase = true)
    {
      // Unlike ToEnumSafe, this throws on a null, empty or unknown name.
      return Enum.Parse(enumType, enumStr, ignoreCase);
    }

    /// <summary>
    /// Parses the given enum object to an enum of type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumObj"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static T ToEnum<T> ( this object enumObj, bool ignoreCase = true ) where T : struct
    {
      // A null object is passed on as a null string, so Enum.Parse throws instead of returning a
      // default.
      return (enumObj != null ? enumObj.ToString() : null).ToEnum<T>(ignoreCase);
    }

    /// <summary>
    /// Parses the given enum object to an enum of type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumObj"></param>
    /// <param name="ignoreCase"></param>
    /// <returns></returns>
    public static object ToEnum ( this object enumObj, Type enumType, bool ignoreCase = true )
    {
      return (enumObj != null ? enumObj.ToString() : null).ToEnum ( enumType, ignoreCase );
    }

    #endregion ToEnum

    #region CompareToSafe

    /// <summary>
    /// CompareTo without exceptions
    /// </summary>
    /// <param name="comparable"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static int CompareToSafe ( this IComparable comparable, object obj )
    {
      var retCode = 0;

      try
      {
        // A null receiver sorts as -1, before anything, without calling CompareTo. A CompareTo
        // that throws (for example on a type mismatch) is logged and treated as equal (0).
        retCode = comparable?.CompareTo(obj) ?? -1;
      }
      catch (Exception)
      {
        Log.Warn(typeof(GeneralHelpers), $"CompareToSafe|Comparable={comparable}|Type ={comparable?.GetType().Name}|Obj ={obj}|Obj.Type ={obj?.GetType().Name}" );
        retCode = 0;
      }
      
      return retCode;
    }

    /// <summary>
    /// limits <see langword="value" /> to the range <see langword="min" /> and <see langword="max" />, if given
    /// </summary>
    /// <param name="value"></param>
    /// <param name="min">The minimum value to use as the lower bound of the range.</param>
    /// <param name="max">The maximum value to use as the higher bound of the range.</param>
    /// <returns>The value limited to the range of <see langword="min" /> and <see langword="max" />, if given</returns>
    public static T LimitToRange<T>(this T value, T? min = null, T? max = null) where T : struct, IComparable<T>
    {
      // Min is checked before max. If min is greater than max, a value below min returns min and a
      // value above max returns max.
      if (min != null && Comparer<T>.Default.Compare(value, min.Value) < 0)
        return min.Value;
      if (max != null && Comparer<T>.Default.Compare(value, max.Value) > 0)
        return max.Value;
      return value;
    }

    #endregion CompareToSafe

    #region EqualsSafe

    /// <summary>
    /// Compares without exceptions
    /// </summary>
    /// <param name="equatable"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    public static bool EqualsSafe<T> ( this IEquatable<T> equatable, T other )
    {
      try
      {
        // A null receiver is never equal, even to a null other.
        return equatable == null ? false : equatable.Equals(other);
      }
      catch (Exception)
      {
        Log.Warn(typeof(GeneralHelpers), $"EqualsSafe|Equatable={equatable}|Type ={equatable?.GetType().Name}|Other ={other}|Other.Type ={other?.GetType().Name}" );
        return false;
      }
    }

    /// <summary>
    /// Equal for strings with using a fallback for possible exceptions
    /// </summary>
    /// <param name="equatable"></param>
    /// <param name="other"></param>
    /// <param name="stringComparison"></param>
    /// <returns></returns>
    public static bool EqualsSafe ( this string equatable, string other, StringComparison stringComparison )
    {
      var isEquals = false;

      try
      {
        // A null receiver gives false, even when other is null too.
        isEquals = equatable?.Equals( other, stringComparison ) ?? false;
      }
      catch (Exception)
      {
        Log.Warn(typeof(GeneralHelpers), $"EqualsSafe|Equatable='{equatable}'|Type ={equatable?.GetType().Name}|Other ='{other}'|Other.Type ={other?.GetType().Name}" );
        isEquals = false;
      }

      return isEquals;
    }

    #endregion EqualsSafe

    #region DateTime

    /// <summary>
    /// Get the Monday of the week of the specified <paramref name="date" />.
    /// </summary>
    /// <param name="date"></param>
    /// <returns>The Monday of the week of <paramref name="date" />.</returns>
    public static DateTime MondayOfThisWeek(this DateTime date)
    {
      var dayOfWeek = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int) date.DayOfWeek;
      // to get Monday as first day of week, we set Monday index to 1
      var addDays = 1 - dayOfWeek;

      return date.AddDays(addDays);
    }

    /// <summary>
    /// Checks if this DateTime has a date.
    /// </summary>
    public static bool HasDate(this DateTime dateTime) { return dateTime.Date != DateTime.MinValue.Date; }

    /// <summary>
    /// Checks if this DateTime has a time.
    /// </summary>
    public static bool HasTime(this DateTime dateTime) { return dateTime.TimeOfDay != TimeSpan.Zero; }

    /// <summary>Returns <see cref="TimeZoneInfo.Local" /> if Kind is Local, <see cref="TimeZoneInfo.Utc" /> if Kind is Utc and <see langword="null" /> for Unspecified</summary>
    public static TimeZoneInfo ToTimeZoneInfo(this DateTimeKind dateTimeKind)
    {
      switch (dateTimeKind)
      {
        case DateTimeKind.Unspecified: return null;
        case DateTimeKind.Utc: return TimeZoneInfo.Utc;
        case DateTimeKind.Local: return TimeZoneInfo.Local;
        // Reached only for values cast to DateTimeKind outside the defined members.
        default: throw new ArgumentOutOfRangeException("dateTimeKind");
      }
    }

    #endregion DateTime

    /// <summary>
    /// Creates and returns an exception containing all the values in the given IDictionary as additional data on the exception
    /// </summary>
    public static T WithData<T>(this T exception, System.Collections.IDictionary dictionary)
      where T : Exception
    {
      foreach ( var key in dictionary.Keys )
      {
        exception.AddData(key, dictionary[key]);
      }

      return exception;
    }

    /// <summary>
    /// Creates and returns an exception containing all the values in the given anonymous object as additional data on the exception
    /// </summary>
    public static T WithData<T>(this T exception, object anonymInstance)
      where T : Exception
    {
      // Every public instance property becomes one Data entry under its property name, with
      // duplicates handled by AddData.
      foreach ( var prop in anonymInstance.GetType().GetProperties() )
      {
        exception.AddData(prop.Name, prop.GetValue(anonymInstance, null));
      }

      return exception;
    }

    /// <summary>
    /// Adds an another value to the exception whith the typename of <paramref name="value" /> as the key and <paramref name="value" /> as the value.
    /// </summary>
    /// <exception cref="InvalidOperationException">The <see cref="Exception.Data" /> collection is read-only.</exception>
    public static void AddData(this Exception e, object value)
    {
      // Value must not be null, since its runtime type name is the key.
      e.AddData(value.GetType().Name, value);
    }

    /// <summary>
    /// Adds an another value to the exception. If <paramref name="key" /> already exists, the data will be added with key=[key]_[integer in range 0-99998]
    /// </summary>
    public static void AddData(this Exception e, object key, object value)
    {
      // A key already present with an equal value is skipped, so attaching the same data twice
      // leaves one entry. Stored values are never null (see below), so the Equals call has a
      // non-null receiver.
      if (e.Data.Keys.Contains(key))
        {
          if (e.Data[key].Equals(value))
            return;

          // A different value under an existing key goes under "key_N" with N from 0 to 99998. The
          // generator is seeded with the current millisecond (0 to 999). If "key_N" is also
          // present, the recursive call repeats this check for that key.
          var millisecond = DateTime.Now.Millisecond;
          var rand        = new Random(millisecond).Next(99999);
          e.AddData($"{key}_{rand}", value ?? nameof(value));
          return;
        }

        // A null value is stored as the literal text "value" (nameof yields the parameter name).
        // This keeps nulls out of Data and keeps the Equals check above from failing.
        e.Data.Add(key, value ?? nameof(value));
    }

    /// <summary>
    /// Converts a dictionary to a dynamic expando object
    /// </summary>
    /// <param name="dictionary">A dictionary</param>
    public static ExpandoObject ToExpando(this IDictionary<string, object> dictionary)
    {
      var expando    = new ExpandoObject();
      // Adding through the collection interface makes each pair a dynamic member of the expando.
      var expandoPairs = expando as ICollection<KeyValuePair<string, object>>;

      foreach ( var item in dictionary )
      {
        expandoPairs.Add(item);
      }

      return expando;
    }

    /// <summary>
    /// Indicates whether a <c>Nullable</c> value has no value.
    /// </summary>
    /// <typeparam name="T">A struct type.</typeparam>
    public static bool IsEmpty<T>(this Nullable<T> nullable)
      where T : struct { return !nullable.HasValue || !nullable.HasValue; }

    /// <summary>
    /// Use this when comparing decimal variables, due to the fact that decimals can be off in the last few hundredth place.
    /// </summary>
    /// <param name="d1">The first decimal value to compare</param>
    /// <param name="d2">The second decimal value to compare</param>
    /// <param name="tolerance">The difference of 'd1' minus 'd2' below which both are considered equal</param>
    /// <returns>True if equal, false otherwise</returns>
    public static bool IsEqualTo(this decimal d1, decimal d2, decimal tolerance = 0.001m) { return (Math.Abs(d1 - d2) < tolerance); }

    /// <summary>
    /// Use this when comparing double variables, due to the fact that doubles can be off in the last few hundredth place.
    /// </summary>
    /// <param name="d1">The first double value to compare</param>
    /// <param name="d2">The second double value to compare</param>
    /// <param name="tolerance">The difference of 'd1' minus 'd2' below which both are considered equal</param>
    /// <returns>True if equal, false otherwise</returns>
    public static bool IsEqualTo(this double d1, double d2, double tolerance = 0.001) { return (Math.Abs(d1 - d2) < tolerance); }

    /// <summary>
    /// Use this when comparing float variables, due to the fact that floats can be off in the last few hundredth place.
    /// </summary>
    /// <param name="f1">The first float value to compare</param>
    /// <param name="f2">The second float value to compare</param>
    /// <param name="tolerance">The difference of 'f1' minus 'f2' below which both are considered equal</param>
    /// <returns>True if equal, false otherwise</returns>
    public static bool IsEqualTo(this float f1, float f2, float tolerance = 0.001f) { return (Math.Abs(f1 - f2) < tolerance); }

    private static readonly Type                    OwnType = typeof(GeneralHelpers);
    private static readonly HashSet<Type>           NumericTypes = new HashSet<Type>
                                                      {
                                                        typeof(byte),
                                                        typeof(sbyte),
                                                        typeof(ushort),
                                                        typeof(uint),
                                                        typeof(ulong),
                                                        typeof(short),
                                                        typeof(int),
                                                        typeof(long),
                                                        typeof(decimal),
                                                        typeof(double),
                                                        typeof(float)
                                                      };
    private static readonly HashSet<Type>           IntegralTypes = new HashSet<Type>
                                                      {
                                                        typeof(byte),
                                                        typeof(sbyte),
                                                        typeof(ushort),
                                                        typeof(uint),
                                                        typeof(ulong),
                                                        typeof(short),
                                                        typeof(int),
                                                        typeof(long)
                                                      };
    private static readonly HashSet<Type> FloatingPointTypes       = new HashSet<Type>
                                                                 {
                                                                   typeof(decimal),
                                                                   typeof(double),
                                                                   typeof(float)
                                                                 };

    /// <summary>
    /// Returns true if the instance is a numeric type.
    /// </summary>
    /// <param name="instance">The instance to check.</param>
    /// <param name="floatingPoint">Enum is flag. If you have a non nullable type and null is passed, then no check is performed.</param>
    /// <param name="nullableOk">Check for nullable values</param>
    /// <returns>Returns true if type is numeric, otherwise false.</returns>
    public static bool IsNumericType(this object instance, bool? floatingPoint = null, bool nullableOk = true)
    {
      // Instance must not be null, because its runtime type is taken. A boxed nullable value
      // arrives as its underlying type.
      return instance.GetType().IsNumeric(floatingPoint, nullableOk);
    }

    /// <summary>
    /// Returns true if the type is a numeric type.
    /// </summary>
    /// <param name="floatingPoint">Enum is flag. If you have a non nullable type and null is passed, then no check is performed.</param>
    /// <param name="nullableOk">Check for nullable values</param>
    /// <returns>Returns true if type is numeric, otherwise false.</returns>
    public static bool IsNumeric(this Type type, bool? floatingPoint = null, bool nullableOk = true)
    {
      // Null checks all numeric types, true checks decimal, double and float, and false checks
      // only integer types. Char and bool are in none of the sets.
      var types = floatingPoint == null ? NumericTypes : floatingPoint.Value ? FloatingPointTypes : IntegralTypes;

      // For a non-nullable type GetUnderlyingType gives null, which no set contains, so only the
      // direct check counts.
      return types.Contains(type) || (nullableOk && types.Contains(Nullable.GetUnderlyingType(type)));
    }

    /// <summary>Get property name of a lambda expression</summary>
    /// <typeparam name="TClass"></typeparam>
    /// <typeparam name="TProperty"></typeparam>
    /// <param name="tClass"></param>
    /// <param name="property"></param>
    /// <returns></returns>
    public static string PropertyName<TClass, TProperty>(this TClass tClass, Expression<Func<TClass, TProperty>> property)
    {
      // Only a plain member access qualifies. For x => x.A.B the name is "B". A body wrapped in a
      // conversion (a value-type property typed as object) is not a MemberExpression and throws.
      var memberExpression = property.Body as MemberExpression;
      if ( memberExpression == null )
        throw new Exception( "Expression is not a MemberExpression");
      return memberExpression.Member.Name;
    }

    /// <summary>
    /// Swaps the values of two variables.
    /// <para> Originaly added to easily convert vb code</para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>the value of y</returns>
    /// <example>var value1 = value2.Swap( ref value1);</example>
    public static T Swap<T>(this T x, ref T y)
    {
      // Returns y's old value and puts x into y. The caller assigns the return value to x's
      // variable to finish the swap.
      var t = y;
      y = x;
      return t;
    }

    /// <summary>
    /// Allows for out-of-order initializer calls. (for e.g. if the initializer call must be with a specifed instance
    /// of some type instead of an object initializer)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="instance">The instance of the type to pass</param>
    /// <param name="action">The out-of-order initialization</param>
    /// <returns></returns>
    public static T With<T>(this T instance, Action<T> action)
    {
      // Runs the action on the instance and returns the same instance, so the call can sit inside
      // an expression.
      action(instance);
      return instance;
    }

    /// <summary>Sets the result of the deferred to true and logs any exceptions thrown doing so.</summary>
    /// <param name="deferred"></param>
    /// <param name="instance"></param>
    /// <param name="logLevel">DEFAULT = WARN, LogLevel to log with on failure</param>
    /// <param name="additionalMessage">DEFAULT = NULL, for formatting log message with additional information, because of stacktrace/clock</param>
    /// <param name="completed">DEFAULT = TRUE, Use this as .TrySetResult(Boolean)</param>
    /// <param name="callerFnName">Indicates the method where this was called.</param>
    /// <returns>True if the attempt was successful, false if unsuccessful</returns>
    public static bool TrySetDfd(this TaskCompletionSource<object> deferred, object instance, LogLevel logLevel = LogLevel.Warn, Func<FormatMessageHandler, string> additionalMessage = null, bool completed = true, [System.Runtime.CompilerServices.CallerMemberName] string callerFnName = null)
    {
      // The lambda runs only when completing the deferred fails. The stack-trace exception and the
      // log text are therefore built only on that path, and the text shows the task status after
      // the failed attempt.
      var logDfd = new Action(() => Log.LogAtLevel(instance, deferred.ToLogString(additionalMessage), logLevel, new ForStackTraceException(), callerFnName));
      return deferred.TrySetDfdInternal(logDfd, completed);
    }

    /// <summary>Sets the result of the deferred to true and logs any exceptions thrown doing so.</summary>
    /// <param name="deferred"></param>
    /// <param name="type"></param>
    /// <param name="logLevel">DEFAULT = WARN; LogLevel to log with on failure</param>
    /// <param name="additionalMessage">DEFAULT = NULL, for formatting log message with additional information, because of stacktrace/clock</param>
    /// <param name="completed">DEFAULT = TRUE, Use this as .TrySetResult(Boolean)</param>
    /// <param name="callerFnName">Indicates the method where this was called.</param>
    /// <returns>True if the attempt was successful, false if unsuccessful</returns>
    public static bool TrySetDfd(this TaskCompletionSource<object> deferred, Type type, LogLevel logLevel = LogLevel.Warn, Func<FormatMessageHandler, string> additionalMessage = null, bool completed = true, [System.Runtime.CompilerServices.CallerMemberName] string callerFnName = null)
    {
      var logDfd = new Action(() => Log.LogAtLevel(type, deferred.ToLogString(additionalMessage), logLevel, new ForStackTraceException(), callerFnName));
      return deferred.TrySetDfdInternal(logDfd, completed);
    }

    private static bool TrySetDfdInternal(this TaskCompletionSource<object> deferred, Action logDfd, bool completed)
    {
      // TrySetResult and TrySetCanceled return false when the task has already reached a final
      // state. Only that case is logged, and a second completion never throws.
      if (completed ? deferred.TrySetResult(null) : deferred.TrySetCanceled())
        return true;

      logDfd();
      return false;
    }

    private static string ToLogString(this TaskCompletionSource<object> deferred, Func<FormatMessageHandler, string> additionalMessage)
    {
      // string.Format is passed as the FormatMessageHandler, so the caller formats its extra text
      // lazily. It is only called when a log line is actually written.
      var extMessage  = additionalMessage?.Invoke(string.Format) ?? null;
      var logExtMessage = extMessage == null ? string.Empty : $"|{extMessage}";
      // Example: a task that was already canceled with extra text "id=4" gives "[Canceled]|id=4".
      // Without extra text it gives just "[Canceled]".
      return $"[{deferred.Task.Status}]{logExtMessage}";
    }

    /// <summary>
    /// Get the default value for a specified type
    /// Example
    /// DefaultValue(typeof(int)) // 0
    /// DefaultValue(typeof(object)) // null
    /// DefaultValue(typeof(decimal)) // 0.0M
    /// </summary>
    public static object DefaultValue(this System.Type type)
    {
      // Value types get their zero-initialised instance from the parameterless constructor path,
      // for example 0 for int and false for bool.
      if (type.IsValueType)
        return Activator.CreateInstance(type);
      
      return null;
    }

    /// <summary>
    /// Check a type for subclass.
    /// Example:
    /// IsSubclassOfRawGeneric( typeof(List&lt;&gt;), typeof( List&lt;string&gt;)) // true
    /// </summary>
    /// <param name="rawGeneric"></param>
    /// <param name="toCheck"></param>
    /// <returns> true if <paramref name="toCheck" /> or one of its base types is <paramref name="rawGeneric" /></returns>
    public static bool IsSubclassOfRawGeneric(System.Type rawGeneric, System.Type toCheck)
    {
      do
      {
        // The base chain ends at null for interfaces and at object for classes. In both cases the
        // answer is false, and interfaces a type implements are never inspected.
        if (toCheck == null) return false;
        if (toCheck == typeof( object)) return false;

        // Closed generics are reduced to their definition, so List<string> matches typeof(List<>).
        var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
        if (rawGeneric == cur)
          return true;
        toCheck = toCheck.BaseType;
      } while (true);
    }

    #region STRING HELPER
    
    /// <summary>
    /// Returns a formatted string using the current culture.
    /// </summary>
    /// <see cref="string.Format(string,object)" />
    public static string Formatted(this string format, object arg0)
    {
      return string.Format(format, arg0);
    }

    /// <summary>
    /// Returns a formatted string using the current culture.
    /// </summary>
    /// <see cref="string.Format(string,object,object)" />
    public static string Formatted(this string format, object arg0, object arg1)
    {
      return string.Format(format, arg0, arg1);
    }

    /// <summary>
    /// Returns a formatted string using the current culture.
    /// </summary>
    /// <see cref="string.Format(string,object,object,object)" />
    public static string Formatted(this string format, object arg0, object arg1, object arg2)
    {
      return string.Format(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// Returns a formatted string using the current culture.
    /// </summary>
    /// <see cref="string.Format(string,object[])" />
    public static string Formatted(this string format, params object[] args)
    {
      return string.Format(format, args);
    }

    /// <summary>
    /// Returns a formatted string using the specified <see cref="IFormatProvider" />.
    /// </summary>
    /// <see cref="string.Format(System.IFormatProvider,string,object[])" />
    public static string Formatted(this string format, IFormatProvider provider, params object[] args)
    {
      return string.Format(provider, format, args);
    }

    /// <summary>Escapes new line characters in the provided string.</summary>
    /// <param name="str">The string to process</param>
    /// <returns>A string with all new line characters escaped.</returns>
    public static string EscapeNewLines(this string str)
    {
      // Each CR and LF becomes a two-character escape. Example: "a\r\nb" becomes "a\\r\\nb", six
      // characters long.
      return str.Replace("\r", @"\r").Replace("\n", @"\n");
    }
    

    /// <summary>
    /// Joins the specified <see cref="T:System.Collections.Generic.IEnumerable`1" /> with the specified <paramref name="separator" />.
    /// <para>
    /// This is the same as calling <see cref="String.Join"/> directly, the purpose of this method is to make joining enums list a bit cleaner.
    /// </para>
    /// </summary>
    /// <typeparam name="T">The value of the enumerable</typeparam>
    /// <param name="strings">The strings to join.</param>
    /// <param name="separator">The seperator to use.</param>
    /// <returns>
    /// Returns a <see cref="System.String"/> with all the strings or <see cref="String.Empty"/> if <paramref name="strings"/> is <c>null.</c>
    /// </returns>
    public static string Join<T>(this IEnumerable<T> strings, string separator)
    {
      if (strings == null)
        return string.Empty;
      // Null elements are joined as empty strings.
      return string.Join<T>(separator, strings);
    }


    /// <summary>
    /// Repeats the given string for a specific number of times.
    /// </summary>
    public static string Repeat(this string stringToRepeat, int repeat)
    {
      // The capacity is sized ahead for the full result. Example: "ab" repeated 3 times reserves 6
      // characters. A null string throws here.
      var builder = new StringBuilder(repeat*stringToRepeat.Length);
      builder.AppendRepeat(stringToRepeat, repeat);
      return builder.ToString();
    }

    /// <summary>
    /// StringBuilder Append with <paramref name="stringToRepeat" /> for given <paramref name="repeat" />-times.
    /// </summary>
    public static StringBuilder AppendRepeat(this StringBuilder stringBuilder, string stringToRepeat, int repeat)
    {
      // Zero repeats or an empty or null string leave the builder unchanged. A negative count
      // appends nothing because the loop does not run.
      if (repeat == 0 || string.IsNullOrEmpty(stringToRepeat))
        return stringBuilder;

      for (var i = 0; i < repeat; i++)
      {
        stringBuilder.Append(stringToRepeat);
      }
      return stringBuilder;
    }
    /// <summary>
    /// Counts occurences of a character in a string.
    /// </summary>
    /// <param name="str">String to check</param>
    /// <param name="ch">character to count</param>
    /// <returns>Number of occurenced</returns>
    public static int CountOf ( this string str, char ch )
    {
      // Null and empty strings both count as 0.
      if (string.IsNullOrEmpty(str))
        return 0;

      var count = 0;
      var strC = str;

      for (var i = 0; i < strC.Length; i++)
      {
        if (strC[i] != ch)
          continue;

        count++;
      }

      return count;
    }
    /// <summary>
    /// Performs a indexOf-based contains operation.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="value"></param>
    /// <param name="comparisonType"></param>
    /// <returns></returns>
    public static bool Contains(this string source, string value, StringComparison comparisonType)
    {
      // An empty value is found at index 0, so it is always contained. A null source throws.
      return source.IndexOf(value, comparisonType) >= 0;
    }

    /// <summary>
    /// Returns obj.ToString() or empty string if obj is null.
    /// Useful if ToString specialiced objects are passed.
    /// </summary>
    public static string ToStringNullsafe(this object obj)
    {
      // Null gives an empty string rather than a null reference, so the result can be concatenated
      // or measured directly.
      return obj == null ? string.Empty : obj.ToString();
    }

    /// <summary>
    /// Builds a control name from the given name by keeping only letters, digits and underscores.
    /// </summary>
    /// <param name="name">Name of your component, i.e. a dotted name whose dots are removed</param>
    public static string GenerateControlName(this string name)
    {
      var replaceNonChar = new StringBuilder();
      var checkString    = name;

      for (var i = 0; i < checkString.Length; i++)
      {
        var c = checkString[i];
        // Only ASCII letters, digits and underscore are kept. Example: "My.Ctrl-1" becomes
        // "MyCtrl1". Non-ASCII letters are dropped too.
        if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == '_' || c >= '0' && c <= '9')
        {
          replaceNonChar.Append(c);
        }
      }

      return replaceNonChar.ToString();
    }


    /// <summary>
    /// Truncates a given string and appends another one if length > truncateLength.
    /// </summary>
    public static string Truncate(this string text, int truncateLength, string truncateStr = "...")
    {
      // The suffix is added after truncateLength characters, so the result can be longer than
      // truncateLength. Example: "abcdef" with 3 gives "abc..." (6 characters). Text of exactly
      // truncateLength characters is returned unchanged.
      return text.Length <= truncateLength ? text : text.Substring( 0, truncateLength ) + truncateStr;
    }
    #endregion
  }
}
