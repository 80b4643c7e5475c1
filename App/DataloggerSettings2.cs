namespace App {
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Datalogger;
    using GARDEZO.Core.Datalogger.Trigger;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Settings block of a datalogger, decoded from an uploaded payload or assembled from edited
    /// signals, trigger and config and serialized back through InNativeFormat.
    /// </summary>
    public class DataloggerSettings2 : ProtocolMessageBase, IDataloggerSettings {
        #region Variables

        private readonly IReferenceFactory referenceFactory;
        private const byte SignalBlockSize = 44;
        private readonly DataloggerType dataloggerType;
        private IList<IDataloggerSignal> signals;
        private IDataloggerTrigger trigger;
        private readonly IDataloggerConfig config;

        #endregion Variables

        #region Constructors

        //Constructor from Upload
        public DataloggerSettings2(IReferenceFactory referenceFactory, DataloggerType type, byte[] data, int startIndex = 0, bool fromFile = false)
            : base(data, startIndex, fromFile) {
            this.referenceFactory = referenceFactory;

            // The count of extra signals at byte 64 is read only for NXDefault and only when the
            // data reaches past byte 64; otherwise it is 0 and only the first block is decoded.
            uint additionalSignals = (uint)(type == DataloggerType.NXDefault && data.Length > (startIndex + 64) ? 
                      EndianBitConverter.ReadUInt16(data, (int)(startIndex + 64), isEncoded) : 
                      0);

            this.dataloggerType = type;

            // get signals and store them
            this.Signals = ReadSignals(additionalSignals);

            // get trigger and store it
            this.Trigger = new DataloggerTrigger(this.referenceFactory, payload, offset, isEncoded);

            // Store config
            this.config = new DataloggerConfig2(type, payload, offset, isEncoded);
        }

        // Constructor for upload wizard
        public DataloggerSettings2(DataloggerType type, IList<IDataloggerSignal> signals, IDataloggerTrigger trigger, IDataloggerConfig config)
            : base(null, 0, false) {
            this.dataloggerType = type;
            this.Signals = signals;
            this.Trigger = trigger;
            this.config = config;
        }

        #endregion Constructors

        #region Private methods

        private IList<IDataloggerSignal> ReadSignals(uint additionalSignals) {
            var result = new List<IDataloggerSignal>();  // Given list for signals
            // One flags word covers the first eight signals. Low byte bit i marks signal i as
            // Index category and high byte bit 8+i marks it read-only. For example, 0x0102 makes
            // signal 1 Index and signal 0 read-only.
            ushort flags = EndianBitConverter.ReadUInt16(payload, offset + 52, isEncoded);

            // Read signals in first block
            for (int i = 0; i < 8; i++) {
                uint address = EndianBitConverter.ReadUInt32(payload, offset + 4 + i * 4, isEncoded);

                // A zero address marks an empty slot and is skipped, so the returned list is
                // compacted and a signal's list position can differ from its slot.
                if (address > 0) {
                    IReference reference = this.referenceFactory.CreateHmiIndexReference(SignMagnitudeConverter.DecodeSignMagnitude(address), false, 0);
                    byte dataType = EndianBitConverter.ReadByte(payload, offset + 36 + i, isEncoded);
                    result.Add(new SignalDefinition(dataType, null, reference, (((flags >> i) & 1) == 1 ? SignalCategoryType.Index : SignalCategoryType.Address), null, ((flags >> (8 + i)) & 1) == 1));
                }
            }

            // Check if we have more blocks of signals
            if (this.RecordLength > 64) {
                // Read signals in the block(s)
                int blockCount = (int)(additionalSignals / 8); // Signals in other blocks
                for (int block = 0; block < blockCount; block++) {
                    // Each extra block holds eight data-type bytes at blockStart..blockStart+7 and
                    // its own flags word at blockStart+8, with the same bit layout as the first
                    // block.
                    int blockStart = 98 + (block * SignalBlockSize);
                    ushort blockFlags = EndianBitConverter.ReadUInt16(payload, offset + blockStart + 8, isEncoded);

                    for (int j = 0; j < 8; j++) {
                        uint blockAddress = EndianBitConverter.ReadUInt32(payload, offset + (66 + (j * 4)) + (block * SignalBlockSize), isEncoded);

                        if (blockAddress > 0) {
                            IReference blockReference = this.referenceFactory.CreateHmiIndexReference(SignMagnitudeConverter.DecodeSignMagnitude(blockAddress), false, 0);
                            byte blockDataType = EndianBitConverter.ReadByte(payload, offset + blockStart + j, isEncoded);
                            result.Add(new SignalDefinition(blockDataType, null, blockReference, (((blockFlags >> j) & 1) == 1 ? SignalCategoryType.Index : SignalCategoryType.Address), null, ((blockFlags >> (8 + j)) & 1) == 1));
                        }
                    }
                }
            }
            return result;
        }
        #endregion Private methods
        #region Public methods

        /// <summary>
        /// Gets the config length
        /// </summary>
        public uint RecordLength {
            get {
                // With no payload the length falls back to 64 for NXLong and 108 otherwise. 108 is
                // the 64-byte header plus one 44-byte block: that block starts at 98, its flags
                // sit at 106..107 and it ends at 108.
                return payload == null || payload.Length == 0 ? (this.Type == DataloggerType.NXLong ? (uint)64 : (uint)108) : EndianBitConverter.ReadUInt32(payload, offset, isEncoded);
            }
        }

        private DataloggerType Type {
            get { return this.dataloggerType; }
        }

        /// <summary>
        /// Gets the dataloggersignals.
        /// </summary>
        /// <value>
        /// The signals.
        /// </value>
        public IList<IDataloggerSignal> Signals {
            get { return this.signals; }
            set { this.signals = value; }
        }

        /// <summary>
        /// Gets the dataloggertrigger.
        /// </summary>
        /// <value>
        /// The trigger.
        /// </value>
        public IDataloggerTrigger Trigger {
            get { return this.trigger; }
            set { this.trigger = value; }
        }

        public IDataloggerConfig Config {
            get { return this.config; }
        }

        public byte[] InNativeFormat {
            get {
                int extraBlocks = (int)Math.Ceiling(((double)(this.Signals.Count - 8) / (double)8));
                uint recordLength = this.RecordLength > 64 && this.Type == DataloggerType.NXDefault
                    ? Math.Max(this.RecordLength, (uint)(64 + SignalBlockSize * Math.Max(1, extraBlocks)))
                    : this.RecordLength;
                byte[] data = new byte[recordLength];
                // The first 4 bytes carry the record length, which also sizes the buffer, so all
                // writes below must fall inside it.
                Buffer.BlockCopy(EndianBitConverter.GetBytes(recordLength, false), 0, data, 0, 4);

                ushort flags = 0;

                // first eight signals (First block) just after header
                int firstBlockCount = this.Signals.Count < 8 ? this.Signals.Count : 8;
                for (int i = 0; i < firstBlockCount; i++) {

                    // Address
                    IDataloggerSignal signal = this.Signals[i];
                    byte[] address = EndianBitConverter.GetBytes(SignMagnitudeConverter.EncodeSignMagnitude(signal.Reference.Index), false);
                    byte[] dataType = EndianBitConverter.GetBytes((byte)signal.DataType, false);

                    Buffer.BlockCopy(address, 0, data, 6 + (i * 4), 2);
                    Buffer.BlockCopy(dataType, 0, data, 36 + i, 1);

                    if (signal.Reference != null && signal.Category == SignalCategoryType.Index) {
                        flags |= (ushort)(1 << (int)i);
                    }

                    if (signal.IsReadOnlyParameter) {
                        flags |= (ushort)(1 << ((int)i + 8));
                    }
                }

                Buffer.BlockCopy(EndianBitConverter.GetBytes(flags, false), 0, data, 52, 2);

                // Second block
                if (this.RecordLength > 64 && this.Type == DataloggerType.NXDefault) {
                    Buffer.BlockCopy(EndianBitConverter.GetBytes(((short)(8 * Math.Max(1, extraBlocks))), false), 0, data, 64, 2);
                    // Number of extra blocks is ceil((count - 8) / 8), so 12 signals give 1 block
                    // and 17 give 2. With eight or fewer signals the value is 0 or negative and no
                    // block is written.
                    for (int block = 0; block < extraBlocks; block++) {
                        int blockStart = 98 + block * 44;
                        flags = 0;
                        for (int j = 0; j < 8; j++) {
                            int signalIndex = 8 + j + (8 * block);
                            // Unused slots stay zero, which the reader treats as empty.
                            byte[] blockAddress = new byte[4] { 0, 0, 0, 0 };
                            byte[] blockDataType = new byte[1] { 0 };

                            if (signalIndex < this.Signals.Count) {
                                IDataloggerSignal blockSignal = Signals[signalIndex];
                                if (blockSignal != null) {
                                    blockAddress = EndianBitConverter.GetBytes(SignMagnitudeConverter.EncodeSignMagnitude(blockSignal.Reference.Index), false);
                                    blockDataType = EndianBitConverter.GetBytes((byte)blockSignal.DataType, false);
                                    if (blockSignal.Reference != null && blockSignal.Category == SignalCategoryType.Index) {
                                        flags |= (ushort)(1 << j);
                                    }

                                    if (blockSignal.IsReadOnlyParameter) {
                                        flags |= (ushort)(1 << ((int)j + 8));
                                    }
                                }
                            }

                            Buffer.BlockCopy(blockAddress, 0, data, 68 + j * 4 + block * 44, 2);
                            Buffer.BlockCopy(blockDataType, 0, data, blockStart + j, 1);
                        }

                        Buffer.BlockCopy(EndianBitConverter.GetBytes(flags, false), 0, data, blockStart + 8, 2);
                    }
                }

                // Trigger address
                if (this.Trigger.Reference != null) {
                    Buffer.BlockCopy(EndianBitConverter.GetBytes(SignMagnitudeConverter.EncodeSignMagnitude(this.Trigger.Reference.Index), false), 0, data, 46, 2);
                }

                // Trigger type (Signal type)
                Buffer.BlockCopy(EndianBitConverter.GetBytes((byte)this.Trigger.DataType, false), 0, data, 60, 1);

                // Convert bool's to a byte that can be written into the header
                byte triggerFlags = 0;
                if (this.Trigger.Category == SignalCategoryType.Index) {
                    triggerFlags = 1;
                }

                if (this.Trigger.IsReadOnlyParameter) {
                    triggerFlags += 128;
                }

                data[61] = triggerFlags;

                // Trigger rule
                short rule = 0; // trigger off
                int constant = 0;
                bool hasFaultTrigger = false;

                // Rule 7 is how a fault trigger is stored. The reader maps 7 to Off and treats it
                // as a fault trigger.
                if (Trigger.Category == SignalCategoryType.FaultID) {
                    rule = 7;
                } else {
                    // Only the first logical group is written. A later operation overwrites the
                    // rule and constant of an earlier one, and a fault operation stops the loop,
                    // keeping whatever rule was already set.
                    foreach (IRelationalOperation operation in Trigger.LogicalOperations[0].RelationalOperations) {
                        if (operation.OnFaultOperation) {
                            hasFaultTrigger = true;
                            break;
                        } else {
                            switch (operation.RelationOperation) {
                                case OperatorType.Rising:
                                    // Rule codes: 1 is rising, 2 is falling, 4 is equal, and 5 and
                                    // 6 are the bitmask forms of rising and falling.
                                    rule = (short)(operation.BitmaskOperation ? 5 : 1);
                                    break;

                                case OperatorType.Falling:
                                    rule = (short)(operation.BitmaskOperation ? 6 : 2);
                                    break;

                                case OperatorType.Equal:
                                    rule = 4;
                                    break;

                                case OperatorType.Off:
                                case OperatorType.Unkown:
                                default:
                                    rule = 0;
                                    break;
                            }
                            // int.Parse throws on text that is not an integer or does not fit in
                            // 32 bits, so the whole serialization fails.
                            constant = string.IsNullOrEmpty(operation.Constant) ? 0 : int.Parse(operation.Constant);
                        }
                    }
                }

                Buffer.BlockCopy(EndianBitConverter.GetBytes(rule, false), 0, data, 56, 2);
                Buffer.BlockCopy(EndianBitConverter.GetBytes(constant, false), 0, data, 48, 4);

                // Fast sample rate
                Buffer.BlockCopy(EndianBitConverter.GetBytes(this.Config.SampleRate, false), 0, data, 54, 2);

                // Fast log length (only NXLong) or trigger position
                if (this.Type != DataloggerType.NXLong) {
                    // For types other than NXLong the trigger position fills bytes 58..59. For
                    // NXLong only byte 59 is written, with the log length, and byte 58 stays 0.
                    Buffer.BlockCopy(EndianBitConverter.GetBytes((short)this.Config.TriggerPosition, false), 0, data, 58, 2);
                } else {
                    data[59] = (byte)this.Config.LogLength;
                }

                // Flags ->
                // 0x01 Settings are stored in NX
                // 0x02 Auto log mode (not for NX-Long)
                // 0x04 Trigger on NX fault are enabled
                int fg = 0; // No flags
                if (this.Config.SettingsStored == SettingsStored.Stored) {
                    fg |= 0x01;
                }

                // Auto mode is never flagged for NXLong.
                if (this.Type != DataloggerType.NXLong && this.Config.Mode == TriggerMode.Auto) {
                    fg |= 0x02;
                }

                if (hasFaultTrigger) {
                    fg |= 0x04;
                }

                Buffer.BlockCopy(EndianBitConverter.GetBytes((short)fg, false), 0, data, 62, 2);

                return data;
            }
        }

        #endregion Public methods
    }

    /// <summary>
    /// Trigger view over the same settings payload. Every property decodes its field on each read
    /// rather than caching it.
    /// </summary>
    public class DataloggerTrigger : ProtocolMessageBase, IDataloggerTrigger, IDataloggerSignal {
        #region Variables

        /// <summary>
        /// Reference factory used to create references.
        /// </summary>
        private readonly IReferenceFactory referenceFactory;

        private readonly string name;
        private readonly string comment;
        private readonly string toolComment;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Construct a signal or triggerinstance from a bytearray or offset array.
        /// </summary>
        /// <param name="referenceFactory"></param>
        /// <param name="data">Datalogger config bytearray</param>
        /// <param name="startIndex">index where settings portion starts</param>
        /// <param name="fromFile">Flag is set if caller is loading settings from file.</param>
        internal DataloggerTrigger(IReferenceFactory referenceFactory, byte[] data = null, int startIndex = 0, bool fromFile = false)
            : base(data, startIndex, fromFile) {
            this.referenceFactory = referenceFactory;
        }

        #endregion Constructors

        #region Public methods

        public string Name {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the dataloggersignal reference.
        /// </summary>
        /// <value>
        /// The reference.
        /// </value>
        public IReference Reference {
            get {
                // When we use trigger in "Fault" mode no address is given back
                if (GetOperator() == GARDEZO.Core.Datalogger.OperatorType.Off
                    && this.IsFaultTrigger()) {
                    return null;
                }

                uint address = EndianBitConverter.ReadUInt32(payload, offset + 44, isEncoded);
                return this.referenceFactory.CreateHmiIndexReference(SignMagnitudeConverter.DecodeSignMagnitude(address), false, 0);
            }
        }

        /// <summary>
        /// Gets the dataloggersignal comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment {
            get { return this.comment; }
        }

        /// <summary>
        /// Gets the data type of the dataloggersignal.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public uint DataType {
            get {
                // When we use trigger in "Fault" mode no data type is given back
                if (GetOperator() != OperatorType.Off
                    || !this.IsFaultTrigger()) {
                    return EndianBitConverter.ReadByte(payload, offset + 60, isEncoded);
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the dataloggersignal category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public SignalCategoryType Category {
            get {
                // When we use trigger in "Fault" mode no address is given back
                if (GetOperator() == GARDEZO.Core.Datalogger.OperatorType.Off
                    && this.IsFaultTrigger()) {
                    return SignalCategoryType.FaultID;
                }

                // Only bit 0 of byte 61 decides Index versus Address; bit 7 is read separately as
                // the read-only flag.
                return (EndianBitConverter.ReadByte(payload, offset + 61, isEncoded) & 1) != 1 ? SignalCategoryType.Address : SignalCategoryType.Index;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the  signal is read only parameter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only parameter; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnlyParameter {
            get {
                var value = EndianBitConverter.ReadByte(payload, offset + 61, isEncoded); //NX Index or Address
                // The read-only flag is bit 7 of the same byte that holds the category bit.
                return value >> 7 == 1;
            }
        }

        public IList<ILogicalOperation> LogicalOperations {
            get {
                int constant = EndianBitConverter.ReadInt32(payload, offset + 48, isEncoded);
                var constantText = constant.ToString();

                // Operator type
                bool isBitmask;
                OperatorType operatorType = GetOperator(out isBitmask);

                // And operator - Normally there are only one 'and' operation
                var group = new LogicalGroup(LogicalOperator.And, new List<IRelationalOperation>());
                // An Off rule adds no signal condition; the fault condition below then becomes the
                // only entry.
                if (operatorType != GARDEZO.Core.Datalogger.OperatorType.Off) {
                    // Rule 4 reports isBitmask as true, while the writer emits 4 for Equal
                    // regardless of the bitmask setting.
                    group.RelationalOperations.Add(new RelationalCondition(constantText, false, this.DataType, operatorType, isBitmask, false));
                }

                // Fault operator
                if (this.IsFaultTrigger() || operatorType == OperatorType.Off) {
                    group.RelationalOperations.Add(new RelationalCondition(string.Empty, false, 0, GARDEZO.Core.Datalogger.OperatorType.Off, false, this.IsFaultTrigger()));
                }

                return new List<ILogicalOperation>() { group };
            }
        }

        private OperatorType GetOperator() {
            bool isBitmask;
            return this.GetOperator(out isBitmask);
        }

        private OperatorType GetOperator(out bool isBitmask) {
            isBitmask = false;
            // Rules 0 and 7 both read as Off; 3 and any other code read as Unkown.
            switch (EndianBitConverter.ReadInt16(payload, offset + 56, isEncoded)) {
                case 0:
                case 7:
                    return OperatorType.Off;

                case 1:
                    return OperatorType.Rising;

                case 2:
                    return OperatorType.Falling;

                case 4:
                    isBitmask = true;
                    return OperatorType.Equal;

                case 5:
                    isBitmask = true;
                    return GARDEZO.Core.Datalogger.OperatorType.Rising;

                case 6:
                    isBitmask = true;
                    return OperatorType.Falling;

                default:
                    return OperatorType.Unkown;
            }
        }

        private bool IsFaultTrigger() {
            // Rule 7 always counts as a fault trigger. Otherwise the flags word at 62 shifted
            // right by 2 must equal 1, so 0x0004 gives true and 0x0001 gives false.
            if (EndianBitConverter.ReadInt16(payload, offset + 56, isEncoded) != 7) {
                return EndianBitConverter.ReadInt16(payload, offset + 62, isEncoded) >> 2 == 1;
            }
            return true;
        }

        #endregion Public methods


        public string ToolComment {
            get { return this.toolComment; }
        }
    }
}
