/*
 * Wraps a logger from the native bridge factory and implements the application's ILogger. Each
 * level method forwards to the matching writer method, first prefixing the message or format
 * string with the calling thread's name or managed id in square brackets. The level-enabled
 * properties pass straight through to the writer. The constructor sets prefixThread to true and
 * nothing changes it, so every message written through this class carries the prefix.
 */
using System;
using System.Threading;
using GARDEZO.Core.Common.Logger;
using ILogWriter = NativeBridge.ILogger;
using LoggerFactory = NativeBridge.ILoggerFactory;

namespace Safety.Configuration
{
    public class DeviceLogger : ILogger
    {
        private readonly ILogWriter writer;
        private readonly bool prefixThread;

        /// <summary>
        /// Creates the underlying writer once from the factory by name and debug flag, and every
        /// later call shares it.
        /// </summary>
        public DeviceLogger(string name, bool debug, LoggerFactory loggerFactory)
        {
            prefixThread = true;
            writer = loggerFactory.GetLogger(name, debug);
        }


        /// <summary>
        /// Computed on every call, so it reflects whichever thread is logging. A thread named
        /// "Worker" gives "[Worker]", and an unnamed thread with managed id 7 gives "[7]".
        /// </summary>
        private string ThreadPrefix
        {
            get
            {
                string pattern = "[{0}]";
                string threadName = Thread.CurrentThread.Name;
                if (threadName == null)
                {
                    threadName = Thread.CurrentThread.ManagedThreadId.ToString();
                }
                return string.Format(pattern, threadName);
            }
        }

        /// <summary>
        /// The plain-message methods use this object overload. Concatenation turns the result into
        /// a string, and a null message yields only the prefix, e.g. "[7]". No space separates the
        /// prefix from the text.
        /// </summary>
        private object Prefix(object message)
        {
            if (prefixThread)
            {
                return ThreadPrefix + message;
            }
            return message;
        }

        private string Prefix(string message)
        {
            if (prefixThread)
            {
                return ThreadPrefix + message;
            }
            return message;
        }

        public void Debug(object message)
        {
            writer.Debug(Prefix(message));
        }

        /// <summary>
        /// The prefix is prepended to the format string itself, so it becomes literal text ahead of
        /// the placeholders that args fill in.
        /// </summary>
        public void DebugWithFormat(string format, params object[] args)
        {
            writer.DebugFormat(Prefix(format),
                args);
        }

        public void Info(object message)
        {
            writer.Info(Prefix(message));
        }

        public void InfoWithFormat(string format, params object[] args)
        {
            writer.InfoFormat(Prefix(format), args);
        }

        public void Warning(object message)
        {
            writer.Warn(Prefix(message));
        }

        /// <summary>
        /// Prefix returns object here, so Convert.ToString turns it into the string that the
        /// writer's exception overload takes.
        /// </summary>
        public void Warning(object message, Exception exception)
        {
            writer.Warn(Convert.ToString(Prefix(message)), exception);
        }

        public void WarningWithFormat(string format, params object[] args)
        {
            writer.WarnFormat(Prefix(format), args);
        }

        public void Error(object message)
        {
            writer.Error(Prefix(message));
        }

        public void Error(object message, Exception exception)
        {
            writer.Error(Convert.ToString(Prefix(message)), exception);
        }

        public void ErrorWithFormat(string format, params object[] args)
        {
            writer.ErrorFormat(Prefix(format), args);
        }

        public void FatalError(object message)
        {
            writer.Fatal(Prefix(message));
        }

        public void FatalError(object message, Exception exception)
        {
            writer.Fatal(Convert.ToString(Prefix(message)), exception);
        }

        public void FatalErrorWithFormat(string format, params object[] args)
        {
            writer.FatalFormat(Prefix(format), args);
        }

        public bool IsDebugEnabled
        {
            get { return writer.IsDebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return writer.IsInfoEnabled; }
        }

        public bool IsWarningEnabled
        {
            get { return writer.IsWarnEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return writer.IsErrorEnabled; }
        }

        public bool IsFatalErrorEnabled
        {
            get { return writer.IsFatalEnabled; }
        }
    }
}
