using System;
using System.IO;
using NativeBridge;

namespace WebHost
{
    /// <summary>
    /// The program's logger: appends one line per message to a log file.
    /// </summary>
    public class FileLogger : ILogger
    {
        private static readonly object Sync = new object();
        private readonly string _path;

        public FileLogger(string path)
        {
            _path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        }

        private void Write(string level, object message, Exception exception = null)
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message,
                exception == null ? string.Empty : " " + exception);
            lock (Sync)
            {
                File.AppendAllText(_path, line + Environment.NewLine);
            }
        }

        private void WriteFormat(string level, string format, object[] args)
        {
            Write(level, args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public void Debug(object message) { Write("DEBUG", message); }
        public void DebugFormat(string format, params object[] args) { WriteFormat("DEBUG", format, args); }
        public void Info(object message) { Write("INFO", message); }
        public void InfoFormat(string format, params object[] args) { WriteFormat("INFO", format, args); }
        public void Warn(object message) { Write("WARN", message); }
        public void Warn(string message, Exception exception) { Write("WARN", message, exception); }
        public void WarnFormat(string format, params object[] args) { WriteFormat("WARN", format, args); }
        public void Error(object message) { Write("ERROR", message); }
        public void Error(string message, Exception exception) { Write("ERROR", message, exception); }
        public void ErrorFormat(string format, params object[] args) { WriteFormat("ERROR", format, args); }
        public void Fatal(object message) { Write("FATAL", message); }
        public void Fatal(string message, Exception exception) { Write("FATAL", message, exception); }
        public void FatalFormat(string format, params object[] args) { WriteFormat("FATAL", format, args); }
        public void Trace(string format, params object[] args) { WriteFormat("TRACE", format, args); }
        public void Debug(string format, params object[] args) { WriteFormat("DEBUG", format, args); }
        public void LogDebug(string format, params object[] args) { WriteFormat("DEBUG", format, args); }
        public void Info(string format, params object[] args) { WriteFormat("INFO", format, args); }
        public void Warn(string format, params object[] args) { WriteFormat("WARN", format, args); }
        public void Warning(string format, params object[] args) { WriteFormat("WARN", format, args); }
        public void Error(string format, params object[] args) { WriteFormat("ERROR", format, args); }
        public void LogError(string format, params object[] args) { WriteFormat("ERROR", format, args); }
        public void Fatal(string format, params object[] args) { WriteFormat("FATAL", format, args); }

        public bool IsDebugEnabled { get { return true; } }
        public bool IsInfoEnabled { get { return true; } }
        public bool IsWarnEnabled { get { return true; } }
        public bool IsErrorEnabled { get { return true; } }
        public bool IsFatalEnabled { get { return true; } }
    }
}
