using System;
using System.Collections.Generic;
using System.Globalization;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Transport.Mboot;
using GARDEZO.Core.Transport.Mboot.Protocol;

namespace App
{
    /// <summary>
    /// Flashes a boot-loader drive over the Mboot protocol: the reset and handshake, the loader,
    /// then script commands (taken by name from the protocol's command definitions) with their
    /// data sent and received in data frames of one block each.
    /// </summary>
    public class MbootFlashClient : IMbootFirmwareFlashService
    {
        private const byte ScriptCommandFrameType = 67;
        private const byte DataFrameType = 68;
        private const int BlockSize = 256;
        private const int ReplyTimeoutMs = 5000;
        private const int DefaultResetTimeoutMs = 3000;

        // Names of the script commands and of their parameters in the command definitions.
        private const string ReadCommand = "Read";
        private const string WriteCommand = "Write";
        private const string SignCommand = "Sign";
        private const string AreaParameter = "Area";
        private const string AddressParameter = "Address";
        private const string LengthParameter = "Length";
        private const string MacAddressParameter = "MacAddress";
        private const string KeyParameter = "Key";
        private const string PathParameter = "Path";

        private readonly MbootProtocol protocol;
        private readonly ICurrentTask currentTask;
        private readonly ILogger logger;
        private readonly Queue<IScriptCommandFrame> commandReplies = new Queue<IScriptCommandFrame>();
        private readonly Queue<IDataFrame> dataReplies = new Queue<IDataFrame>();
        private readonly object replyLock = new object();
        private uint maxBaudRate;

        public MbootFlashClient(MbootProtocol protocol, ICurrentTask currentTask, ITimerFactory timerFactory, bool useCrc, ILogger logger)
        {
            this.protocol = protocol;
            this.currentTask = currentTask;
            this.logger = logger;
            protocol.CrcUsed = useCrc;
            protocol.SriptCommandFrameReceivedEvent += (sender, level, type, frame) => Enqueue(commandReplies, frame);
            protocol.DataFrameReceivedEvent += (sender, level, type, frame) => Enqueue(dataReplies, frame);
        }

        public void SetMaxBaudRate(uint baudRate)
        {
            maxBaudRate = baudRate;
        }

        public void Close()
        {
            protocol.Close();
        }

        /// <summary>
        /// Resets the drive into its boot loader, writes the loader to its address when one is
        /// given, and then raises the host's rate to the highest one allowed.
        /// </summary>
        public void ConnectBoot(byte[] loaderFile, string route, string loaderPath, string loaderAddress, string key,
            string resetCommand, uint? resetTimeout)
        {
            if (!protocol.ResetAndHandShake(resetCommand, (int)(resetTimeout ?? DefaultResetTimeoutMs)))
            {
                throw new InvalidOperationException(string.Format("No boot loader answered on {0}", route));
            }

            uint address;
            if (loaderFile != null && loaderFile.Length > 0 && TryParseAddress(loaderAddress, out address))
            {
                Write(0, address, (uint)loaderFile.Length, loaderFile);
            }

            if (maxBaudRate != 0)
            {
                protocol.ChangeHostBaudRate((int)maxBaudRate);
            }
        }

        /// <summary>
        /// Runs the script command the action names; the file, when there is one, goes with it in
        /// data frames. Returns the drive's reply frame.
        /// </summary>
        public object ExecuteAction(string action, byte[] file, string path, string key)
        {
            IScriptCommandFrame command = Command(action);
            SetParameter(command, PathParameter, path);
            SetParameter(command, KeyParameter, key);
            SetParameter(command, LengthParameter, file == null ? "0" : file.Length.ToString(CultureInfo.InvariantCulture));
            Send(command);
            if (file != null)
            {
                SendBlocks(0, file);
            }

            return AwaitCommandReply(action);
        }

        public void PreActionHook(string hookName, string path)
        {
            RunHook(hookName, path);
        }

        public void PostActionHook(string hookName, string path)
        {
            RunHook(hookName, path);
        }

