/*
 * Logging contract with five levels from Debug to Fatal. Every level has a plain method and a
 * format-string method, and Warn, Error and Fatal also take an exception.
 */
namespace App
{
    using System;

    public interface ILogger2
    {
        void LogDebug(object message);
        void LogDebugFormat(string format, params object[] args);
        void LogInfo(object message);
        void LogInfoFormat(string format, params object[] args);
        void LogWarn(object message);
        void LogWarn(object message, Exception exception);
        void LogWarnFormat(string format, params object[] args);
        void LogError(object message);
        void LogError(object message, Exception exception);
        void LogErrorFormat(string format, params object[] args);
        void LogFatal(object message);
        void LogFatal(object message, Exception exception);
        void LogFatalFormat(string format, params object[] args);
        /// <summary>
        /// Callers can test these flags before building a message, so no formatting work is done
        /// for a level that is switched off.
        /// </summary>
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
    }
}
