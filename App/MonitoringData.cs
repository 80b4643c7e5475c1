/*
 * Reads fixed-layout protocol messages out of a byte payload and supplies the checksum and
 * constant values the safety protocol uses. TelegramError and MonitoringData each take a payload
 * array, a start offset and an isEncoded flag. Their scalar fields are reread at fixed positions
 * from that offset on every get, mostly through EndianBitConverter, so a getter reflects the bytes
 * in the buffer at that moment. MonitoringData also builds its status wrappers once in its
 * constructor over the same array, each at its own byte. Crc32 is a standalone table-driven
 * checksum, SafetyInfo names three bit flags, and SafetyConstants gathers compile-time limits,
 * timeouts and version data.
 */
using System;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Safety.Error;
using GARDEZO.Core.Safety.Monitoring;

namespace App
{
	
	/// <summary>
	/// Four-byte error record. Byte 0 packs class and controller, byte 1 is the source, byte 2
	/// holds the number with its top bit masked off, and byte 3 carries extra info. Nothing is
	/// cached, so each property rereads the buffer.
	/// </summary>
	public class TelegramError : ProtocolMessageBase, GARDEZO.Core.Safety.Error.IError
	{
		private const int ClassAndControllerIndex = 0;

		private const int ClassAndControllerSize = 1;

		private const int SourceIndex = 1;

		private const int SourceSize = 1;

		private const int NumberIndex = 2;

		private const int NumberSize = 1;

		private const int InfoIndex = 3;

		public byte ErrorInfo
		{
			get
			{
				// Byte 3 from the offset, the last byte of the record.
				return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
			}
		}

		public byte ErrorNumber
		{
			get
			{
				// Drops bit 7 of the raw number byte, leaving 0 to 127. For example, a raw 0x85
				// (133) gives 133 & 127 = 5. The result always fits a byte, so Convert.ToByte
				// cannot overflow here.
				return Convert.ToByte(NumberByte & 127);
			}
		}

