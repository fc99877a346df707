/*
 * Logging contract: an on/off flag plus a tagged message method with extra arguments.
 */
namespace QuasaDex.Misc.Core.Logging
{
    public interface IQuasaDexLoggingService
    {
        bool LoggingEnabled { get; set; }

        void Log(string tag, string message, params object[] args);
    }
}
