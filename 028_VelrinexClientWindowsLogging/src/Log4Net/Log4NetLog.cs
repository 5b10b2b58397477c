using System.Linq;
using log4net.Appender;

namespace Velrinex.Client.Windows.Logging.Log4Net
{
    /// <summary>
    /// Looks up the appenders that Log4NetLogger configured.
    /// </summary>
    public static class Log4NetLog
    {
        public static T GetAppenderOfType<T>() where T : IAppender
        {
            return log4net.LogManager.GetRepository(typeof(Log4NetLog).Assembly).GetAppenders().OfType<T>().FirstOrDefault();
        }
    }
}