		/// <summary>
		/// Raw byte 2 including bit 7, the bit that ErrorNumber hides. It is internal, so only this
		/// assembly sees the unmasked value.
		/// </summary>
		internal byte NumberByte
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
			}
		}

		public ErrorSource Source
		{
			get
			{
				// Any byte value is cast straight to the enum, including values that have no named
				// member.
				return (ErrorSource)EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);
			}
		}

		public byte ClassAndController
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset, isEncoded);
			}
		}

		public ErrorClass Class
		{
			get
			{
				// Takes the upper nibble. For example, 0x53 (83) & 240 = 80, and shifting right by
				// 4 gives class 5.
				return (ErrorClass)((ClassAndController & 240) >> 4);
			}
		}

		public SourceController Controller
		{
			get
			{
				// Keeps only the low two bits, so the result is 0 to 3; for 0x53 that is 83 & 3 =
				// 3. Bits 2 and 3 of the byte feed neither Class nor Controller.
				return (SourceController)(ClassAndController & 3);
			}
		}

		/// <summary>
		/// All arguments pass unchanged to the base, which holds the payload, offset and isEncoded
		/// fields that the getters use. The defaults let an instance be built with no arguments.
		/// </summary>
		public TelegramError(byte[] data = null, int dataOffset = 0, bool encoded = false)
			: base(data, dataOffset, encoded)
		{
		}
	}
	/// <summary>
	/// 32-bit CRC processed most-significant byte first. Each step combines the register's top byte
	/// with the next data byte to pick a table entry, then shifts the register left by eight.
	/// </summary>
	internal static class Crc32
	{
		/// <summary>
		/// 256 precomputed entries, one for each possible index byte. ComputeCrc looks entries up
		/// by position, so their order must not change.
		/// </summary>
		private static readonly uint[] Table = new uint[256]
		{
			0u,
			4104977171u,
			502598965u,
			3914987046u,
			1005197930u,
			3477528953u,
			639571807u,
			3535006796u,
			2010395860u,
			2205732807u,
			1780562401u,
			2660090610u,
			1279143614u,
			3096630701u,
			1372267403u,
			2775046296u,
			4020791720u,
			453284539u,
			4066206877u,
			116498318u,
			3561124802u,
			552503505u,
			3384246007u,
			1025213924u,
			2558287228u,
			1825613423u,
			2240368713u,
			1898294106u,
			2744534806u,
			1463467013u,
			3194178083u,
			1255125296u,
			737945667u,
			3746616144u,
			906569078u,
			3265650277u,
			269890089u,
			3837446458u,
			232996636u,
			4182754319u,
			1546132631u,
			2827282308u,
			1105007010u,
			3044141745u,
			1740769021u,
			2473524718u,
			2050427848u,
			2392584411u,
			3293856235u,
			821607160u,
			3651226846u,
			755873741u,
			4290665345u,
			185770130u,
			3796588212u,
			384282023u,
			3011540287u,
			1194102316u,
			2926934026u,
			1524204313u,
			2288676693u,
			2093388870u,
			2510250592u,
			1630771571u,
			1475891334u,
			2740235157u,
			1242389939u,
			3198264992u,
			1813138156u,
			2562634239u,
			1910982617u,
			2236333258u,
			539780178u,
			3565199169u,
			1037658471u,
			3379925620u,
			465993272u,
			4016735531u,
			104035085u,
			4070541342u,
			3092265262u,
			1291633213u,
			2779067419u,
			1359597320u,
			2210014020u,
			1997985879u,
			2655989361u,
			1793316194u,
			3481538042u,
			992540393u,
			3530621135u,
			652082140u,
			4100855696u,
			12774531u,
			3919256229u,
			490201526u,
			2080667845u,
			2292745174u,
			1643214320u,
			2505936611u,
			1206805167u,
			3007486396u,
			1511747482u,
			2931266697u,
			198200337u,
			4286363394u,
			371540260u,
			3800676919u,
			809129595u,
			3298209128u,
			768564046u,
			3647184989u,
			2477527405u,
			1728113278u,
			2388204632u,
			2062935883u,
			2823162631u,
			1558900756u,
			3048408626u,
			1092615457u,
			3833079225u,
			282386090u,
			4186777740u,
			220320671u,
			3750903763u,
			725533888u,
			3261543142u,
			919325173u,
			2951782668u,
			1532779039u,
			2986716217u,
			1185503018u,
			2484779878u,
			1622556789u,
			2314188371u,
			2101562688u,
			3626276312u,
			747138763u,
			3318847725u,
			830301182u,
			3821965234u,
			392328353u,
			4265312903u,
			177699220u,
			1079560356u,
			3035902903u,
			1571669393u,
			2835431042u,
			2075316942u,
			2401118685u,
			1715986427u,
			2464883944u,
			931986544u,
			3273656163u,
			712634693u,
			3738503766u,
			208070170u,
			4173995273u,
			294906671u,
			3846115388u,
			2215414095u,
			1889563228u,
			2583266426u,
			1834319721u,
			3219559205u,
			1263167542u,
			2719194640u,
			1455383811u,
			4091067803u,
			125060744u,
			3995971758u,
			444681149u,
			3358762993u,
			1017011426u,
			3586632388u,
			560681431u,
			1805967591u,
			2668108788u,
			1985080786u,
			2197624513u,
			1347353229u,
			2766274974u,
			1304164280u,
			3105295531u,
			477156403u,
			3906744096u,
			25549062u,
			4113113621u,
			664456793u,
			3543545162u,
			980403052u,
			3468900479u,
			4161335690u,
			212077209u,
			3858627775u,
			290523052u,
			3286428640u,
			927863027u,
			3726108373u,
			716905926u,
			2413610334u,
			2070953549u,
			2452211819u,
			1720005496u,
			3023494964u,
			1083843623u,
			2848182785u,
			1567566098u,
			396400674u,
			3809239857u,
			173380887u,
			4277759492u,
			743080520u,
			3638983003u,
			834637693u,
			3306386542u,
			1618259190u,
			2497206245u,
			2105647555u,
			2301450960u,
			1537128092u,
			2939309455u,
			1181465513u,
			2999402682u,
			3556039113u,
			660087514u,
			3456226556u,
			984428527u,
			3894330275u,
			481441968u,
			4125871766u,
			21443973u,
			2753621277u,
			1351357966u,
			3117801512u,
			1299782459u,
			2680878967u,
			1801849956u,
			2185230914u,
			1989345617u,
			1012707425u,
			3371191154u,
			564772180u,
			3573892679u,
			129411595u,
			4078588184u,
			440641342u,
			4008664109u,
			1267238069u,
			3206840230u,
			1451067776u,
			2731635347u,
			1885511391u,
			2228118988u,
			1838650346u,
			2570807545u
		};

		/// <summary>
		/// Processes the first length bytes of data: front to back, or with forward false from
		/// data[length - 1] down to data[0]. length must not exceed data.Length, or the indexing
		/// throws; length 0 returns the seed unchanged. The default seed is 0xFFFFFFFF, and the
		/// register is returned without a final XOR. In forward mode a result can therefore be
		/// passed back as the seed to continue over a following buffer.
		/// </summary>
		public static uint ComputeCrc(byte[] data, uint length, bool forward = true, uint seed = 4294967295u)
		{
			uint crc = seed;
			uint index;
			if (forward)
			{
				index = 0u;
				while (index < length)
				{
					// The register's top byte is XORed with the data byte to select a table entry.
					// The register shifted left by 8 drops that top byte, and the two values are
					// XORed together.
					crc = (Table[(byte)((crc >> 24) ^ data[index]) & 0xFF] ^ (crc << 8));
					index += 1u;
				}
			}
			else
			{
				index = length;
				while (index > 0u)
				{
					// Same step as the forward loop. It reads index - 1 so the unsigned counter
					// can stop at 0 without wrapping around.
					crc = (Table[(byte)((crc >> 24) ^ data[index - 1]) & 255u] ^ (crc << 8));
					index -= 1u;
				}
			}
			return crc;
		}
	}
	/// <summary>
	/// Twenty-byte block. Bytes 0 to 9 back ten status objects, bytes 10 to 13 and 14 to 17 hold
	/// two 32-bit speeds, byte 18 is the ProfiSafe validity byte, and byte 19 is the ProfiSafe
	/// status.
	/// </summary>
	public class MonitoringData : ProtocolMessageBase, IMonitoringData
	{
		/// <summary>
		/// Each status wrapper is created here, handed the same payload array at offset plus its
		/// byte index. Their setters are private, so they are not replaced after construction.
		/// </summary>
		internal MonitoringData(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
			SfStatus1 = new SfStatus1(payload, offset + 0, isEncoded);
			SfStatus2 = new SfStatus2(payload, offset + 1, isEncoded);
			SfStatus3 = new SfStatus3(payload, offset + 2, isEncoded);
			SfStatus4 = new SfStatus4(payload, offset + 3, isEncoded);
			SfStatus5 = new SfStatus5(payload, offset + 4, isEncoded);
			SfStatus6 = new SfStatus6(payload, offset + 5, isEncoded);
			SfStatus7 = new SfStatus7(payload, offset + 6, isEncoded);
			SfStatus8 = new SfStatus8(payload, offset + 7, isEncoded);
			SfStatus9 = new SfStatus9(payload, offset + 8, isEncoded);
			SfStatus10 = new SfStatus10(payload, offset + 9, isEncoded);
			// Jumps from byte 9 to byte 19, because bytes 10 to 18 belong to the two speeds and
			// the validity byte.
			ProfiSafeStatus = new ProfiSafeStatus(payload, offset + 19, isEncoded);
		}

		private const int DataLength = 20;

		private const int ProfiSafeValidIndex = 18;

		private ISfStatus1 sfStatus1;

		private ISfStatus2 sfStatus2;

		private ISfStatus3 sfStatus3;

		private ISfStatus4 sfStatus4;

		private ISfStatus5 sfStatus5;

		private ISfStatus6 sfStatus6;

		private ISfStatus7 sfStatus7;

		private ISfStatus8 sfStatus8;

		private ISfStatus9 sfStatus9;

		private ISfStatus10 sfStatus10;

		private IProfiSafeStatus profiSafeStatus;

		/// <summary>
		/// SfStatus1 through SfStatus10 and ProfiSafeStatus return the objects built in the
		/// constructor.
		/// </summary>
		public ISfStatus1 SfStatus1
		{
			get
			{
				return sfStatus1;
			}
			private set
			{
				sfStatus1 = value;
			}
		}

		public ISfStatus2 SfStatus2
		{
			get
			{
				return sfStatus2;
			}
			private set
			{
				sfStatus2 = value;
			}
		}

		public ISfStatus3 SfStatus3
		{
			get
			{
				return sfStatus3;
			}
			private set
			{
				sfStatus3 = value;
			}
		}

		public ISfStatus4 SfStatus4
		{
			get
			{
				return sfStatus4;
			}
			private set
			{
				sfStatus4 = value;
			}
		}

		public ISfStatus5 SfStatus5
		{
			get
			{
				return sfStatus5;
			}
			private set
			{
				sfStatus5 = value;
			}
		}

		public ISfStatus6 SfStatus6
		{
			get
			{
				return sfStatus6;
			}
			private set
			{
				sfStatus6 = value;
			}
		}

		public ISfStatus7 SfStatus7
		{
			get
			{
				return sfStatus7;
			}
			private set
			{
				sfStatus7 = value;
			}
		}

		public ISfStatus8 SfStatus8
		{
			get
			{
				return sfStatus8;
			}
			private set
			{
				sfStatus8 = value;
			}
		}

		public ISfStatus9 SfStatus9
		{
			get
			{
				return sfStatus9;
			}
			private set
			{
				sfStatus9 = value;
			}
		}

		public ISfStatus10 SfStatus10
		{
			get
			{
				return sfStatus10;
			}
			private set
			{
				sfStatus10 = value;
			}
		}

		public int SfEncoderSpeed
		{
			get
			{
				// Uses bytes offset + 10 to offset + 13; with offset 0 that is indexes 10 to 13.
				// The bytes are read through EndianBitConverter according to isEncoded.
				return EndianBitConverter.ReadInt32(payload, offset + 10, isEncoded);
			}
			private set
			{
				// The setter is private, so only this class can write a speed back into the
				// payload.
				EndianBitConverter.WriteInt32(payload, offset + 10, value, isEncoded);
			}
		}

		public int SfEstimatedSpeed
		{
			get
			{
				// Follows the encoder speed: 10 + 4 = 14, so bytes offset + 14 to offset + 17,
				// ending just before the validity byte at 18.
				return EndianBitConverter.ReadInt32(payload, offset + 10 + 4, isEncoded);
			}
			private set
			{
				EndianBitConverter.WriteInt32(payload, offset + 10 + 4, value, isEncoded);
			}
		}

		public bool ProfiSafeStatusValid
		{
			get
			{
				// Indexes payload at offset + 18, like the speed fields. Only the
				// exact value 1 counts as valid; any other value reads as false.
				return payload[offset + ProfiSafeValidIndex] == 1;
			}
		}

		public IProfiSafeStatus ProfiSafeStatus
		{
			get
			{
				return profiSafeStatus;
			}
			private set
			{
				profiSafeStatus = value;
			}
		}
	}
	/// <summary>
	/// Flag view over status data. GetBit from StatusBitsBase supplies the value at each index, and
	/// this class names bits 0, 1 and 2.
	/// </summary>
	public class SafetyInfo : StatusBitsBase, ISafetyInfo
	{
		internal SafetyInfo(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		public bool OPTAF
		{
			get
			{
				return GetBit(0);
			}
		}

		public bool VSE
		{
			get
			{
				return GetBit(1);
			}
		}

		public bool Fieldbus
		{
			get
			{
				return GetBit(2);
			}
		}

		public byte[] Data
		{
			get
			{
				// Returns the payload array itself, not a copy and not only this object's part, so
				// writes through it change the underlying buffer.
				return payload;
			}
		}
	}
	/// <summary>
	/// Because const values are copied into each use at compile time, a change takes effect only in
	/// code that is recompiled.
	/// </summary>
	internal static class SafetyConstants
	{
		public const ushort TelegramSizeLimitA = 496;

		public const ushort TelegramSizeLimitB = 832;

		public const string FirmwareVersionTag = "FVSE01";

		public const bool IsSimulationEnabled = false;

		public const int ReferenceEpochSeconds = 1420070400;

		public const ushort WatchdogTimeoutSeconds = 30;

		public const byte ReservedFlagZero = 0;

		public const ushort RetryLimit = 50;

		/// <summary>
		/// Four bytes, the size of the uint that Crc32.ComputeCrc returns.
		/// </summary>
		public const ushort ChecksumLength = 4;

		public const ushort ResponseDelayMs = 500;

		public const byte ErrorCodeNone = 0;

		public const byte StatusCodeMaximum = 3;

		public const byte ChannelCount = 2;

		public const ushort PollIntervalMs = 200;

		public const ushort ProtocolVersionMajor = 1;

		public const ushort ProtocolVersionMinor = 1;

		public const ushort ProtocolRevision = 1;

		public const byte HeaderBitCount = 8;

		public const ushort BufferCapacity = 1024;

		public const byte DefaultSequenceStart = 1;

		public const ushort HeartbeatIntervalMs = 20;

		/// <summary>
		/// 600000 ms is 600 s, or ten minutes.
		/// </summary>
		public const uint ConnectionTimeoutMs = 600000u;

		public const ushort MaxFaultCount = 50;

		public const ushort DiagnosticPeriodMs = 2500;

		/// <summary>
		/// 2592000000 ms is 2592000 s, or 30 days of 86400 s. It fits a uint, whose maximum is
		/// 4294967295, but would not fit an int.
		/// </summary>
		public const uint CertificateLifetimeMs = 2592000000u;

		public const ushort FirstSlotIndex = 1;

		public const ushort SecondSlotIndex = 1;

		public const sbyte LowThresholdPercent = 5;

		public const sbyte HighThresholdPercent = 50;

		/// <summary>
		/// 2047 is 2^11 - 1, the low 11 bits set.
		/// </summary>
		public const ushort MaskAllBits11 = 2047;

		public const byte EnableFlag = 1;

		public const byte DisableFlag = 0;

		public const byte DefaultMode = 1;

		/// <summary>
		/// 15 masks the low four bits, one nibble.
		/// </summary>
		public const ushort NibbleMask = 15;

		public const uint PrimaryTimeoutMs = 1500u;

		public const uint PrimaryOffset = 0u;

		public const uint SecondaryOffset = 0u;

		public const uint TertiaryOffset = 0u;

		public const uint PrimaryStepMs = 100u;

		public const uint SecondaryTimeoutMs = 1500u;

		public const uint SecondaryOffsetB = 0u;

		public const uint TertiaryOffsetB = 0u;

		public const uint QuaternaryOffset = 0u;

		public const uint SecondaryStepMs = 100u;

		public const byte ZeroByteA = 0;

		public const byte ZeroByteB = 0;

		public const byte RetryCountA = 5;

		public const byte ZeroByteC = 0;

		public const uint ShortTimeoutMs = 300u;

		public const ushort ShortStepCount = 20;

		public const ushort ZeroWordA = 0;

		public const byte ZeroByteD = 0;

		public const byte RetryCountB = 5;

		public const byte ZeroByteE = 0;

		public const uint ShortTimeoutMsB = 300u;

		public const ushort ShortStepCountB = 20;

		public const ushort ZeroWordB = 0;

		public const float SmoothingFactor = 0.2f;

		public const byte ZeroByteF = 0;

		public const byte ZeroByteG = 0;

		public const ushort ZeroWordC = 0;

		public const uint ZeroOffsetA = 0u;

		public const byte ZeroByteH = 0;

		public const byte ZeroByteI = 0;

		public const byte ZeroByteJ = 0;

		public const uint ThirdTimeoutMs = 300u;

		public const ushort ThirdStepCount = 20;

		public const ushort ZeroWordD = 0;

		public const uint FourthTimeoutMs = 1500u;

		public const uint FourthOffset = 0u;

		public const uint FourthStepMs = 100u;

		public const byte ZeroByteK = 0;

		public const byte ZeroByteL = 0;

		public const uint LongTimeoutMs = 10000u;

		public const ushort ThousandStepA = 1000;

		public const ushort StepCountC = 20;

		public const uint ZeroOffsetB = 0u;

		public const uint ZeroOffsetC = 0u;

		public const byte ZeroByteM = 0;

		public const byte ZeroByteN = 0;

		public const byte ZeroByteO = 0;

		public const byte PercentLimit = 100;

		public const uint LongTimeoutMsB = 10000u;

		public const ushort ThousandStepB = 1000;

		public const ushort StepCountD = 20;

		public const uint ZeroOffsetD = 0u;

		public const uint ZeroOffsetE = 0u;

		public const uint ZeroOffsetF = 0u;

		public const byte ZeroByteP = 0;

		public const byte ZeroByteQ = 0;

		public const ushort StepCountE = 20;

		public const uint LongTimeoutMsC = 10000u;

		public const uint ZeroOffsetG = 0u;

		public const float SmoothingFactorB = 0.2f;

		public const byte ZeroByteR = 0;

		public const uint ZeroOffsetH = 0u;

		public const uint ZeroOffsetI = 0u;

		public const byte ZeroByteS = 0;

		public const byte ZeroByteT = 0;

		public const ushort ZeroWordE = 0;

		public const uint ZeroOffsetJ = 0u;

		public const uint ZeroOffsetK = 0u;

		public const byte ZeroByteU = 0;

		public const int ZeroIntA = 0;

		public const int ZeroIntB = 0;

		public const byte ZeroByteV = 0;

		public const byte ZeroByteW = 0;

		public const byte ZeroByteX = 0;

		public const byte ZeroByteY = 0;

		public const ushort ZeroWordF = 0;

		public const ushort ZeroWordG = 0;

		public const ushort ZeroWordH = 0;

		public const ushort ZeroWordI = 0;

		public const ushort ZeroWordJ = 0;

		public const ushort ZeroWordK = 0;

		public const ushort ZeroWordL = 0;

		public const ushort ZeroWordM = 0;

		public const bool IsDiagnosticsEnabled = false;

		/// <summary>
		/// Declared static readonly because C# allows no const arrays; only the reference is fixed,
		/// not the four elements.
		/// </summary>
		public static readonly byte[] VersionBytes = new byte[4]
		{
			3,
			86,
			0,
			0
		};
	}
}
