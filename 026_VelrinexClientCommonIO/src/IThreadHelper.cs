using PluginAttribute;

namespace Velrinex.Client.Common.IO
{
  /// <summary>
  /// Implements the thread helper.
  /// </summary>
  public interface IThreadHelper
  {
    /// <summary>
    /// Determines whether the current thread is main thread.
    /// </summary>
    /// <returns>bool</returns>
    [ReturnType(typeof(bool))]
    bool IsThisTheMainThread();
  }
}
