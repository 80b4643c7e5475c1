/*
 * Sends datalogger commands over a synchronous device protocol and decodes the replies. Each
 * public method packs its inputs into a request whose first byte is a command code, optionally
 * followed by a connection handle and parameter bytes. It then hands the request to the private
 * SendDataloggerCommand, which wraps it in a DeviceProtocolMessage with 103, checks the echoed
 * command and the status, and returns any payload after the two header bytes. OpenConnection
 * yields the handle that CloseConnection, GetPath, GetStatusInfo and SendControlCommand take.
 */
namespace App
{
    using System;

    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Transport.HMI.Object;

    public class DataloggerAccess : ProtocolClientBase, IDataloggerObject
    {
        /// <summary>
        /// Codes placed in byte 0 of every request; a reply counts as valid only if its byte 0
        /// repeats the same code.
        /// </summary>
        private enum DataloggerCommand
        {
            GetVersion2 = 0,
            OpenConnection2 = 10,
            CloseConnection2 = 11,
            GetPath2 = 12,
            SendControlCommand2 = 13,
            GetStatusInfo2 = 14,
        }

        public DataloggerAccess(ISyncDeviceProtocol protocol, ILogger logger, short instance = 0, ushort maxDataLength = 512)
            : base(protocol, logger, instance, maxDataLength)
        {
        }

        /// <summary>
        /// Sends {10, number} with no handle. On success the first payload byte becomes the handle,
        /// so a reply {10, 0, 4} gives handle 4.
        /// </summary>
        public bool OpenConnection(byte number, out byte status, out byte handle)
        {
            handle = 0;
            byte[] answerData;
            if (!SendDataloggerCommand("OpenConnection", null, (byte)DataloggerCommand.OpenConnection2, out status, out answerData, new byte[] { number }, ProtocolClientBase.RequestMode.WriteWithResponse))
            {
                return false;
            }

            handle = answerData[0];
            return true;
        }

        public bool CloseConnection(out byte status, byte handle)
        {
            return SendDataloggerCommand("CloseConnection", handle, (byte)DataloggerCommand.CloseConnection2, out status);
        }

        /// <summary>
        /// Sends {0} alone. The reply's status byte is returned as version, which is why
        /// SendDataloggerCommand accepts a nonzero status for command 0. The first payload byte is
        /// the revision, so a reply {0, 2, 1} gives version 2 and revision 1.
        /// </summary>
        public bool GetVersion(out byte version, out byte revision)
        {
            revision = 0;
            byte[] answerData;
            if (!this.SendDataloggerCommand("GetVersion", null, (byte)DataloggerCommand.GetVersion2, out version, out answerData))
            {
                return false;
            }

            revision = answerData[0];
            return true;
        }

        /// <summary>
        /// The request is {14, handle, command, additionalParameters}. The raw payload after the
        /// two-byte header comes back in answer, which is null when the call fails or the reply has
        /// no payload.
        /// </summary>
        public bool GetStatusInfo(byte handle, byte command, byte additionalParameters, out byte status, out byte[] answer)
        {
            return this.SendDataloggerCommand("GetStatusInfo...", handle, (byte)DataloggerCommand.GetStatusInfo2, out status, out answer, new byte[] { command, additionalParameters });
        }

        public bool SendControlCommand(byte handle, byte command, byte additionalParameters, out byte status)
        {
            return this.SendDataloggerCommand("SendControlCommand...", handle, (byte)DataloggerCommand.SendControlCommand2, out status, new byte[] { command, additionalParameters });
        }

        /// <summary>
        /// path stays null unless the reply echoes 12 with status 0. The text is then read by
        /// ReadCString from the start of the payload.
        /// </summary>
        public bool GetPath(byte handle, byte command, out byte status, out string path)
        {
            path = null;
            byte[] answerData;
            if (!this.SendDataloggerCommand("GetPath...", handle, (byte)DataloggerCommand.GetPath2, out status, out answerData, new byte[] { command }))
            {
                return false;
            }

            path = EndianBitConverter.ReadCString(answerData, 0, 0);
            return true;
        }

        /// <summary>
        /// Overload for commands whose reply payload is not needed; it calls the full overload and
        /// discards answerData.
        /// </summary>
        private bool SendDataloggerCommand(string commandName, byte? handle, byte command, out byte status, byte[] parameters = null, ProtocolClientBase.RequestMode mode = ProtocolClientBase.RequestMode.WriteWithResponse)
        {
            byte[] answerData;
            return this.SendDataloggerCommand(commandName, handle, command, out status, out answerData, parameters, mode);
        }

        /// <summary>
        /// Builds [command, handle?, parameters...] and sends it according to mode. The reply is
        /// accepted only if byte 0 echoes command and byte 1 is zero, except that command 0 may
        /// carry any status. Read uses SendRead and WriteWithResponse uses SendWriteWithResponse.
        /// Any other mode sends with SendWrite and returns true with status 0 and answerData null,
        /// without waiting for a reply.
        /// </summary>
        private bool SendDataloggerCommand(string commandName, byte? handle, byte command, out byte status, out byte[] answerData, byte[] parameters = null, ProtocolClientBase.RequestMode mode = ProtocolClientBase.RequestMode.WriteWithResponse)
        {
            this.logger.InfoWithFormat("SendDataloggerCommand... Command 0x{0:X2}, Add param 0x{1:X2}", new object[] { commandName, command });
            if (parameters == null)
            {
                parameters = new byte[0];
            }

            answerData = null;
            byte[] data;
            // With a handle the parameters start at index 2, so handle 5 and parameters {2, 1}
            // give {command, 5, 2, 1}. Without a handle they start at index 1.
            if (handle.HasValue)
            {
                data = new byte[2 + parameters.Length];
                data[1] = handle.Value;
                System.Buffer.BlockCopy(parameters, 0, data, 2, parameters.Length);
            }
            else
            {
                data = new byte[1 + parameters.Length];
                System.Buffer.BlockCopy(parameters, 0, data, 1, parameters.Length);
            }

            // Written after both branches, since each leaves index 0 free for the command code.
            data[0] = command;
            IDeviceProtocolMessage answerMessage;
            if (mode != ProtocolClientBase.RequestMode.Read)
            {
                if (mode != ProtocolClientBase.RequestMode.WriteWithResponse)
                {
                    status = 0;
                    this.protocol.SendWrite(new DeviceProtocolMessage(103, data, MessageType.ANSWER));
                    return true;
                }

                this.protocol.SendWriteWithResponse(new DeviceProtocolMessage(103, data, MessageType.ANSWER), out answerMessage, 0);
            }
            else
            {
                this.protocol.SendRead(new DeviceProtocolMessage(103, data, MessageType.ANSWER), out answerMessage, 0);
            }

            byte answerCommandByte;
            // The reply layout is [command echo, status, payload...].
            ParseAnswerHeader(answerMessage.Data, out answerCommandByte, out status, 0);
            if (command != answerCommandByte || (status != 0 && command != 0))
            {
                LogError(commandName, null);
                return false;
            }

            // A reply of only the two header bytes succeeds with answerData still null.
            if (answerMessage.Data.Length <= 2)
            {
                return true;
            }

            // Copies everything after the header, so a 5-byte reply gives a 3-byte answerData.
            answerData = new byte[answerMessage.Data.Length - 2];
            System.Buffer.BlockCopy(answerMessage.Data, 2, answerData, 0, answerData.Length);
            return true;
        }

        private static void ParseAnswerHeader(byte[] data, out byte command, out byte status, int offset = 0)
        {
            command = data[offset];
            status = data[offset + 1];
        }
    }
}
