using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Alarms;
using GARDEZO.Core.Transport.DDCP.Control;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Files;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    /// <summary>
    /// The one client of a DDCP drive behind its data-model, alarm, drive-control, wizard and file
    /// services: each call is one request telegram over the synchronous protocol, and the reply's
    /// message data is read with the response records.
    /// </summary>
    public class DdcpClient : ICachedDDCPDataModelService, IDDCPAlarmService, IDDCPDriveControlService,
        IDDCPWizardService, IDDCPFileService, IDdcpProtocolInfo
    {
        private const int TelegramOverhead = 6;
        private const ushort NoActiveIndex = 0xFFFF;

        private readonly IDDCPSyncProtocol protocol;
        private readonly ILogger logger;
        private readonly bool isEncoded;
        private readonly IDataCache<ushort, IStaticParameterAttributes> staticAttributesCache;

        public DdcpClient(IDDCPSyncProtocol protocol, IDataCacheFactory cacheFactory, ILogger logger = null, bool isEncoded = true)
        {
            this.protocol = protocol;
            this.logger = logger;
            this.isEncoded = isEncoded;
            staticAttributesCache = cacheFactory.CreateCache<ushort, IStaticParameterAttributes>();
        }

        public Version ProtocolVersion
        {
            get { return protocol.GetDdcpVersion(); }
        }

        #region data model

        public IList<IParameterChoices> GetParameterChoices(IList<IParameterReference> references)
        {
            byte[] reply = Exchange(Request.ParameterChoices, References(references));
            var list = new List<IParameterChoices>();
            int position = 0;
            foreach (IParameterReference reference in references)
            {
                // One bitmap for each array index from the first to the last one asked for.
                int count = Math.Max(1, reference.LastParameterIndex - reference.ParameterIndex + 1);
                var bitmaps = new List<ParameterChoiceBitmapRecord>();
                for (int i = 0; i < count && position < reply.Length; i++)
                {
                    var bitmap = new ParameterChoiceBitmapRecord(reply, position, isEncoded);
                    bitmaps.Add(bitmap);
                    position += bitmap.EncodedLength;
                }

                list.Add(new ParameterChoices(bitmaps));
            }

            return list;
        }

        public IList<ushort> GetLast10Changes()
        {
            byte[] reply = Exchange(Request.Last10Changes, null);
            var list = new List<ushort>();
            for (int position = 0; position + 1 < reply.Length; position += 2)
            {
                list.Add(EndianBitConverter.ReadUInt16(reply, position, isEncoded));
            }

            return list;
        }

        public IList<IMenuElement> GetMenuChildren(ushort menuNumber)
        {
            byte[] reply = Exchange(Request.MenuChildren, EndianBitConverter.GetBytes(menuNumber, isEncoded));
            var list = new List<IMenuElement>();
            int position = 0;
            while (position < reply.Length)
            {
                var element = new MenuElementRecord(reply, position, isEncoded);
                list.Add(element);
                position += element.EncodedLength;
            }

            return list;
        }

        public IList<IDynamicParameterAttributes> GetDynamicParameterAttributes(IList<IParameterReference> references)
        {
            byte[] reply = Exchange(Request.DynamicAttributes, References(references));
            var list = new List<IDynamicParameterAttributes>();
            int position = 0;
            foreach (IParameterReference reference in references)
            {
                if (position >= reply.Length) { break; }
                // The limits are as wide as the parameter's data type; a text gives its length in four bytes.
                int limitSize = DataCodec.GetTypeSize(reference.Type);
                var record = new DynamicParameterAttributesRecord(limitSize != 0 ? limitSize : 4, reply, position, isEncoded);
                list.Add(record);
                position += record.Error == ParameterError.NoError ? record.EncodedLength : 1;
            }

            return list;
        }

        public IList<IStaticParameterAttributes> GetStaticParameterAttributesFromCache(IList<IParameterReference> references)
        {
            var missing = new List<ushort>();
            foreach (IParameterReference reference in references)
            {
                if (staticAttributesCache.GetValueFromCache(reference.ParameterOrMenuNumber) == null && !missing.Contains(reference.ParameterOrMenuNumber))
                {
                    missing.Add(reference.ParameterOrMenuNumber);
                }
            }

            if (missing.Count > 0)
            {
                byte[] reply = Exchange(Request.StaticAttributes, Numbers(missing));
                int position = 0;
                foreach (ushort number in missing)
                {
                    if (position >= reply.Length) { break; }
                    var record = new StaticParameter(reply, position, isEncoded);
                    position += record.RecordLength;
                    // Attributes in error are not kept, so they are asked for again next time.
                    if (record.Error == ParameterError.NoError)
                    {
                        staticAttributesCache.AddValueToCache(number, record);
                    }
                    else
                    {
                        logger?.WarningWithFormat("Static attributes of parameter {0}: error {1}", number, record.Error);
                    }
                }
            }

            var list = new List<IStaticParameterAttributes>();
            foreach (IParameterReference reference in references)
            {
                list.Add(staticAttributesCache.GetValueFromCache(reference.ParameterOrMenuNumber));
            }

            return list;
        }

        public IList<IParameterTextIdResponse> GetParameterTextIds(IList<ushort> parameterNumbers)
        {
            byte[] reply = Exchange(Request.ParameterTextIds, Numbers(parameterNumbers));
            var list = new List<IParameterTextIdResponse>();
            for (int position = 0; position < reply.Length && list.Count < parameterNumbers.Count;)
            {
                var record = new ParameterTextIdResponse(reply, position, isEncoded);
                list.Add(record);
                position += record.ResponseLength;
            }

            return list;
        }

        public IList<IParameterTextResponse> GetParameterTexts(IList<ushort> parameterNumbers)
        {
            byte[] reply = Exchange(Request.ParameterTexts, Numbers(parameterNumbers));
            var list = new List<IParameterTextResponse>();
            for (int position = 0; position < reply.Length && list.Count < parameterNumbers.Count;)
            {
                var record = new ParameterTextResponse(reply, position, isEncoded);
                list.Add(record);
                position += record.ResponseLength;
            }

            return list;
        }

        public IList<IParameterIndexTexts> GetParameterIndexTexts(IList<ushort> parameterNumbers)
        {
            byte[] reply = Exchange(Request.ParameterIndexTexts, Numbers(parameterNumbers));
            var list = new List<IParameterIndexTexts>();
            for (int position = 0; position < reply.Length && list.Count < parameterNumbers.Count;)
            {
                var record = new ParameterIndexTextsRecord(reply, position, isEncoded);
                list.Add(record);
                position += record.EncodedLength;
            }

            return list;
        }

        public IList<IParameterIndices> GetParameterIndices(IList<ushort> parameterNumbers)
        {
            byte[] reply = Exchange(Request.ParameterIndices, Numbers(parameterNumbers));
            var list = new List<IParameterIndices>();
            for (int position = 0; position < reply.Length && list.Count < parameterNumbers.Count;)
            {
                var record = new ParameterIndicesResponse(reply, position, isEncoded);
                list.Add(record);
                position += record.DataLength;
            }

            return list;
        }

        public IList<IParameterReadResponse> ReadParameterValues(IList<IFcReference> references)
        {
            var data = new List<byte[]>();
            foreach (IFcReference reference in references)
            {
                data.Add(new ParameterReference(reference.ParameterOrMenuNumber, reference.ParameterIndex).AsBinary);
            }

            byte[] reply = Exchange(Request.ReadValues, EndianBitConverter.ConcatBytes(data.ToArray()));
            var list = new List<IParameterReadResponse>();
            for (int position = 0; position < reply.Length && list.Count < references.Count;)
            {
                var record = new ParameterReadResponse(reply, position, isEncoded);
                list.Add(record);
                position += ParameterReadResponse.FixedLength + record.Length;
            }

            return list;
        }

        public ParameterError WriteParamaterValue(IReference reference, byte[] value)
        {
            byte[] data = EndianBitConverter.ConcatBytes(
                new ParameterReference(reference.ParameterOrMenuNumber, reference.ParameterIndex).AsBinary,
                new[] { (byte)value.Length }, value);
            return (ParameterError)ReplyByte(Exchange(Request.WriteValue, data));
        }

        public ILcpRestoreList GetLcpRestoreList(LcpRestoreListType listType)
        {
            return new LcpRestoreListRecord(Exchange(Request.LcpRestoreList, new[] { (byte)listType }), 0, isEncoded);
        }

        public void StartStopLcpCopy(bool start)
        {
            Exchange(Request.LcpCopy, new[] { (byte)(start ? 1 : 0) });
        }

        public bool SetPassword(uint password)
        {
            return ReplyByte(Exchange(Request.Password, EndianBitConverter.GetBytes(password, isEncoded))) == (byte)ParameterError.NoError;
        }

        #endregion

        #region alarms

        public IAlarmResponse GetActiveAlarms()
        {
            return new AlarmResponse(Exchange(Request.ActiveAlarms, null), 0, isEncoded);
        }

        /// <summary>
        /// The reply holds the number of descriptions, the descriptions, then the logged snapshots.
        /// </summary>
        public IAlarmLogResponse GetAlarmLog()
        {
            byte[] reply = Exchange(Request.AlarmLog, null);
            var descriptions = new List<ILogAlarmDescription>();
            int count = ReplyByte(reply);
            int position = 1;
            for (int i = 0; i < count; i++)
            {
                var description = new LogAlarmDescription(reply, position, isEncoded);
                descriptions.Add(description);
                position += description.TotalLength;
            }

            return new AlarmLogResponse
            {
                Descriptions = descriptions,
                LoggedData = new LogAlarmData(ProtocolVersion, reply, position, isEncoded)
            };
        }

        public IList<IAlarmDescription> GetAlarmTexts()
        {
            byte[] reply = Exchange(Request.AlarmTexts, null);
            var list = new List<IAlarmDescription>();
            for (int position = 0; position + AlarmDescription.RecordSize <= reply.Length; position += AlarmDescription.RecordSize)
            {
                list.Add(new AlarmDescription(reply, position, isEncoded));
            }

            return list;
        }

        /// <summary>
        /// Three status line ids, then the alarm text in UTF-16 up to the end of the reply.
        /// </summary>
        public IStatusLines GetStatusLines()
        {
            byte[] reply = Exchange(Request.StatusLines, null);
            return new StatusLines((byte)(Math.Max(0, reply.Length - 6) / 2), reply, 0, isEncoded);
        }

        #endregion

        #region drive control

        public KeyPressStatus SendKeyboadPress(Keys keys)
        {
            return (KeyPressStatus)ReplyUInt32(Exchange(Request.KeyPress, EndianBitConverter.GetBytes((uint)keys, isEncoded)));
        }

        public void SetSpeedReference(int reference)
        {
            Exchange(Request.SetSpeedReference, EndianBitConverter.GetBytes(reference, isEncoded));
        }

        public void GetSpeedReference(out int reference, out int actual)
        {
            byte[] reply = Exchange(Request.GetSpeedReference, null);
            if (reply.Length < 8)
            {
                throw new InvalidOperationException(string.Format("Speed reference reply of {0} bytes", reply.Length));
            }

            reference = EndianBitConverter.ReadInt32(reply, 0, isEncoded);
            actual = EndianBitConverter.ReadInt32(reply, 4, isEncoded);
        }

        public bool StartWinking()
        {
            return ReplyByte(Exchange(Request.Wink, new byte[] { 1 })) == 0;
        }

        public bool StopWinking()
        {
            return ReplyByte(Exchange(Request.Wink, new byte[] { 0 })) == 0;
        }

        public void SendCloseConnectionIndication()
        {
            Exchange(Request.CloseConnection, null);
        }

        #endregion

        #region wizard

        public IStartStopWizardResponse StartWizard()
        {
            return new StartStopWizardResponse(Exchange(Request.StartStopWizard, new byte[] { 1 }), 0, isEncoded);
        }

        public IStartStopWizardResponse StopWizard()
        {
            return new StartStopWizardResponse(Exchange(Request.StartStopWizard, new byte[] { 0 }), 0, isEncoded);
        }

        public IDescribeWizardPageResponse DescribeWizardPage()
        {
            return new DescribeWizardPageResponse(Exchange(Request.DescribeWizardPage, null), 0, isEncoded);
        }

        public KeyPressStatus GotoNextWizardScreen(Keys keys)
        {
            return (KeyPressStatus)ReplyUInt32(Exchange(Request.WizardKeyPress, EndianBitConverter.GetBytes((uint)keys, isEncoded)));
        }

        public GARDEZO.Core.Transport.DDCP.Wizard.IWizardParameterValue ChangeWizardParameterValue(byte wizardParameterNumber, int value, ushort? activeIndex = null)
        {
            byte[] data = EndianBitConverter.ConcatBytes(new[] { wizardParameterNumber },
                EndianBitConverter.GetBytes(value, isEncoded), EndianBitConverter.GetBytes(activeIndex ?? NoActiveIndex, isEncoded));
            return new WizardParameterValue(Exchange(Request.WriteWizardParameter, data), 0, isEncoded);
        }

        public GARDEZO.Core.Transport.DDCP.Wizard.IWizardParameterValue ReadWizardParameterValue(byte wizardParameterNumber, ushort? activeIndex = null)
        {
            byte[] data = EndianBitConverter.ConcatBytes(new[] { wizardParameterNumber },
                EndianBitConverter.GetBytes(activeIndex ?? NoActiveIndex, isEncoded));
            return new WizardParameterValue(Exchange(Request.ReadWizardParameter, data), 0, isEncoded);
        }

        #endregion

        #region files

        /// <summary>
        /// Asks for the file of the type, then reads it block by block: each block reply holds the
        /// transfer reply, the block's checksum and the block. A block whose checksum does not
        /// match is asked for again.
        /// </summary>
        public IFileTransferData GetFileDataTransferFromDrive(FileType fileType)
        {
            var description = new FileDescriptionRecord(Exchange(Request.OpenFile, new[] { (byte)fileType }), 0, isEncoded);
            var blocks = new List<byte[]>();
            uint received = 0;
            int badBlocks = 0;
            while (true)
            {
                byte[] reply = Exchange(Request.ReadFileBlock,
                    EndianBitConverter.ConcatBytes(new[] { description.FileNumber }, EndianBitConverter.GetBytes(received, isEncoded)));
                if (reply.Length < 2)
                {
                    throw new InvalidOperationException(string.Format("File block reply of {0} bytes", reply.Length));
                }

                byte[] block = EndianBitConverter.GetSubArray(reply, 2, reply.Length - 2);
                if (CrcCalculator.CalculateByte(block) != reply[1])
                {
                    if (++badBlocks > 3)
                    {
                        throw new InvalidOperationException(string.Format("File block at {0} failed its checksum", received));
                    }

                    continue;
                }

                blocks.Add(block);
                received += (uint)block.Length;
                if ((Reply)reply[0] == Reply.Eot || received >= description.FileSize || block.Length == 0)
                {
                    break;
                }
            }

            byte[] file = EndianBitConverter.ConcatBytes(blocks.ToArray());
            return new FileTransferDataRecord(file, Reply.Eot, CrcCalculator.CalculateByte(file), 0, isEncoded);
        }

        #endregion

        /// <summary>
        /// Sends one request and returns the reply's message data.
        /// </summary>
        private byte[] Exchange(Request request, byte[] data)
        {
            data = data ?? new byte[0];
            var telegram = new Telegram(null, 0, TelegramOverhead + data.Length)
            {
                Length = (ushort)(TelegramOverhead + data.Length),
                MessageType = (byte)request
            };
            telegram.MessageData = data;
            IDDCPTelegram reply = protocol.SendAndReceive(telegram);
            return reply.MessageData;
        }

        private static byte ReplyByte(byte[] reply)
        {
            if (reply.Length < 1)
            {
                throw new InvalidOperationException("Empty reply");
            }

            return reply[0];
        }

        private uint ReplyUInt32(byte[] reply)
        {
            if (reply.Length < 4)
            {
                throw new InvalidOperationException(string.Format("Reply of {0} bytes", reply.Length));
            }

            return EndianBitConverter.ReadUInt32(reply, 0, isEncoded);
        }

        private static byte[] References(IList<IParameterReference> references)
        {
            var data = new List<byte[]>();
            foreach (IParameterReference reference in references)
            {
                data.Add(reference.AsBinary);
                data.Add(new[] { reference.LastParameterIndex });
            }

            return EndianBitConverter.ConcatBytes(data.ToArray());
        }

        private byte[] Numbers(IList<ushort> numbers)
        {
            var data = new byte[numbers.Count * 2];
            for (int i = 0; i < numbers.Count; i++)
            {
                EndianBitConverter.WriteUInt16(data, i * 2, numbers[i], isEncoded);
            }

            return data;
        }

        /// <summary>
        /// Message types of the requests. Only the version request (51, in SyncProtocol) is named
        /// by the other files; these numbers are this client's own.
        /// </summary>
        private enum Request : byte
        {
            ParameterChoices = 10,
            Last10Changes = 11,
            MenuChildren = 12,
            DynamicAttributes = 13,
            StaticAttributes = 14,
            ParameterTextIds = 15,
            ParameterTexts = 16,
            ParameterIndexTexts = 17,
            ParameterIndices = 18,
            ReadValues = 19,
            WriteValue = 20,
            LcpRestoreList = 21,
            LcpCopy = 22,
            Password = 23,
            ActiveAlarms = 30,
            AlarmLog = 31,
            AlarmTexts = 32,
            StatusLines = 33,
            KeyPress = 40,
            SetSpeedReference = 41,
            GetSpeedReference = 42,
            Wink = 43,
            CloseConnection = 44,
            StartStopWizard = 60,
            DescribeWizardPage = 61,
            WizardKeyPress = 62,
            WriteWizardParameter = 63,
            ReadWizardParameter = 64,
            OpenFile = 70,
            ReadFileBlock = 71
        }
    }
}
