/*
 * Declares the shared vocabulary for device protocols, bootloading and parameter-database access:
 * enums, constant tables, callback delegates, plain data structs and service interfaces, with no
 * executable logic. In enums that mix explicit and implicit values, a member without an
 * initializer takes the previous member's value plus one. Constants are compiled into every
 * caller, so changing a value here changes each comparison and query that uses it once the callers
 * are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace App
{
	/// <summary>
	/// The first member, Idle, is 0, so a new or default-initialized field of this type reads as
	/// Idle.
	/// </summary>
	public enum ProtocolState2
	{
		Idle,
		Running,
		Paused,
		Stopped
	}

	/// <summary>
	/// The implicit members count up from the explicit value before them. ChannelB to ChannelD are
	/// 66 to 68, Second to Sixth are 1 to 5, and Ninth is 8. No member has the value 6.
	/// </summary>
	public enum ChannelCode
	{
		ChannelA = 65,
		ChannelB,
		ChannelC,
		ChannelD,
		/// <summary>
		/// The explicit values run 90, 89, 88, so ChannelX is lower than ChannelZ even though it is
		/// declared later.
		/// </summary>
		ChannelZ = 90,
		ChannelY = 89,
		ChannelX = 88,
		Default = 0,
		Second,
		Third,
		Fourth,
		Fifth,
		Sixth,
		Eighth = 7,
		Ninth
	}

	/// <summary>
	/// The nested classes only group related integer and byte constants under one name. Their
	/// values may coincide across groups, for example FlagStart and CmdReset are both 4.
	/// </summary>
	public static class Protocol2
	{
		public static class FrameKinds
		{
			public const int FrameRead = 0;

			public const int FrameWrite = 1;

			public const int FrameErase = 2;

			public const int FrameVerify = 3;
		}

		public static class ControlFlags
		{
			public const int FlagStart = 4;

			public const int FlagEnd = 10;
		}

		/// <summary>
		/// The codes count down from 255 to 247. SpecialBytes reuses 253 to 255, so a bare number
		/// cannot tell which of the two groups it came from.
		/// </summary>
		public static class ErrorCodes
		{
			public const int ErrorNone = 255;

			public const int ErrorFrame = 254;

			public const int ErrorBlock = 253;

			public const int ErrorTimeout = 252;

			public const int ErrorChecksum = 251;

			public const int ErrorOverflow = 250;

			public const int ErrorSequence = 249;

			public const int ErrorAddress = 248;

			public const int ErrorVersion = 247;
		}

		public static class SpecialBytes
		{
			public const int SpecialEscape = 253;

			public const int SpecialStart = 254;

			public const int SpecialEnd = 255;
		}

		public static class Timings
		{
			public const int TimeoutShort = 92;

			public const int TimeoutMedium = 118;

			public const int TimeoutLong = 120;

			/// <summary>
			/// DelayA and DelayB are both 164. The unsigned constants below are separate uint
			/// values, and TimeoutUnsigned equals TimeoutLong.
			/// </summary>
			public const int DelayA = 164;

			public const int DelayB = 164;

			public const uint TimeoutUnsigned = 120u;

			public const uint RetryDelay = 108u;

			public const uint PollDelay = 64u;
		}

		/// <summary>
		/// Each constant is typed byte, so any value placed here must stay within 0 to 255.
		/// MaxBlockSize at 202 fits.
		/// </summary>
		public static class Sizes
		{
			public const byte MaxPayloadSize = 200;

			public const byte HeaderSize = 13;

			public const byte MaxBlockSize = 202;

			public const byte BlockHeaderSize = 16;
		}

		public static class Commands
		{
			public const byte CmdConnect = 2;

			public const byte CmdReset = 4;

			public const byte CmdRead = 5;

			public const byte CmdWrite = 7;

			public const byte CmdErase = 8;

			public const byte CmdVerify = 9;

			public const byte CmdStart = 10;

			public const byte CmdInfo = 11;

			public const byte CmdBaud = 12;
		}

		public const int MaxChannels = 8;

		public const int MaxFrameSize = 251;

		public const int MaxBlocks = 8;
	}

	/// <summary>
	/// Backed by byte, so a field of this type takes one byte. Off is 0 and On is 1.
	/// </summary>
	internal enum Direction : byte
	{
		Off,
		On
	}

	/// <summary>
	/// The members form separate numeric bands. Accepted to Retried are 100 to 105, Warning and
	/// Notice are 150 and 151, Low to High are 1 to 3, and Fault50 to Fault58 equal the number in
	/// their names.
	/// </summary>
	public enum ResultCode2
	{
		Accepted = 100,
		Rejected,
		Pending,
		Busy,
		Aborted,
		Retried,
		Warning = 150,
		Notice,
		Low = 1,
		Medium,
		High,
		Fault50 = 50,
		Fault51,
		Fault52,
		Fault53,
		Fault54,
		Fault55,
		Fault56,
		Fault57,
		Fault58
	}

	/// <summary>
	/// Uses the (sender, info) event shape, so a method with this signature can be attached to an
	/// event declared with this delegate.
	/// </summary>
	public delegate void ErrorHandler(object sender, string errorInfo);

	public interface ITextBuffer
	{
		/// <summary>
		/// Returns an ITextBuffer, so calls can be chained, as in buffer.Append(a).Append(b).
		/// </summary>
		ITextBuffer Append(string text);

		bool Matches(string text);

		int Count(string text);
	}

	/// <summary>
	/// A message whose named elements are read as flags, numbers or text.
	/// </summary>
	public interface ITextMessage
	{
		bool Matches(string text);

		int Count(string text);

		string Read(string text);
	}

	/// <summary>
	/// Structs default to sequential layout. Marshalled, this is two 4-byte ints followed by a
	/// 256-byte inline Payload block, 264 bytes in all.
	/// </summary>
	public struct PacketHeader2
	{
		public int Length;

		public int Checksum;

		/// <summary>
		/// ByValArray with SizeConst 256 makes the marshaller copy the array inline at a fixed 256
		/// bytes rather than as a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] Payload;
	}

	public enum AccessLevel2
	{
		None,
		ReadOnly,
		Full
	}

	public interface IFileStorage
	{
		IArchiveEntry2 Open(string name);

		/// <summary>
		/// Presence can be checked either by an entry object or by a name together with its byte
		/// contents.
		/// </summary>
		bool Contains(IArchiveEntry2 entry);

		bool Contains(string name, byte[] data);

		void Delete(string name);

		IList<string> ListNames();
	}

	public enum Trend
	{
		/// <summary>
		/// The values are -1, 0 and 1, so casting a Trend to int gives the sign of the change.
		/// </summary>
		Falling = -1,
		Flat,
		Rising
	}

	/// <summary>
	/// Every member has an explicit value and declaration order does not follow numeric order, so a
	/// member's position says nothing about its value.
	/// </summary>
	public enum DataKind
	{
		Integer16 = 16,
		Byte6 = 6,
		Float21 = 21,
		Float23 = 23,
		Kind3 = 3,
		Kind2 = 2
	}

	public delegate void DebugHandler(object sender, string debugInfo);

	/// <summary>
	/// The responses occupy 100 to 107, the plain errors 0 to 3, and the exceptions 50 to 60, each
	/// counting up from its explicit start.
	/// </summary>
	public enum BootloaderResponse
	{
		BL_RESPONSE_OK = 100,
		BL_RESPONSE_ERROR,
		BL_RESPONSE_BOOT_INFO,
		BL_RESPONSE_DEVICE,
		BL_RESPONSE_BLOCK_OK,
		BL_RESPONSE_RESETTING,
		BL_RESPONSE_BAUD_RATE,
		BL_RESPONSE_READ,
		BL_NO_ERROR = 0,
		BL_ERROR_UNKNOWN,
		BL_ERROR_BAD_CHECKSUM,
		BL_ERROR_BUFFER_OVERFLOW,
		BL_EXCEPTION_UNKNOWN_TRANSPORT_FRAME = 50,
		BL_EXCEPTION_UNKNOWN_APPLICATION_FRAME,
		BL_EXCEPTION_NOT_IMPLEMENTED,
		BL_EXCEPTION_RECEIVE_TIMEOUT,
		BL_EXCEPTION_ERROR_BLOCK_SIZE,
		BL_EXCEPTION_BLOCK_NUMBER,
		BL_EXCEPTION_NOT_RELAYING,
		BL_EXCEPTION_BAD_CRC,
		BL_EXCEPTION_ILLEGAL_ARGUMENT,
		BL_EXCEPTION_OPERATION_FAILED,
		BL_EXCEPTION_SEQURITY_VIOLATION
	}

	/// <summary>
	/// Holds a size rather than a far corner, so the right edge is Left + Width. For example, Left
	/// 10 and Width 30 give 40.
	/// </summary>
	public struct ScreenRect
	{
		public int Left;

		public int Top;

		public int Width;

		public int Height;
	}

	/// <summary>
	/// Every exchange call names a channel. Send and Receive also take a timeout, and Exchange does
	/// not. Both size limits can be changed at run time through their setters.
	/// </summary>
	public interface IMessageTransport
	{
		int Send(int channel, IPayloadTarget request, IPayloadTarget response, int timeout);

		int Receive(int channel, IPayloadTarget request, IPayloadTarget response, int timeout);

		int Exchange(int channel, IPayloadTarget request);

		void Reset();

		int Flush();

		uint MaxMessageDataSize { get; set; }

		uint MaxBlockDataSize { get; set; }
	}

	/// <summary>
	/// String keys compared elsewhere. Most are upper case, but IndexTitleKey is "Index" while
	/// IndexKey is "INDEX", so a case-sensitive lookup treats them as different keys.
	/// </summary>
	internal static class ConfigKeys
	{
		public const string SystemMenusKey = "SYSTEMMENUS";

		public const string TargetKey = "TARGET";

		public const string MenuKey = "MENU";

		public const string NodeTypeKey = "NODETYPE";

		public const string LevelKey = "LEVEL";

		public const string NameKey = "NAME";

		public const string MinKey = "MIN";

		public const string MaxKey = "MAX";

		public const string InitialKey = "INITIAL";

		public const string IdKey = "ID";

		public const string NcDriveIdKey = "NCDRIVEID";

		public const string IndexKey = "INDEX";

		public const string IndexTitleKey = "Index";

		public const string FormatKey = "FORMAT";

		public const string TypeKey = "TYPE";

		public const string UnitTextIndexKey = "UNITTEXTINDEX";

		public const string L100Key = "L100";

		public const string EnglishKey = "ENGLISH";

		public const string TextIndexKey = "TEXTINDEX";

		public const string TextSourceKey = "TEXTSOURCE";

		public const string FirmwareTextsKey = "FWTEXTS1";

		public const string GroupKey = "GROUP";

		public const string ParameterKey = "PARAMETER";

		public const string MenuIndexKey = "MENUINDEX";

		public const string FirmwareKey = "FIRMWARE";

		public const string OptionCardKey = "OPTIONCARD";

		/// <summary>
		/// Includes the leading dot, so it can be appended directly to a base name.
		/// </summary>
		public const string TextsExtension = ".TEXTS";
	}

	internal static class DatabaseSchema
	{
		/// <summary>
		/// Square brackets quote identifiers such as Index, Level and Values, which are also SQL
		/// keywords. Rows are filtered to Group, Var and Root types and returned in Index order.
		/// </summary>
		public const string QueryAppNodes = "SELECT AppNodes.[PanelNumber], AppNodes.[Level], AppNodes.[Type], AppNodes.[Var], AppNodes.[Text], AppNodes.[Letter] FROM [AppNodes] WHERE Type='Group' OR Type ='Var' OR Type ='Root' ORDER BY AppNodes.[Index]";

		public const string QueryValues = "SELECT * FROM [Values]";

		public const string QueryParameters = "SELECT * FROM [Parameters]";

		public const string QueryVars = "SELECT * FROM [Vars]";

		public const string QueryConvPairs = "SELECT * FROM [ConvPairs]";

		public const string QueryFirmwareTexts = "SELECT * FROM [FirmwareTexts]";

		public const string QueryApplicationTexts = "SELECT * FROM [ApplicationTexts]";

		/// <summary>
		/// The table names carry no brackets, so SQL built from them has to add its own quoting,
		/// for example [Values].
		/// </summary>
		public const string TableAppNodes = "AppNodes";

		public const string TableValues = "Values";

		public const string TableParameters = "Parameters";

		public const string TableVars = "Vars";

		public const string TableConvPairs = "ConvPairs";

		public const string TableFirmwareTexts = "FirmwareTexts";

		public const string TableApplicationTexts = "ApplicationTexts";

		public const string TableVectorDef = "VectorDef";

		public const string TableAppLanguages = "AppLanguages";

		/// <summary>
		/// The Col prefix marks column names and the Val prefix marks cell contents. Several of
		/// them share a string: ColValue and ValValue are both "Value", and TypeVar and ValVar are
		/// both "Var".
		/// </summary>
		public const string ColType = "Type";

		public const string ColLevel = "Level";

		public const string TypeVar = "Var";

		public const string TypeVarInstance = "VarInstance";

		public const string ColLetter = "Letter";

		public const string ColPanelNumber = "PanelNumber";

		public const string ColText = "Text";

		public const string ColTextIndex = "TextIndex";

		public const string ColComments = "Comments";

		public const string ColMin = "Min";

		public const string ColMinInstance = "MinInstance";

		public const string ColMax = "Max";

		public const string ColMaxInstance = "MaxInstance";

		public const string ColInitial = "Initial";

		public const string ColVarId = "VarID";

		public const string ColVarIndex = "VarIndex";

		public const string ColFormat = "Format";

		public const string ColTextSource = "TextSource";

		public const string ColUnitTextSource = "UnitTextSource";

		public const string ColUnitTextIndex = "UnitTextIndex";

		public const string ColValue = "Value";

		public const string ColConvPairTable = "ConvPairTable";

		public const string ColFormatInstance = "FormatInstance";

		public const string ColFormatSource = "FormatSource";

		public const string ColIndex = "Index";

		public const string ColPassword = "Password";

		public const string ColConceal = "Conceal";

		public const string ColConcealInstance = "ConcealInstance";

		public const string ColParamClass = "ParamClass";

		public const string ColId = "ID";

		public const string ColFirstIndex = "FirstIndex";

		public const string ColVariableNum = "VariableNum";

		public const string ColIdx = "Idx";

		public const string ColInstance = "Instance";

		public const string ColBlock = "Block";

		public const string ColItemLength = "ItemLength";

		public const string ColVariableMaxNum = "VariableMaxNum";

		public const string ColFirstFreeIndex = "FirstFreeIndex";

		public const string ColLastIndex = "LastIndex";

		public const string ColVectorLength = "VectorLength";

		public const string ColVectorSize = "VectorSize";

		public const string ColFirstOffset = "FirstOffset";

		public const string ColFirstFreeOffset = "FirstFreeOffset";

		public const string ColLastOffset = "LastOffset";

		public const string ColUnitConvPairTable = "UnitConvPairTable";

		public const string ColUnitCPVar = "UnitCPVar";

		public const string ColUnitCPVarInstance = "UnitCPVarInstance";

		public const string ColTask = "Task";

		public const string ColIncrement = "Increment";

		public const string ColLock = "Lock";

		public const string ColLockInstance = "LockInstance";

		public const string ColTextType = "TextType";

		public const string ColLanguage = "Language";

		public const string ColVisibleLock = "VisibleLock";

		public const string ColVisibleLockInstance = "VisibleLockInstance";

		public const string ColQuickEntry = "QuickEntry";

		public const string ColQuickEntryInstance = "QuickEntryInstance";

		public const string ColExpBoardSlot = "ExpBoardSlot";

		public const string ColUsage = "Usage";

		public const string ColOrigin = "Origin";

		public const string ColClass = "Class";

		public const string ColCat = "Cat";

		public const string ColIncrementInstance = "IncrementInstance";

		public const string ValApplication = "Application";

		public const string ValFirmware = "Firmware";

		public const string ValGroup = "Group";

		public const string ValSystem = "System";

		public const string ValVar = "Var";

		public const string ValP = "P";

		public const string ValV = "V";

		public const string ValR = "R";

		public const string ValEnglish = "English";

		public const string ValValue = "Value";

		public const string ValConvPairTable = "ConvPairTable";

		public const string ValInstance = "Instance";
	}

	public interface IErrorTranslator
	{
		string Translate(string message);

		string TranslateException(Exception exception);
	}

	public enum Mode
	{
		Normal,
		Test,
		Service,
		Debug
	}

	public enum ErrorKind
	{
		ErrNone,
		ErrCode1,
		ErrCode2,
		ErrCode3,
		ErrCode4,
		ErrCode5,
		ErrCode6,
		ErrCode7,
		ErrCode8,
		ErrCode9,
		ErrCode10,
		ErrCode11,
		ErrCode12,
		ErrCode13,
		ErrCode14,
		ErrCode15,
		ErrCode16,
		ErrCode17,
		ErrCode18,
		ErrCode19,
		ErrCode20,
		ErrCode21,
		ErrCode22,
		ErrCode23,
		ErrCode24,
		ErrCode25,
		ErrCode26,
		ErrCode27,
		ErrCode28,
		ErrCode29,
		ErrCode30,
		ErrCode31,
		ErrCode32,
		ErrCode33,
		ErrCode34,
		ErrCode35,
		ErrCode36,
		ErrCode37,
		ErrCode38,
		ErrCode39,
		ErrCode40,
		ErrCode41,
		ErrCode42,
		ErrCode43
	}

	/// <summary>
	/// Numbering starts at 1, so default(Priority), which is 0, matches no member.
	/// </summary>
	public enum Priority
	{
		PriorityOne = 1,
		PriorityTwo,
		PriorityThree,
		PriorityFour,
		PriorityFive,
		PrioritySix,
		PrioritySeven
	}

	public enum TextSourceKind
	{
		/// <summary>
		/// XmlEnum fixes the serialized text as "Vbn" or "Vdb", so renaming a member does not
		/// change the XML that XmlSerializer reads or writes.
		/// </summary>
		[XmlEnum(Name = "Vbn")] Vbn,
		[XmlEnum(Name = "Vdb")] Vdb
	}

	/// <summary>
	/// Passes a data item and a channel mode rather than the sender-and-string pair used by the
	/// other handler delegates.
	/// </summary>
	public delegate void ProtocolHandler(IDataItem sender, ChannelMode protocol);

	/// <summary>
	/// Holds a kind, three single-byte fields and a 32-bit Crc. Its marshalled size depends on the
	/// size of FileType2.
	/// </summary>
	internal struct FrameHeader
	{
		public FileType2 Kind;

		public byte Flags;

		public byte Sequence;

		public byte Reserved;

		public uint Crc;
	}

	public enum LogLevel2
	{
		Debug,
		Info,
		Error
	}

	public enum StatusCode
	{
		StatusIdle,
		StatusReady,
		StatusBusy,
		StatusWaiting,
		StatusDone,
		StatusFailed,
		StatusError,
		StatusTimeout,
		StatusAborted
	}

	public enum ConnectionKind
	{
		HmiOverTcp,
		HmiOverUdp,
		HmiOverSerial,
		HmiServerSerial,
		HmiServerTcp,
		FcOverTcp,
		FcOverSerial,
		DdcpOverTcp,
		Serial,
		SLoadOverSerial,
		MbootOverSerial
	}

	public enum ValueKind
	{
		Unknown,
		Integer,
		Text,
		Boolean
	}

	internal enum ToggleState2
	{
		Disabled,
		Enabled
	}

	/// <summary>
	/// Ok is 0, but failures are not all negative. Timeout is 1, Disconnected is 2, ParameterLocked
	/// is 13 and ParameterOutOfLimits is 75, so testing only for a value below zero misses them.
	/// </summary>
	public enum Result
	{
		Disconnected = 2,
		Timeout = 1,
		Ok = 0,
		Error = -1,
		NotImplemented = -2,
		InUse = -3,
		BufferFull = -4,
		BufferEmpty = -5,
		OutOfLimits = -6,
		NotSupported = -7,
		Locked = -8,
		NotFound = -9,
		Readonly = -10,
		SizeMismatch = -11,
		ParameterLocked = 13,
		ParameterOutOfLimits = 75
	}
}
