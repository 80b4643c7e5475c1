namespace NativeBridge
{
    using System;

    /// <summary>
    /// Callers can check the IsXxxEnabled flags before building costly messages.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name="message">The object to be logged</param>
        void Debug(object message);

        /// <summary>
        /// Logs a formatted debug message.
        /// </summary>
        /// <param name="format">The message format</param>
        /// <param name="args">Message params</param>
        void DebugFormat(string format, params object[] args);

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        void Info(object message);

        /// <summary>
        /// Logs a formatted informational message.
        /// </summary>
        /// <param name="format">The message format</param>
        /// <param name="args">Message params to be logged</param>
        void InfoFormat(string format, params object[] args);

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        void Warn(object message);

        /// <summary>
        /// Logs a warning message with an exception
        /// </summary>
        /// <param name="message">The object to be logged</param>
        /// <param name="exception">The exception to be logged</param>
        void Warn(string message, Exception exception);

        /// <summary>
        /// Logs a formatted warning message.
        /// </summary>
        /// <param name="format">The message format</param>
        /// <param name="args">Message params to log</param>
        void WarnFormat(string format, params object[] args);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        void Error(object message);

        /// <summary>
        /// Logs an error message with an exception.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        /// <param name="exception">The exception to be logged</param>
        void Error(string message, Exception exception);

        /// <summary>
        /// Logs a formatted error message.
        /// </summary>
        /// <param name="format">The message format</param>
        /// <param name="args">Message params to be logged</param>
        void ErrorFormat(string format, params object[] args);

        /// <summary>
        /// Logs a fatal message.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        void Fatal(object message);

        /// <summary>
        /// Logs a fatal message with an exception.
        /// </summary>
        /// <param name="message">The object to be logged</param>
        /// <param name="exception">The exception to be logged</param>
        void Fatal(string message, Exception exception);

        /// <summary>
        /// Logs a formatted fatal message.
        /// </summary>
        /// <param name="format">The message format</param>
        /// <param name="args">Message params to be logged</param>
        void FatalFormat(string format, params object[] args);

        /// <summary>
        /// Specifies whether the debug logging is enabled
        /// </summary>
        void Trace(string format, params object[] args);

        void Debug(string format, params object[] args);

        void LogDebug(string format, params object[] args);

        void Info(string format, params object[] args);

        void Warn(string format, params object[] args);

        void Warning(string format, params object[] args);

        void Error(string format, params object[] args);

        void LogError(string format, params object[] args);

        void Fatal(string format, params object[] args);

        bool IsDebugEnabled { get; }

        /// <summary>
        /// Specifies whether the info logging is enabled.
        /// </summary>
        bool IsInfoEnabled { get; }

        /// <summary>
        /// Specifies whether the warning logging is enabled.
        /// </summary>
        bool IsWarnEnabled { get; }

        /// <summary>
        /// Specifies whether the error logging is enabled.
        /// </summary>
        bool IsErrorEnabled { get; }

        /// <summary>
        /// Specifies whether the fatal logging is enabled.
        /// </summary>
        bool IsFatalEnabled { get; }
    }
}
