using System.IO;

namespace GARDEZO.Core.Common.Logger
{
    /// <summary>
    /// Extension for data event logging.
    /// </summary>
    [App.LogAttribute]
    public static class LoggerDataEventExtension
    {
        /// <summary>
        /// Logs the specified message with data event.
        /// </summary>
        /// <param name="logger">The ILogger instance.</param>
        /// <param name="message">The message.</param>
        /// <param name="data">The data.</param>
        [App.LogAttribute]
        public static void LogDataEvent(this ILogger logger, string message, byte[] data)
        {
            // A null buffer logs nothing at all, not even the message.
            if (data == null)
            {
                return;
            }
            using (StringWriter stringWriter = new StringWriter())
            {
                // The byte count goes into the header before the bytes, and the message is passed
                // as a format argument, so braces in it are not parsed as placeholders.
                stringWriter.Write(App.EncodedStrings.DecodeString(32530) + data.Length + App.EncodedStrings.DecodeString(2142), message);
                foreach (var item in data)
                {
                    stringWriter.Write(App.EncodedStrings.DecodeString(2149) + item.ToString(App.EncodedStrings.DecodeString(2152)));
                }
                // Emitted at debug level only, so the per-byte formatting cost is paid even when
                // debug output is filtered out.
                logger.Debug(stringWriter.ToString());
            }
        }
    }
}
