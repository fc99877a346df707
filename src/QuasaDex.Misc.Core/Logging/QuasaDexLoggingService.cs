using MvvmCross.Platform;

namespace QuasaDex.Misc.Core.Logging
{
    /// <summary>
    /// MvvmCross-based logging service. Note that all MvvmCross loggers must be registered
    /// at app startup, otherwise nothing will be logged.
    /// </summary>
    public class QuasaDexLoggingService : IQuasaDexLoggingService
    {
        public QuasaDexLoggingService()
        {
        }

        /// <summary>
        /// Toggles the log service
        /// </summary>
        public bool LoggingEnabled { get; set; }

        public void Log(string tag, string message, params object[] args)
        {
            if (LoggingEnabled)
            {
                // The message is formatted only when arguments are given, so messages containing
                // braces can be logged without arguments. LoggingEnabled starts false.
                Mvx.Trace("[QuasaDex.{0}: {1}", tag, args.Length > 0 ? string.Format(message, args) : message);
            }
        }
    }
}
