/*
 * Writes log messages to the console, one line per call, each stamped with the current time and
 * the managed id of the calling thread. A single class serves as both factory and logger, and
 * Create hands out new instances carrying the same debug flag. Info, Warning, Error and FatalError
 * all go through WriteLine unconditionally and produce lines of the same shape. Debug output goes
 * through DebugLine and appears only when the flag set in the constructor is true.
 */
using System;
using System.Threading;
using App;
using GARDEZO.Core.Common.Logger;
namespace GARDEZO.API.Common
{
    public class ConsoleLogger : ILoggerFactory, ILogger
    {
        /// <summary>
        /// Fixed at construction; decides whether Debug calls print and what IsDebugEnabled
        /// reports.
        /// </summary>
        private readonly bool DebugEnabled;

        public ConsoleLogger(bool debugEnabled = false)
        {
            DebugEnabled = debugEnabled;
        }

        /// <summary>
        /// Returns a new logger that copies this instance's debug flag.
        /// </summary>
        public ILogger Create(string name, bool debug = true)
        {
            return new ConsoleLogger(DebugEnabled);
        }

        private void WriteLine(string message)
        {
            // Builds the line from decoded text pieces placed around the time (formatted with a
            // decoded pattern), the message and the thread id.
            Console.WriteLine(EncodedStrings.DecodeString(55) + DateTime.Now.ToString(EncodedStrings.DecodeString(68)) + EncodedStrings.DecodeString(115) + message + EncodedStrings.DecodeString(118) + Thread.CurrentThread.ManagedThreadId.ToString() + EncodedStrings.DecodeString(115));
        }

        private void DebugLine(string message)
        {
            if (DebugEnabled)
                WriteLine(message);
        }

        private void WriteLineException(Exception e)
        {
            // Adds its own default-format time before the exception message, so once WriteLine
            // prepends its stamp the line carries two timestamps.
            WriteLine(EncodedStrings.DecodeString(123) + DateTime.Now.ToString() + EncodedStrings.DecodeString(115) + e.Message);
        }

        #region ILogger Members

        public void Debug(object message)
        {
            // message.ToString() runs before the flag is checked, so a null message throws even
            // when debug output is off.
            DebugLine(message.ToString());
        }

        public void DebugWithFormat(string format, params object[] args)
        {
            // The string is formatted even when debug output is off, so a bad format string still
            // throws FormatException.
            DebugLine(string.Format(format, args));
        }

        public void Info(object message)
        {
            WriteLine(message.ToString());
        }

        public void InfoWithFormat(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }

        public void Warning(object message)
        {
            WriteLine(message.ToString());
        }

        public void Warning(object message, Exception exception)
        {
            WriteLineException(exception);
        }

        public void WarningWithFormat(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }

        public void Error(object message)
        {
            WriteLine(message.ToString());
        }

        public void Error(object message, Exception exception)
        {
            WriteLineException(exception);
        }

        public void ErrorWithFormat(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }

        public void FatalError(object message)
        {
            WriteLine(message.ToString());
        }

        public void FatalError(object message, Exception exception)
        {
            WriteLineException(exception);
        }

        public void FatalErrorWithFormat(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }

        public bool IsDebugEnabled
        {
            get { return DebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            // Info, Warning, Error and FatalError output cannot be switched off, and these
            // properties always report true.
            get { return true; }
        }

        public bool IsWarningEnabled
        {
            get { return true; }
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        public bool IsFatalErrorEnabled
        {
            get { return true; }
        }

        #endregion
    }
}
