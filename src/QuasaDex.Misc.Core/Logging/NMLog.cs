/*
 * Static shortcut that forwards log calls to the logging service resolved from the MvvmCross
 * container.
 */
using MvvmCross.Platform;

namespace QuasaDex.Misc.Core.Logging
{
    /// <summary>
    /// Convenience for the logging service
    /// </summary>
    public static class NMLog
    {
        static IQuasaDexLoggingService LogService
        {
            get
            {
                // Resolved lazily on first use and cached, so the service must be registered
                // before the first Log call.
                if (_logService == null)
                {
                    _logService = Mvx.Resolve<IQuasaDexLoggingService>();
                }
                return _logService;
            }
        }

        static IQuasaDexLoggingService _logService;

        public static void Log(string tag, string message, params object[] args)
        {
            LogService.Log(tag, message, args);
        }
    }
}
