/*
 * Wraps a TCP connection as an IDataItem whose incoming bytes arrive in chunks through the Updated
 * event. Refresh pings the host, then starts a reader thread that opens the client and stream.
 * That thread reads into the shared buffer and raises Updated once per chunk, and subscribers
 * fetch the bytes with GetBytes. Bind writes to that same stream, so it only succeeds after the
 * reader thread has connected. Failures reach handlers added through ValueChanged as text that
 * starts with GetText, and Commit detaches the handlers and closes everything.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public class TcpConnection : IDataItem
    {
        /// <summary>
        /// Counts asynchronous writes started by Bind that have not finished yet; OnWriteCompleted
        /// decrements it when a write completes.
        /// </summary>
        private int pendingWrites;
        /// <summary>
        /// Starts as ReadOnly, becomes ReadWrite once Refresh starts the reader thread, and becomes
        /// None when starting or connecting fails.
        /// </summary>
        private AccessLevel state;
        private ConnectionSettings2 settings;
        private System.Net.Sockets.TcpClient client;
        private System.Net.Sockets.NetworkStream stream;
        /// <summary>
        /// Holds only the current chunk: ReadLoop fills it, raises Updated, then clears it, so
        /// handlers must call GetBytes during their callback.
        /// </summary>
        private List<byte> buffer;
        private System.Threading.Thread readerThread;
        private List<EventHandler> updatedHandlers;
        private List<EventHandler> deletedHandlers;
        private List<ErrorHandler> errorHandlers;

        public TcpConnection(ConnectionSettings2 connectionSettings)
        {
            pendingWrites = 0;
            state = AccessLevel.ReadOnly;
            settings = connectionSettings;

            buffer = new List<byte>();
            updatedHandlers = new List<EventHandler>();
            deletedHandlers = new List<EventHandler>();
            errorHandlers = new List<ErrorHandler>();

            readerThread = null;
            client = null;
            stream = null;
        }

        void IDataItem.Commit()
        {
            // Swapping in empty lists detaches every subscriber before shutdown. The null checks
            // below cover Refresh never having run or the connection never having opened.
            updatedHandlers = new List<EventHandler>();
            deletedHandlers = new List<EventHandler>();
            errorHandlers = new List<ErrorHandler>();
            if (null != readerThread)
            {
                readerThread.Abort();
            }

            if (null != stream)
            {
                stream.Close();
            }

            if (null != client)
            {
                client.Close();
            }
        }

        event EventHandler IDataItem.Updated
        {
            add
            {
                updatedHandlers.Add(value);
            }
            remove
            {
                bool result = updatedHandlers.Remove(value);
            }
        }

        void IDataItem.SetValue(object value)
        {
            throw new NotSupportedException();
        }

        event ErrorHandler IDataItem.ValueChanged
        {
            add
            {
                errorHandlers.Add(value);
            }
            remove
            {
                errorHandlers.Remove(value);
            }
        }

        event EventHandler IDataItem.Deleted
        {
            add
            {
                deletedHandlers.Add(value);
            }
            remove
            {
                bool result = deletedHandlers.Remove(value);
            }
        }

        Type IDataItem.GetValueType()
        {
            return this.GetType();
        }

        public String GetText()
        {
            // The same text prefixes every error message and names the reader thread.
            if (state == AccessLevel.ReadWrite ||
                state == AccessLevel.ReadOnly)
            {
                return EncodedStrings.DecodeString(80108) + settings.Host + EncodedStrings.DecodeString(9413) + settings.Port.ToString();
            }
            else
            {
                return EncodedStrings.DecodeString(80077);
            }
        }

        byte[] IDataItem.GetBytes()
        {
            return buffer.ToArray();
        }

        object IDataItem.GetValue()
        {
            return settings;
        }

        void IDataItem.Refresh()
        {
            System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
            // The ping is bounded by settings.Timeout in milliseconds, and a failed reply throws
            // before any thread exists.
            System.Net.NetworkInformation.PingReply pingReply = pingSender.Send(
                settings.Host, settings.Timeout);
            if (System.Net.NetworkInformation.IPStatus.Success != pingReply.Status)
            {
                throw new ApplicationException(EncodedStrings.DecodeString(80121) + settings.Host + EncodedStrings.DecodeString(6805));
            }

            try
            {
                readerThread = new System.Threading.Thread(ReadLoop);
                readerThread.Name = EncodedStrings.DecodeString(80108) + settings.Host + EncodedStrings.DecodeString(9413) + settings.Port.ToString();

                readerThread.Start(this);
            }
            catch (System.Exception ex)
            {
                foreach (ErrorHandler handler in errorHandlers)
                {
                    handler(this, this.GetText() + EncodedStrings.DecodeString(80164) + ex.Message);
                }
                state = AccessLevel.None;
                throw ex;
            }

            // State becomes ReadWrite as soon as the thread starts, before the connection is made;
            // ReadLoop sets it to None later if connecting fails.
            state = AccessLevel.ReadWrite;
        }

        void IDataItem.Bind(IPayloadSource source)
        {
            try
            {
                byte[] ba = source.Payload;
                // Writes synchronously while pendingWrites is at or below maxPendingWrites;
                // otherwise it counts the write and starts it asynchronously. Any exception,
                // including one from a stream that ReadLoop has not opened yet, goes to the error
                // handlers instead of being thrown.
                if (settings.maxPendingWrites >= pendingWrites)
                {
                    stream.Write(ba, 0, ba.Length);
                }
                else
                {
                    pendingWrites++;
                    System.IAsyncResult ar = stream.BeginWrite(ba, 0, ba.Length, OnWriteCompleted, null);
                }
            }
            catch (System.Exception ex)
            {
                ReportError(EncodedStrings.DecodeString(80181) + ex.Message);
            }
        }

        private void ReportError(string message)
        {
            foreach (ErrorHandler handler in errorHandlers)
            {
                handler(this, this.GetText() + EncodedStrings.DecodeString(80164) + message);
            }
        }

        private void OnWriteCompleted(System.IAsyncResult result)
        {
            pendingWrites--;
        }

        private void ReadLoop(object state)
        {
            try
            {
                client = new System.Net.Sockets.TcpClient(settings.Host, settings.Port);
                stream = client.GetStream();
            }
            catch (System.Exception ex)
            {
                // Closes whatever the failed attempt had opened; client stays null if the
                // TcpClient constructor itself threw.
                if (null != client)
                {
                    if (null != stream)
                        stream.Close();
                    client.Close();
                }

                foreach (ErrorHandler handler in errorHandlers)
                {
                    handler(this, this.GetText() + EncodedStrings.DecodeString(80164) + ex.Message);
                }
                // The parameter named state hides the field, so this.state is needed to reach the
                // access level.
                this.state = AccessLevel.None;
                return;
            }

            try
            {
                TcpConnection connection = (TcpConnection)state;
                System.Collections.Generic.List<byte> lb = connection.buffer;

                // Disables Nagle buffering so that writes from Bind are sent without waiting to be
                // combined.
                connection.client.NoDelay = true;
                int value;
                value = connection.stream.ReadByte();
                // ReadByte returns -1 at the end of the stream, which ends the loop when the peer
                // closes the connection.
                while (0 <= value)
                {
                    lb.Add((byte)value);
                    int chunkSize = connection.settings.chunkSize;
                    // The first byte blocks until data arrives, and further bytes are taken only
                    // while they are already available, up to chunkSize. With chunkSize 4 and 10
                    // bytes waiting, the chunks are 4, 4 and 2 bytes; with chunkSize 1 or less,
                    // every byte is its own chunk.
                    for (int index = 1; index < chunkSize && connection.stream.DataAvailable; index++)
                    {
                        lb.Add((byte)connection.stream.ReadByte());
                    }
                    foreach (System.EventHandler handler in connection.updatedHandlers)
                    {
                        handler(connection, null);
                    }
                    lb.Clear();
                    value = connection.stream.ReadByte();
                }
            }
            catch (System.Exception ex)
            {
                ReportError(ex.Message);
            }
        }
    }
}
