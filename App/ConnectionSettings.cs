/*
 * Carries the settings for one host connection; they are fixed at construction. The port defaults
 * to 0 and the open timeout to 1000. The frame size is always 2048, and TcpDataLink uses it as the
 * size of its read buffer.
 */
namespace App
{
    public class ConnectionSettings
    {
        #region constructor

        public ConnectionSettings(string hostName, int port = 0, int openConnectionTimeout = 1000)
        {
            HostName = hostName;
            Port = port;
            OpenConnectionTimeout = openConnectionTimeout;
            MaxFrameSize = 2048;
        }

        #endregion

        #region HostName

        public string HostName { get; private set; }

        #endregion

        #region Port

        public int Port { get; private set; }

        #endregion

        #region OpenConnectionTimeout

        public int OpenConnectionTimeout { get; private set; }

        #endregion

        #region MaxFrameSize

        public int MaxFrameSize { get; private set; }

        #endregion

        #region Endpoint

        /// <summary>
        /// Joins host and port with a colon: host "devicehost" and port 5000 give
        /// "devicehost:5000".
        /// </summary>
        public string Endpoint
        {
            get { return string.Format("{0}:{1}", HostName, Port); }
        }

        #endregion
    }
}
