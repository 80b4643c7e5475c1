/*
 * Collects application log messages in one process-wide place and fans each one out to registered
 * callbacks and to output streams. All members are static and act on one private instance, so
 * streams, handlers, the default caption and the timestamp switch are shared by every caller.
 * Every Log and ShowMessage overload ends in the three-argument Log. That method formats one line,
 * calls the handlers with the raw parts, and then writes the line to each stream.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace App
{

    public class Logger2
    {
        #region Fields

        /// <summary>
        /// Created once when the type loads; the constructor is protected, so outside code cannot
        /// make further instances.
        /// </summary>
        private static Logger2 instance = new Logger2();
        private String caption = "";
        private List<Stream> streams = new List<Stream>();
        private bool timestampsEnabled = true;
        /// <summary>
        /// Each entry pairs a callback with the tag that is passed back to it on every call.
        /// </summary>
        private List<KeyValuePair<MessageRequestHandler, Object>> handlers = new List<KeyValuePair<MessageRequestHandler, Object>>();

        #endregion


        #region Constructors

        protected Logger2()
        {

        }

        #endregion


        #region Methods

        /// <summary>
        /// When timestamps are turned off, a notice is logged first while the flag is still on, so
        /// that notice still carries a timestamp.
        /// </summary>
        public static bool Timestamps { get { return instance.timestampsEnabled; } set { if (!value) { Log("EnableTimestamp!"); }; instance.timestampsEnabled = value; } }
        /// <summary>
        /// Logs the caller's stack trace as a side effect and then returns a constant; DebugFlagOn
        /// below does the same but returns true.
        /// </summary>
        public static bool DebugFlagOff { get { string callStack = GetCallStack(1); Log(String.Format("callstack: {0}", callStack)); return false; } }
        public static bool DebugFlagOn { get { string callStack = GetCallStack(1); Log(String.Format("callstack: {0}", callStack)); return true; } }

        public static void SetCaption(String newCaption) { instance.caption = (newCaption); }

        public static void AddStream(Stream stream) { instance.streams.Add(stream); }
        public static void RemoveStream(Stream stream) { instance.streams.Remove(stream); }
        /// <summary>
        /// Flushes and closes each stream, ignoring errors, and always removes it, so the list ends
        /// up empty.
        /// </summary>
        public static void CloseStreams() { while (instance.streams.Count > 0) { Stream stream = instance.streams[0]; try { stream.Flush(); stream.Close(); } catch (System.Exception) { }; instance.streams.RemoveAt(0); } }

        public static void AddHandler(MessageRequestHandler handler, Object tag) { KeyValuePair<MessageRequestHandler, Object> pair = new KeyValuePair<MessageRequestHandler, Object>(handler, tag); instance.handlers.Add(pair); }
        /// <summary>
        /// KeyValuePair equality compares both the handler and the tag, so removal needs the same
        /// pair that was added; only the first match is removed.
        /// </summary>
        public static void RemoveHandler(MessageRequestHandler handler, Object tag) { KeyValuePair<MessageRequestHandler, Object> pair = new KeyValuePair<MessageRequestHandler, Object>(handler, tag); instance.handlers.Remove(pair); }

        public static void Log(String message) { Log(MessageBoxIcon.Asterisk, message); }
        public static void Log(MessageBoxIcon icon, String message) { Log(icon, instance.caption, message); }
        /// <summary>
        /// Handlers run first and outside any try block, so an exception thrown by one ends the
        /// call before any stream is written. The line is ASCII-encoded, so characters outside
        /// ASCII are written as '?'. A stream that fails on write is closed but stays in the list.
        /// </summary>
        public static void Log(MessageBoxIcon icon, String caption, String message) { string line = FormatMessage(icon, caption, message) + Environment.NewLine; foreach (KeyValuePair<MessageRequestHandler, Object> handler in instance.handlers) handler.Key(icon, caption, message, handler.Value); byte[] bytes = (new System.Text.ASCIIEncoding()).GetBytes(line); foreach (Stream stream in instance.streams) { try { stream.Write(bytes, 0, bytes.Length); stream.Flush(); } catch (System.Exception) { try { stream.Close(); } catch (System.Exception) { }; }; } }
        public static void Log(Exception exception) { Log(FormatError(exception)); }
        public static void LogText(String message) { Log(message); }
        /// <summary>
        /// Logs the text as an assertion together with the caller's stack trace; a null message is
        /// written as the word null.
        /// </summary>
        public static void LogValue(String message) { string callStack = GetCallStack(1); if (message == null) Log(String.Format("assertion: {0}, callstack: {1}", "null", callStack)); else Log(String.Format("assertion: {0}, callstack: {1}", message, callStack)); }

        public static DialogResult ShowMessage(MessageBoxIcon icon, String message, MessageBoxButtons buttons) { return ShowMessage(icon, instance.caption, message, buttons); }
        /// <summary>
        /// Logs the message with the clicked button appended, e.g. "Save? -&gt; Yes".
        /// </summary>
        public static DialogResult ShowMessage(MessageBoxIcon icon, String caption, String message, MessageBoxButtons buttons) { DialogResult result = MessageBox.Show(message, caption, buttons, icon); Log(icon, caption, message + " -> " + result.ToString()); return result; }
        public static void Throw(String message) { Throw(new System.Exception(message)); }
        public static void Throw(Exception exception) { throw exception; }

        public static String FormatError(Exception exception) { return exception.ToString(); }
        /// <summary>
        /// With timestamps on, icon Question, caption "App" and message "ready" give the current
        /// local time, a space, and then "Question App ready".
        /// </summary>
        public static String FormatMessage(MessageBoxIcon icon, String caption, String message) { String text = (instance.timestampsEnabled) ? DateTime.Now.ToString() + " " : ""; text = text + icon.ToString() + " " + caption + " " + message; return text; }

        /// <summary>
        /// Adds one to skipFrames so this method's own frame is dropped as well; with 1, the
        /// calling getter is dropped too and the trace starts at its caller. Newlines become spaces
        /// so the trace fits on one log line, and any failure returns an empty string.
        /// </summary>
        private static String GetCallStack(int skipFrames) { try { System.Diagnostics.StackTrace stackTrace = new StackTrace(skipFrames + 1); string text = stackTrace.ToString().Replace(Environment.NewLine, " ").Replace('\n', '\t'); return text; } catch (System.Exception) { return ""; } }

        #endregion


    }
}
