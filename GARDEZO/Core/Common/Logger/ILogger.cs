/*
 * Logging contract with five levels, from debug to fatal error. Every level takes a plain message
 * or a format string with arguments; only warning, error and fatal error also accept an exception.
 * The IsXEnabled flags let callers test a level before building a costly message.
 */
using System;

namespace GARDEZO.Core.Common.Logger
{
    public interface ILogger
    {
        void Debug(object message);
        void DebugWithFormat(string format, params object[] args);

        void Info(object message);
        void InfoWithFormat(string format, params object[] args);

        void Warning(object message);
        void Warning(object message, Exception exception);
        void WarningWithFormat(string format, params object[] args);

        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorWithFormat(string format, params object[] args);

        void FatalError(object message);
        void FatalError(object message, Exception exception);
        void FatalErrorWithFormat(string format, params object[] args);

        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarningEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalErrorEnabled { get; }
    }
}
