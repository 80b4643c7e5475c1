/*
 * Maps a 110-byte safety configuration block in a shared payload array onto typed views. The
 * scalar properties read the first four bytes on demand. The constructor builds one sub-object for
 * each remaining part, handing each one the same payload, a computed start position and the
 * isEncoded flag. Positions come from a running counter that advances by each part's ByteLength
 * through the three parameter blocks, the four input modes and the two sets of four debounce
 * pairs. The counter is then set just past the discrepancy times for the three output modes and
 * the two test pulse values.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    using GARDEZO.Core.Safety.Container;

    /// <summary>
    /// Its sub-objects read and write their own fields, so this class mainly fixes where each one
    /// starts within the block.
    /// </summary>
    public class SafetyParameters : ProtocolMessageBase, IConfigurationParameter
    {
        internal SafetyParameters(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
            // The blocks follow each other from byte 4, after the three fields above.
            int position = offset + PositionFPar;
            this.FPar = new FParameters(payload, position, isEncoded);
            // Each advance uses the part's own ByteLength, so changing one part's length shifts
            // every later part that this counter places.
            position += FParameters.ByteLength;
            this.EncPar = new EncoderParameters(payload, position, isEncoded);
            position += EncoderParameters.ByteLength;
            this.EsPar = new EstimatedSpeedParameters(payload, position, isEncoded);
            position += EstimatedSpeedParameters.ByteLength;
            // Sized with exactly InputCount slots, one DualInputMode per input.
            this.InputMode = new IInputMode[InputCount];
            // The step covers two channels because DualInputMode places channel B one
            // InputChannel.ByteLength after channel A. The increment runs after the body, so input
            // 0 starts at the current position.
            for (int i = 0; i < InputCount; i++, position += DualInputMode.ChannelCount * InputChannel.ByteLength)
            {
                this.InputMode[i] = new DualInputMode(payload, position, isEncoded);
            }
            // The off-on pairs follow the last input mode with no gap, one UwAbPair.ByteLength
            // each.
            this.InputDebFilterTimeOffOn = new IUWAB[InputCount];
            for (int i = 0; i < InputCount; i++, position += UwAbPair.ByteLength)
            {
                this.InputDebFilterTimeOffOn[i] = new UwAbPair(payload, position, isEncoded);
            }
            // The on-off pairs continue from where the off-on loop left position.
            this.InputDebFilterTimeOnOff = new IUWAB[InputCount];
            for (int i = 0; i < InputCount; i++, position += UwAbPair.ByteLength)
            {
                this.InputDebFilterTimeOnOff[i] = new UwAbPair(payload, position, isEncoded);
            }
            // The four discrepancy times take the next 8 bytes.
            position = offset + PositionInputDiscrepancyTimes + 8;
            // Output modes begin at offset + 88 + 8 = offset + 96, however far the debounce loops
            // advanced, because position was just reset from PositionInputDiscrepancyTimes.
            this.OutputMode = new IOutputMode[OutputCount];
            // Each of the three outputs advances by two OutputChannel lengths to cover channels A
            // and B, which DualOutputMode places back to back.
            for (int i = 0; i < OutputCount; i++, position += DualOutputMode.ChannelCount * OutputChannel.ByteLength)
            {
                this.OutputMode[i] = new DualOutputMode(payload, position, isEncoded);
            }
            // Pulse width sits directly after the last output mode, and the period sits one
            // UbAbPair.ByteLength after the width; position is not advanced any further.
            this.TestOutputTestPulseWidth = new UbAbPair(payload, position, isEncoded);
            this.TestOutputTestPulsePeriod = new UwAbPair(payload, position + UbAbPair.ByteLength, isEncoded);
        }

        #region Constants

        /// <summary>
        ///   The size of configuration data.
        /// </summary>
        internal const int BlockSize = 110;

        /// <summary>
        /// Sizes the input mode array and both debounce arrays, and bounds all three input-side
        /// loops.
        /// </summary>
        private const int InputCount = 4;

        /// <summary>
        /// Number of DualOutputMode entries laid out.
        /// </summary>
        private const int OutputCount = 3;

        /// <summary>
        /// Byte offsets within the block for each part. The three scalar properties read at offset,
        /// offset + 1 and offset + 2.
        /// </summary>
        private const int PositionFPar = 4;

        private const int PositionEncPar = 15;

        private const int PositionEsPar = 24;

        private const int PositionInputMode = 48;

        private const int PositionInputDebFilterTimeOffOn = 56;

        private const int PositionInputDebFilterTimeOnOff = 72;

        /// <summary>
        /// The discrepancy time properties read from this offset plus 0, 2, 4 and 6.
        /// </summary>
        private const int PositionInputDiscrepancyTimes = 88;

        private const int PositionOutputMode = 96;

        private const int PositionTestPulseWidth = 102;

        private const int PositionTestPulsePeriod = 104;

        #endregion

        #region Local members

        /// <summary>
        /// Backing fields are assigned once, in the constructor, through the private setters.
        /// </summary>
        private IFParameter fPar;

        private IEncoderParameter encPar;

        private IEstimatedSpeedParameter esPar;

        /// <summary>
        /// Holds InputCount entries; the InputMode getter returns this array itself, so a caller
        /// can replace its elements.
        /// </summary>
        private IInputMode[] inputModes;

        private IUWAB[] inputDebFilterTimeOffOn;

        private IUWAB[] inputDebFilterTimeOnOff;

        private IOutputMode[] outputModes;

        private IUBAB testOutputTestPulseWidth;

        private IUWAB testOutputTestPulsePeriod;

        #endregion

        #region Properties

        /// <summary>
        /// The operating plc in system.
        /// </summary>
        public byte OperatingPlcInSystem
        {
            get
            {
                // Byte 0 of the block.
                return EndianBitConverter.ReadByte(
                    this.payload, this.offset, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteByte(
                    this.payload, this.offset, value, this.isEncoded);
            }
        }

        /// <summary>
        /// The server type.
        /// </summary>
        public byte ServerType
        {
            get
            {
                // Byte 1.
                return EndianBitConverter.ReadByte(
                    this.payload, this.offset + 1, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteByte(
                    this.payload, this.offset + 1, value, this.isEncoded);
            }
        }

        /// <summary>
        /// The used safety telegram.
        /// </summary>
        public ushort UsedSafetyTelegram
        {
            get
            {
                // Bytes 2-3; FPar begins right after, at PositionFPar = 4.
                return EndianBitConverter.ReadUInt16(
                    this.payload, this.offset + 2, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload, this.offset + 2, value, this.isEncoded);
            }
        }

        /// <summary>
        /// The number of the f parameter set required.
        /// </summary>
        public IFParameter FPar
        {
            get
            {
                return this.fPar;
            }
            
            // Only the constructor calls these private setters, so each view and array reference
            // is fixed once built.
            private set
            {
                this.fPar = value;
            }
        }

        /// <summary>
        /// The encoder parameters.
        /// </summary>
        public IEncoderParameter EncPar
        {
            get
            {
                return this.encPar;
            }

            private set
            {
                this.encPar = value;
            }
        }

        /// <summary>
        /// The estimated speed calculation parameters.
        /// </summary>
        public IEstimatedSpeedParameter EsPar
        {
            get
            {
                return this.esPar;
            }

            private set
            {
                this.esPar = value;
            }
        }

        /// <summary>
        /// The input mode assignments.
        /// </summary>
        public IInputMode[] InputMode
        {
            get
            {
                return this.inputModes;
            }

            private set
            {
                this.inputModes = value;
            }
        }

        /// <summary>
        /// The UWAB time off-on for debouncing filter..
        /// </summary>
        public IUWAB[] InputDebFilterTimeOffOn
        {
            get
            {
                return this.inputDebFilterTimeOffOn;
            }

            private set
            {
                this.inputDebFilterTimeOffOn = value;
            }
        }

        /// <summary>
        /// The UWAB time on-off for debouncing filter.
        /// </summary>
        public IUWAB[] InputDebFilterTimeOnOff
        {
            get
            {
                return this.inputDebFilterTimeOnOff;
            }

            private set
            {
                this.inputDebFilterTimeOnOff = value;
            }
        }

        /// <summary>
        /// The input discrepancy time1.
        /// </summary>
        public ushort InputDiscrepancyTime1
        {
            get
            {
                // Discrepancy times are read straight from the payload, not through a sub-object,
                // and the four ushorts end at block byte 96, where the constructor starts the
                // output modes.
                return EndianBitConverter.ReadUInt16(
                    this.payload, this.offset + PositionInputDiscrepancyTimes, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes,
                    value,
                    this.isEncoded);
            }
        }

        /// <summary>
        /// The input discrepancy time2.
        /// </summary>
        public ushort InputDiscrepancyTime2
        {
            get
            {
                return EndianBitConverter.ReadUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 2,
                    this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 2,
                    value,
                    this.isEncoded);
            }
        }

        /// <summary>
        /// The input discrepancy time3.
        /// </summary>
        public ushort InputDiscrepancyTime3
        {
            get
            {
                return EndianBitConverter.ReadUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 4,
                    this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 4,
                    value,
                    this.isEncoded);
            }
        }

        /// <summary>
        /// The input discrepancy time4.
        /// </summary>
        public ushort InputDiscrepancyTime4
        {
            get
            {
                return EndianBitConverter.ReadUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 6,
                    this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload,
                    this.offset + PositionInputDiscrepancyTimes + 6,
                    value,
                    this.isEncoded);
            }
        }

        /// <summary>
        /// The output mode assignments.
        /// </summary>
        public IOutputMode[] OutputMode
        {
            get
            {
                // Three entries in block order; like the other array properties, this returns the
                // stored array itself.
                return this.outputModes;
            }

            private set
            {
                this.outputModes = value;
            }
        }

        /// <summary>
        /// The test output test pulse width.
        /// </summary>
        public IUBAB TestOutputTestPulseWidth
        {
            get
            {
                // A UbAbPair view placed directly after the last output mode.
                return this.testOutputTestPulseWidth;
            }

            private set
            {
                this.testOutputTestPulseWidth = value;
            }
        }

        /// <summary>
        /// The test output test pulse period.
        /// </summary>
        public IUWAB TestOutputTestPulsePeriod
        {
            get
            {
                // A UwAbPair view starting one UbAbPair.ByteLength after the pulse width.
                return this.testOutputTestPulsePeriod;
            }

            private set
            {
                this.testOutputTestPulsePeriod = value;
            }
        }

        #endregion
    }
}
