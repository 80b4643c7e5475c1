/*
 * Holds the host, port, chunk size, pending-write limit and timeout for one TCP connection.
 * TcpConnection reads the host, port and timeout through properties, and reads the chunk size and
 * pending-write limit through the internal fields directly.
 */
using System;

namespace App
{
    public class ConnectionSettings2
    {
        internal String host;
        internal int port;
        internal int chunkSize;
        internal int maxPendingWrites;
        int timeout;
        public ConnectionSettings2(String hostName, int portNumber, int chunkLength, int pendingWriteLimit, int timeoutMilliseconds)
        {
            host = hostName;
            port = portNumber;
            chunkSize = chunkLength;
            maxPendingWrites = pendingWriteLimit;
            timeout = timeoutMilliseconds;
        }

        /// <summary>
        /// Sets the timeout to 1000 milliseconds, which TcpConnection uses as the ping timeout in
        /// Refresh.
        /// </summary>
        public ConnectionSettings2(String hostName, int portNumber, int chunkLength, int pendingWriteLimit) :
            this(hostName, portNumber, chunkLength, pendingWriteLimit, 1000) { }

        public String Host
        {
            get
            {
                return host;
            }
        }
        public int Port
        {
            get
            {
                return port;
            }
        }

        public int Timeout
        {
            get
            {
                return timeout;
            }
        }
    }
}
