/*
 * Drives a device-side datalogger over a synchronous request/answer protocol inherited from
 * ProtocolCommandBase, building short byte requests and judging each answer by a leading status
 * byte. The header returned by ReadRecordInfo feeds both ReadSegment, which fetches the header's
 * data area in chunks, and BuildRecords, which decodes those bytes into timestamped value rows.
 * DataloggerType.NXLong switches the leading command byte, the answer layout and the error logging
 * throughout. The state kept between calls is the protocol, logger and byte order from the base
 * class, plus the cached SupportsNxLong answer.
 */
namespace App {

using GARDEZO.Core.Common.Variable;

using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Common.Logger;

public class DataloggerDevice : ProtocolCommandBase , IDataloggerObject
{
	public enum ReadResult
	{
		Invalid = -1, 
		Failed = 0, 
		Success = 1
	}
	
	public struct DataRecord
	{
		public int Index;
		public long Timestamp;
		public double[] Values;
	}

	private const byte StatusOk = 0;
	private const byte StatusError = 1;
	private const byte TriggerHigh = 1;
	private const byte StopCommand = 2;
	private const byte MinimumConnections = 3;

	private readonly ICurrentTask currentTask;
	private readonly IReferenceFactory referenceFactory;

	public DataloggerDevice(ISyncDeviceProtocol syncProtocol, ICurrentTask currentTask, IReferenceFactory referenceFactory, ILogger logger, bool isLittleEndian = false)
		: base(syncProtocol, logger, isLittleEndian)
	{
		this.currentTask = currentTask;
		this.referenceFactory = referenceFactory;
	}

	/// <summary>
	/// Null until SupportsNxLong is first read; after that it holds the answer, so the device is
	/// queried at most once per instance.
	/// </summary>
	private System.Nullable<bool> supportsNxLong;
	public bool SupportsNxLong
	{
		get {
			// True when the device reports a nonzero count for NXLong; a failed or empty answer
			// counts as zero, and that false result is cached too.
			return (this.supportsNxLong == null) ? (this.supportsNxLong = (this.ReadCapabilityCount(DataloggerType.NXLong) > 0)).Value : (this.supportsNxLong).Value;
		}
	}
	
	public bool IsConnected()
	{
		return this.protocol.State == ProtocolState.Connected;
	}

	/// <summary>
	/// Returns 0 and sets header on success; otherwise header is null and the nonzero device status
	/// byte is returned. For non-NX requests, length is cast to a byte, so the default 0xa4 is sent
	/// as is, but values above 255 are truncated.
	/// </summary>
	public byte ReadRecordInfo(bool nxFormat, out PacketHeader3? header, DataloggerType type, int recordIndex = 0, uint length = 0xa4u)
	{
		byte[] request = null;

		if (type == DataloggerType.NXLong) {
			request = new byte[] {
				0x10,
				0x0a
			};
		} else {
			request = new byte[] {
				0x0d,
				(byte)(nxFormat ? 0x0a : 0x04),
				(byte)(nxFormat? recordIndex : (int)length)
			};
		}
		
		var dataAccessRequest = new DeviceProtocolMessage(
			5, request, MessageType.ANSWER);
		
		IDeviceProtocolMessage pdu = null;
		
		protocol.SendRead(dataAccessRequest,out pdu);
		var data = pdu.Data;
		
		// if NX format is used check shorter response
		if (nxFormat || type == DataloggerType.NXLong) {
			// The check looks at data[0], but for the short non-NXLong form the returned status is
			// taken from data[2].
			if (data[0] != 0) {
				// for nx long format the device will return only 1 status byte
				if (type == DataloggerType.NXLong) {
					LogNxStatus(data[0]);
				} else {
					switch (data[2]) {
						case 0xfd:
							logger.ErrorWithFormat(EncodedStrings.DecodeString(51922), new object[] { recordIndex });
							break;
						case 0xfe:
							logger.ErrorWithFormat(EncodedStrings.DecodeString(51975), new object[] { recordIndex });
							break;
						case 0xff:
							logger.ErrorWithFormat(EncodedStrings.DecodeString(52068), new object[] { recordIndex });
							break;
						default:
							logger.ErrorWithFormat(EncodedStrings.DecodeString(52119), new object[] { recordIndex });
							break;
					}
				}

				header = null;
				
				if (type == DataloggerType.NXLong) {
					return data[0];
				} else {
					return data[2];
				}
				
			} else {
				// Drops the two leading bytes so the header parse starts at the structure itself;
				// the non-NX answer is parsed from its first byte.
				data = ByteOrder.Slice(data, sizeof(byte) * 2, pdu.Data.Length);
			}
		}
		
		var result = ByteOrder.ReadStructure<PacketHeader3>(data);
		// Fields are converted after the raw read, so every header field is in host order when
		// returned.
		result = result.ToNetworkOrder();
		header = result;
		return 0;
	}

