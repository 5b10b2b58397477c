using System;
using PluginAttribute;

namespace Velrinex.Client.Common.IO.Utility
{
  /// <summary>
  /// Implements the date time helper.
  /// </summary>
  public interface IDateTimeHelper
  {
    /// <summary>
    /// Creates a instance of <see cref="IDateTimeHelper"/>
    /// </summary>
    /// <param name="dateTime">The date and time.</param>
    /// <returns>IDateTimeHelper</returns>
    [ReturnType(typeof(IDateTimeHelper))]
    IDateTimeHelper CreateInstance(DateTime dateTime);

    /// <summary>
    /// To the short date string format.
    /// </summary>
    /// <seealso cref="DateTime.ToShortDateString"/>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string ToShortDateString();

    /// <summary>
    /// To the short time string format.
    /// </summary>
    /// <seealso cref="DateTime.ToShortTimeString"/>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string ToShortTimeString();
  }
}