        public void Read(byte memoryArea, uint address, uint length, out byte[] data)
        {
            ClearReplies();
            IScriptCommandFrame command = Command(ReadCommand);
            SetArea(command, memoryArea, address, length);
            Send(command);
            AwaitCommandReply(ReadCommand);

            data = new byte[length];
            uint received = 0;
            while (received < length)
            {
                IDataFrame block = Await(dataReplies, ReadCommand);
                int count = (int)Math.Min(block.Data.Length, length - received);
                Array.Copy(block.Data, 0, data, received, count);
                received += (uint)count;
            }
        }

        public void Write(byte memoryArea, uint address, uint length, byte[] data)
        {
            ClearReplies();
            IScriptCommandFrame command = Command(WriteCommand);
            SetArea(command, memoryArea, address, length);
            Send(command);
            SendBlocks(address, data);
            AwaitCommandReply(WriteCommand);
        }

        public bool Sign(uint dataAddress, uint dataLength, uint macAddress)
        {
            ClearReplies();
            IScriptCommandFrame command = Command(SignCommand);
            SetParameter(command, AddressParameter, dataAddress.ToString(CultureInfo.InvariantCulture));
            SetParameter(command, LengthParameter, dataLength.ToString(CultureInfo.InvariantCulture));
            SetParameter(command, MacAddressParameter, macAddress.ToString(CultureInfo.InvariantCulture));
            Send(command);
            return AwaitCommandReply(SignCommand).Value == command.Value;
        }

        private void RunHook(string hookName, string path)
        {
            if (string.IsNullOrEmpty(hookName))
            {
                return;
            }

            ClearReplies();
            IScriptCommandFrame command = Command(hookName);
            SetParameter(command, PathParameter, path);
            Send(command);
            AwaitCommandReply(hookName);
        }

        private IScriptCommandFrame Command(string name)
        {
            IScriptCommandFrame command = protocol.GetSriptCommandFrame(name);
            if (command == null)
            {
                throw new NotSupportedException(string.Format("The boot loader has no command {0}", name));
            }

            return command;
        }

        private void SetArea(IScriptCommandFrame command, byte memoryArea, uint address, uint length)
        {
            SetParameter(command, AreaParameter, memoryArea.ToString(CultureInfo.InvariantCulture));
            SetParameter(command, AddressParameter, address.ToString(CultureInfo.InvariantCulture));
            SetParameter(command, LengthParameter, length.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only the parameters the command defines are set.
        /// </summary>
        private static void SetParameter(IScriptCommandFrame command, string name, string value)
        {
            if (value == null)
            {
                return;
            }

            foreach (ICommandParameter parameter in command.Parameters)
            {
                if (parameter.Name == name)
                {
                    command.EditParameter(name, value);
                    return;
                }
            }
        }

        private void Send(IScriptCommandFrame command)
        {
            protocol.SendMessage(new TransportFrame(ScriptCommandFrameType, 0, command.GetFrameAsByteArray()));
        }

        private void SendBlocks(uint address, byte[] data)
        {
            byte blockNumber = 0;
            for (int offset = 0; offset < data.Length; offset += BlockSize)
            {
                var block = new byte[Math.Min(BlockSize, data.Length - offset)];
                Array.Copy(data, offset, block, 0, block.Length);
                var frame = new DataFrame(blockNumber++, address + (uint)offset, block, true);
                protocol.SendMessage(new TransportFrame(DataFrameType, 0, frame.GetFrameAsByteArray()));
            }
        }

        private IScriptCommandFrame AwaitCommandReply(string name)
        {
            return Await(commandReplies, name);
        }

        private T Await<T>(Queue<T> replies, string name)
        {
            for (int waited = 0; waited < ReplyTimeoutMs; waited += 10)
            {
                lock (replyLock)
                {
                    if (replies.Count > 0)
                    {
                        return replies.Dequeue();
                    }
                }

                currentTask.Delay(10);
            }

            throw new TimeoutException(string.Format("No answer to {0} from the boot loader", name));
        }

        private void Enqueue<T>(Queue<T> replies, T frame)
        {
            lock (replyLock)
            {
                replies.Enqueue(frame);
            }
        }

        private void ClearReplies()
        {
            lock (replyLock)
            {
                commandReplies.Clear();
                dataReplies.Clear();
            }
        }

        private static bool TryParseAddress(string text, out uint address)
        {
            address = 0;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address)
                : uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out address);
        }
    }
}
