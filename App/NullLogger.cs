/*
 * Serves as both logger factory and logger that swallows everything: Create hands out new
 * instances, every logging overload has an empty body so messages, format arguments and exceptions
 * are neither formatted nor kept, and each level flag reads false because its backing field is
 * never assigned.
 */
using System;
using GARDEZO.Core.Common.Logger;

namespace App
{
    /// <summary>
    ///     Logger factory and logger that discard all messages.
    /// </summary>
    internal class NullLogger : ILoggerFactory, ILogger
    {
        /// <summary>
        /// These fields keep the bool default of false, since the private setters, the only way to
        /// change them, are never called inside the class.
        /// </summary>
        private bool _isDebugEnabled;
        private bool _isInfoEnabled;
        private bool _isWarningEnabled;
        private bool _isErrorEnabled;
        private bool _isFatalErrorEnabled;

        public NullLogger()
        {
        }

        /// <summary>
        /// Ignores name and debug and returns a new instance rather than this one; the new logger's
        /// flags are false like this one's.
        /// </summary>
        public ILogger Create(string name, bool debug = true)
        {
            return new NullLogger();
        }

        /// <summary>
        /// Returning false lets callers that check a level first skip building costly messages; the
        /// other four flags behave the same way.
        /// </summary>
        public bool IsDebugEnabled
        {
            get
            {
                return _isDebugEnabled;
            }
            private set
            {
                _isDebugEnabled =
                    value;
            }
        }
        public bool IsInfoEnabled
        {
            get
            {
                return _isInfoEnabled;
            }
            private set
            {
                _isInfoEnabled =
                    value;
            }
        }
        public bool IsWarningEnabled
        {
            get
            {
                return _isWarningEnabled;
            }
            private set
            {
                _isWarningEnabled =
                    value;
            }
        }
        public bool IsErrorEnabled
        {
            get
            {
                return _isErrorEnabled;
            }
            private set
            {
                _isErrorEnabled =
                    value;
            }
        }
        public bool IsFatalErrorEnabled
        {
            get
            {
                return _isFatalErrorEnabled;
            }
            private set
            {
                _isFatalErrorEnabled = value;
            }
        }

        public void Debug(object message)
        {
        }

        /// <summary>
        /// Format and args are never read, so a malformed format string or null args cause no error
        /// here.
        /// </summary>
        public void DebugWithFormat(string format, params object[] args)
        {
        }

        public void Info(object message)
        {
        }

        public void InfoWithFormat(string format, params object[] args)
        {
        }

        public void Warning(object message)
        {
        }

        /// <summary>
        /// Exception overloads drop the exception too; nothing is rethrown or recorded.
        /// </summary>
        public void Warning(object message, Exception exception)
        {
        }

        public void WarningWithFormat(string format, params object[] args)
        {
        }

        public void Error(object message)
        {
        }

        public void Error(object message, Exception exception)
        {
        }

        public void ErrorWithFormat(string format, params object[] args)
        {
        }

        public void FatalError(object message)
        {
        }

        public void FatalError(object message, Exception exception)
        {
        }

        public void FatalErrorWithFormat(string format, params object[] args)
        {
        }
    }
}