	/// <summary>
	/// Only logs; callers decide what to return. Any byte not listed falls to the default message.
	/// </summary>
	private void LogNxStatus(byte status)
	{
		switch (status) {
		case 0xfe:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52218), new object[0]);
			break;
		case 0xfd:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52348), new object[0]);
			break;
		case 0xfc:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52502), new object[0]);
			break;
		case 0xfb:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52587), new object[0]);
			break;
		case 0xfa:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52632), new object[0]);
			break;
		case 0xf9:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52703), new object[0]);
			break;
		case 0xf8:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52837), new object[0]);
			break;
		case 0xf7:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(52997), new object[0]);
			break;
		default:
			logger.ErrorWithFormat(EncodedStrings.DecodeString(53050), new object[0]);
			break;
		}
	}
	
	/// <summary>
	/// Sends the object number with message code 40 and returns the third byte of the answer; there
	/// is no status check, so a short answer throws IndexOutOfRangeException.
	/// </summary>
	public byte ReadObjectByte(byte objectNumber)
	{
		var getNumberOfConnectionPDU = new byte[] {
			0x00,
			0x01,
			objectNumber
		};

		var message = new DeviceProtocolMessage(40, getNumberOfConnectionPDU, MessageType.ANSWER);

		IDeviceProtocolMessage pdu;
		protocol.SendRead(message, out pdu);
		return pdu.Data[2];
	}

	public byte ReadObjectByte(TransportObject transportObject)
	{
		return this.ReadObjectByte((byte)transportObject);
	}

	/// <summary>
	/// Address and count are sent most significant byte first, for example startAddress 0x00012345
	/// on a little-endian host goes out as 00 01 23 45, and byteCount 251 as 00 FB.
	/// </summary>
	public ReadResult ReadDataOnce(byte dataObject, uint startAddress, int byteCount, out byte[] data)
	{
		var address = BitConverter.GetBytes(startAddress);
		var number = BitConverter.GetBytes(byteCount);

		var requestPDU = new byte[] {
			0x08,
			address[3],
			address[2],
			address[1],
			address[0],
			number[1],
			number[0],
			0x01,
		};

		// With object number 0 the request is trimmed to its first seven bytes, and the answer is
		// returned whole without the address check below.
		if (dataObject < 0x01) {
			requestPDU = ByteOrder.Slice(requestPDU, 0, 7);
		}

		var message = new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER);

		IDeviceProtocolMessage answer;
		protocol.SendRead(message, out answer);

		if (dataObject == 0x00) {
			data = answer.Data;
			return ReadResult.Success;
		}

		// The first four answer bytes echo the address; a mismatch reports Failed so the caller
		// can retry, and on a match those four bytes are stripped from the data.
		var responseNumber = new long[4];
		for (var i = 0; i < 4; i++) {
			responseNumber [i] = answer.Data [i];
		}
		
		if (((responseNumber[0] << 24) + (responseNumber[1] << 16) + (responseNumber[2] << 8) + responseNumber[3]) != startAddress) {
			data = null;
			return ReadResult.Failed;
		} else {
			data = ByteOrder.Slice(answer.Data, sizeof(byte) * 4);
			return ReadResult.Success;
		}
	}

	/// <summary>
	/// Only Failed triggers another attempt, and it is retried without logging; a timeout is logged
	/// and retried, except on the final attempt where it is rethrown. With retries of zero or less
	/// nothing is sent and Failed is returned with null data.
	/// </summary>
	public ReadResult ReadDataWithRetry(byte dataObject, uint startAddress, int byteCount, out byte[] data, int retries)
	{
		var logString = string.Format(EncodedStrings.DecodeString(53087), dataObject, startAddress, byteCount);
		for (int attempt = 0; attempt < retries; attempt++) {
			try {
				byte[] result;
				var status = this.ReadDataOnce(dataObject, startAddress, byteCount, out result);
				if (status != ReadResult.Failed) {
					logger.Info(EncodedStrings.DecodeString(53172) + logString);
					data = result;
					return status;
				}
			} catch (TimeoutException) {
				logger.Info(EncodedStrings.DecodeString(53253) + logString);
				if (attempt >= retries - 1) {
					throw;
				}
			}
		}

		data = null;
		return ReadResult.Failed;
	}

	public byte[] ReadMemoryBlock(uint startAddress, int byteCount, int retries = 1)
	{
		// The object number used for every block is read once up front.
		var dno = this.ReadObjectByte(TransportObject.NX_DEBUG_OBJECT);

		// seems that 251 is the max block size
		long MAX_BYTES = 251;

		uint blockStartAddress = 0;
		var result = new byte[byteCount];
		// Splits the request into blocks of at most 251 bytes; for byteCount 600 the reads start
		// at offsets 0, 251 and 502 with sizes 251, 251 and 98.
		while (blockStartAddress < byteCount) {
			uint byteToRead = (uint)System.Math.Min(MAX_BYTES, byteCount - blockStartAddress);

			byte[] blockResult = null;
			this.ReadDataWithRetry (dno, startAddress + blockStartAddress, (int)byteToRead, out blockResult, retries);
			if (blockResult == null) {
				// A block that still failed after all retries leaves zeros in its part of the
				// result instead of stopping the read.
				blockResult = new byte[byteToRead]; // create dummy array
			}
			// If a block's answer holds fewer bytes than requested, Buffer.BlockCopy throws
			// ArgumentException.
			Buffer.BlockCopy(blockResult, 0, result, (int)blockStartAddress, (int)byteToRead);

			blockStartAddress += byteToRead;
		}

		return result;
	}

	public byte[] ReadSegment(PacketHeader3 header)
	{
		// Reads the data area from header.Offset up to header.Limit with the default single
		// attempt per block.
		return ReadMemoryBlock ((uint)header.Offset, header.Limit - header.Offset);
	}

	/// <summary>
	/// Decodes header.Sequence records. Each record starts Port bytes after the previous one and
	/// wraps to the area's start once the offset reaches Limit minus Offset; the wrap is tested
	/// only between records, not while reading one record's values.
	/// </summary>
	public static DataRecord[] BuildRecords(PacketHeader3 header, byte[] data, DataloggerType type)
	{
		var blockSize = header.Port;
		var dimStart = 0;
		var dataAreaSize = (header.Limit - header.Offset);
		var odtEntryOffset = type == DataloggerType.NXLong ? dimStart : header.Checksum - header.Offset;
		// Holds one type code per variable: 8 from Payload, then EntryCount more from
		// EntryTypes. A code of zero marks an unused slot.
		var lastPId = new byte[8 + header.EntryCount];

		int i;
		for (i = 0; i < lastPId.Length; i++) {
			if (i < 8) {
				lastPId[i] = header.Payload[i];
			} else {
				lastPId[i] = header.EntryTypes[i - 8];
			}
		}

		var result = new DataRecord[header.Sequence];

		// Timestamp step per record: Version 1 gives 2000, halved to 1000 for NXLong.
		long frequency = (header.Version + 1) * 1000;
		if (type == DataloggerType.NXLong) {
			frequency = (long)(frequency * 0.5);
		}

		// For other types the first record is dated back from the header timestamp; Timestamp 10,
		// Sequence 4 and Version 0 give 6000, 7000, 8000 and 9000.
		var currentTimestampAdd = type == DataloggerType.NXLong ? frequency : (header.Timestamp-header.Sequence) * frequency;

		var currentOdtOffset = odtEntryOffset;
		for (int d = 1; d <= header.Sequence; d++) {
			var currentStartIndex = currentOdtOffset;
			// Sized for every slot but filled from index 0 with the used slots only, so trailing
			// entries stay 0 when some codes are zero.
			var values = new double[lastPId.Length];

			var j = 0;
			foreach (var variableSize in lastPId) {
				if (variableSize != 0) {
					var value = IecTypeTable.ReadValue(data, currentStartIndex, variableSize, false, 0);
					values[j] = System.Convert.ToDouble(value);
					// The type code sets both how a value is read and how far the cursor moves to
					// the next value in the record.
					currentStartIndex += IecTypeTable.GetSizeInBytes(variableSize);
					++j;
				}
			}

			result[d - 1] = new DataRecord {
				Timestamp = currentTimestampAdd,
				Index = d,
				Values = values,
			};
			currentTimestampAdd += frequency;
			currentOdtOffset += blockSize;
			if (currentOdtOffset >= dataAreaSize) {
				currentOdtOffset = dimStart;
			}
		}
		return result;
	}

	/// <summary>
	/// status is always 0 and handle echoes number. Handle 4 needs NXLong support, and every handle
	/// needs the device to report at least MinimumConnections from the debug object.
	/// </summary>
	public bool OpenConnection(byte number, out byte status, out byte handle)
	{
		status = 0;
		handle = number;

		if (handle == 4 && !SupportsNxLong) {
			return false;
		}

		byte numberOfConnections = ReadObjectByte(TransportObject.NX_DEBUG_OBJECT);
		return numberOfConnections >= MinimumConnections;
	}

	/// <summary>
	/// Sends nothing to the device and always reports success.
	/// </summary>
	public bool CloseConnection(out byte status, byte handle)
	{
		status = 0;
		return true;
	}

	public bool GetVersion(out byte version, out byte revision)
	{
		throw new NotImplementedException();
	}

	public bool GetStatusInfo(byte handle, byte command, byte additionalParameters, out byte status, out byte[] answer)
	{
		throw new NotImplementedException();
	}

	public bool SendControlCommand(byte handle, byte command, byte additionalParameters, out byte status)
	{
		// Command 6 is the only one handled; every other command throws.
		if (command == 6) {
			return TriggerStart(out status, handle) && status == 0;
		}
		
		throw new NotImplementedException();
	}

	/// <summary>
	/// Only handles 3 and 4 are accepted, and handle 4 selects the NXLong command byte. The third
	/// request byte is sent as 0, then 1, then 0, with a 25 ms delay after each write, and none of
	/// the writes is checked for an answer.
	/// </summary>
	private bool TriggerStart(out byte status, byte handle)
	{
		if (handle != 0x03 && handle != 0x04) {
			status = StatusError;
			return false;
		}
		
		var command = (handle == 0x04 ? 0xca : 0xc8);

		var requestPDU = new byte[] {
			(byte)command,
			0x09,
			(byte)0,
		};

		protocol.SendWrite(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER));

		currentTask.Delay(25);

		requestPDU[2] = TriggerHigh;

		protocol.SendWrite(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER));

		currentTask.Delay(25);

		requestPDU [2] = (byte)0;
		protocol.SendWrite(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER));

		currentTask.Delay(25);

		status = StatusOk;
		return true;
	}

	public bool GetPath(byte handle, byte command, out byte status, out string path)
	{
		throw new NotImplementedException();
	}

	public bool ReadSettings(out IDataloggerSettings settings, DataloggerType type)
	{
		var command = type == DataloggerType.NXLong ? 0x10 : 0x0d;

		var requestPDU = new byte[] {
			(byte)command,
			0x05,
		};

		var dataAccessRequest = new DeviceProtocolMessage(
			5, requestPDU, MessageType.ANSWER);
		
		IDeviceProtocolMessage pdu;
		protocol.SendRead(dataAccessRequest, out pdu);
		
		// A nonzero first byte is a device error; NXLong errors are logged per status code, all
		// others with one generic message.
		if (pdu.Data[0] != StatusOk) {
			if (type == DataloggerType.NXLong) {
				LogNxStatus (pdu.Data[0]);
			} else {
				logger.ErrorWithFormat(EncodedStrings.DecodeString(53314), new object[0]);
			}

			settings = null;
			return false;
		}
		
		// Settings are parsed from the byte after the status, using this device's byte order.
		var datalogSettingsFromResponse = new DataloggerSettings2(this.referenceFactory, type, pdu.Data, sizeof(byte), isLittleEndian);

		settings = datalogSettingsFromResponse;
		return true;
	}

	public bool WriteSettings(IDataloggerSettings settings, DataloggerType type)
	{
		var command = type == DataloggerType.NXLong ? 0xca : 0xc8;
		
		// The settings' native bytes follow a two-byte command header unchanged.
		var requestPDU = EndianBitConverter.ConcatBytes(new byte[][] {
			new byte[] {
				(byte)command,
				0x07,
			},
			settings.InNativeFormat,
		});

		IDeviceProtocolMessage answerPDU;
		protocol.SendWriteWithResponse(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER), out answerPDU);

		if (answerPDU.Data[0] != StatusOk) {
			if (type == DataloggerType.NXLong) {
				LogNxStatus (answerPDU.Data[0]);
			} else {
				logger.ErrorWithFormat(EncodedStrings.DecodeString(53419), new object[0]);
			}

			return false;
		}

		return true;
	}

	public bool WriteVariable(IReference reference, IVariableValue value)
	{
		// The request's first byte stays 0, bytes 1 and 2 carry the decoded index in the device's
		// byte order, and the raw value bytes follow from offset 3. The write is sent with message
		// code 11 and the method returns true without waiting for an answer.
		var index = SignMagnitudeConverter.DecodeSignMagnitude((ushort)reference.Index);
		var requestPDU = new byte[3 + value.ValueAsBinary.Length];

		EndianBitConverter.WriteInt16 (requestPDU, 1, index, isLittleEndian);

		for (int k = 0; k < value.ValueAsBinary.Length; k++) {
			requestPDU[k + 3] = value.ValueAsBinary[k];
		}

		protocol.SendWrite(new DeviceProtocolMessage(11, requestPDU, MessageType.ANSWER));
		return true;
	}

	public bool StartDatalogging(DataloggerType type)
	{
		var command = type == DataloggerType.NXLong ? 0xca : 0xc8;

		var requestPDU = new byte[] {
			(byte)command,
			0x08,
			0x01
		};

		IDeviceProtocolMessage answerPDU;
		protocol.SendWriteWithResponse(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER), out answerPDU);

		// An empty answer counts as failure, so an index error cannot occur here.
		return answerPDU.Data.Length != 0 && answerPDU.Data[0] == StatusOk;
	}

	public bool StopDatalogging(DataloggerType type)
	{
		var command = type == DataloggerType.NXLong ? 0xca : 0xc8;

		var requestPDU = new byte[] {
			(byte)command,
			StopCommand
		};

		IDeviceProtocolMessage answerPDU;
		protocol.SendWriteWithResponse(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER), out answerPDU);

		return answerPDU.Data.Length != 0 && answerPDU.Data[0] == StatusOk;
	}

	/// <summary>
	/// Returns the second answer byte, or 0 when the answer is empty or its status byte is not
	/// StatusOk.
	/// </summary>
	private byte ReadCapabilityCount(DataloggerType type)
	{
		var command = type == DataloggerType.NXLong ? 0x10 : 0x0d;

		var requestPDU = new byte[] {
			(byte)command,
			0x0c
		};

		IDeviceProtocolMessage answerPDU;
		protocol.SendRead(new DeviceProtocolMessage(5, requestPDU, MessageType.ANSWER), out answerPDU);

		if (answerPDU.Data.Length == 0 || answerPDU.Data[0] != StatusOk) {
			return 0;
		}
		
		return answerPDU.Data[1];
	}
}
}
