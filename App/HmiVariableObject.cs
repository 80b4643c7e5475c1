namespace App
{
	using System;
	using System.Collections.Generic;
	using GARDEZO.Core.Common.Variable;
	using GARDEZO.Core.Transport.HMI;
	using GARDEZO.Core.Transport.HMI.Object;
	using GARDEZO.Core.Common.Logger;

	/// <summary> Zugriff auf Systemvariablen einer Gegenstelle über das HMI-Protokoll </summary>
	public class HmiVariableObject : IndexMappedObjectBase, IVariableObject
	{
		/// <summary> Anfragearten im Protokoll </summary>
		private enum RequestKind : int
		{
			SingleByIndex = 0x0000,
			SingleById = 0x0001,
			IndexList = 0x0003,
			IdList = 0x0004,
			Raw = 0x000A
		}

		#region NESTED_TYPES

		/// <summary> Datentypcodes der Systemvariablen </summary>
		public enum DataTypeCode : int
		{
			Unspecified = 0,
			Bool = 1,
			Byte = 2,
			Short = 3,
			UShort = 4,
			Int = 5,
			UInt = 6,
			Long = 7,
			ULong = 8,
			Float = 9,
			Double = 10,
			Text = 11
		}

		/// <summary> Unterstützte Protokollkommandos für Systemvariablen </summary>
		[System.Flags]
		private enum AccessFlags : int
		{
			None = 0x00,
			Write = 0x01,
			Read = 0x02,
			WithDataType = 0x04,
			Volatile = 0x20,
			Persistent = 0x40,
			WithSlot = 0x80,
		}

		#endregion NESTED_TYPES

		/// <summary> Default-Request-Command </summary>
		private AccessFlags defaultCommand = AccessFlags.Read | AccessFlags.Volatile | AccessFlags.Persistent;

		/// <summary>
		/// Sequenznummer-Zähler.
		/// Wird bei jeder Blockleseanfrage inkrementiert.
		/// </summary>
		private byte sequenceNumber;

		/// <summary>
		/// Setzt wesentliche Attribute der Instanz.
		/// </summary>
		/// <param name="deviceProtocol">Instanz eines MELVORA-Protokolls.</param>
		/// <param name="logger">Instanz eines Loggers.</param>
		/// <param name="autoStart">Wird an die Basisklasse weitergereicht.</param>
		public HmiVariableObject(ISyncDeviceProtocol deviceProtocol, ILogger logger, bool autoStart = false) : base(deviceProtocol, logger, autoStart)
		{
		}

		/// <summary>
		/// Liest angeforderte Namen und Werte der gewünschten Systemvariable aus der Gegenstelle aus.
		/// </summary>
		/// <param name="id">Identifier der Systemvariable.</param>
		/// <param name="values">Liste des/der eingelesenen Wertobjekte(s).</param>
		/// <param name="numberOfVariables">Anzahl der einzulesenden Systemvariablen.</param>
		/// <param name="dataType">Datentyp/Datenformat innerhalb der Systemvariable.</param>
		/// <param name="formatter">Spezielles Ausgabeformat.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool GetValuesById(short id, out IList<IVariableValue> values, short numberOfVariables = 1, ushort dataType = 0, string formatter = null)
		{
			// Untyped values and types of 4 bytes or more use the single request. Smaller types go
			// through the list request, where one-byte values get their extra answer byte skipped.
			if (dataType == 0 || IecTypeTable.GetSizeInBytes(dataType) >= 4)
			{
				return ReadValues(id, RequestKind.SingleById, out values, numberOfVariables, dataType, formatter);
			}
			else
			{
				return ReadValuesByList(new List<short> { id }, RequestKind.IdList, out values, new List<ushort> { dataType }, formatter != null ? new List<string> { formatter } : null);
			}
		}

		/// <summary>
		/// Liest mehrere angeforderte Namen und Werte der gewünschten Systemvariablen aus der Gegenstelle aus.
		/// </summary>
		/// <param name="ids">Liste von Identifikatoren der Systemvariablen.</param>
		/// <param name="values">Liste der eingelesenen Wertobjekt(e).</param>
		/// <param name="dataTypes">Liste(n) von Datentypen der einzelnen Variable in den Systemvariablen.</param>
		/// <param name="formatters">Liste(n) von Ausgabeformaten für die Systemvariablen.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool GetValuesByIds(IList<short> ids, out IList<IVariableValue> values, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			// A single id with no types takes the single-read path. Any typed request or list of
			// several ids goes through the list read.
			if (ids.Count != 1 || (dataTypes != null && dataTypes.Count > 0))
			{
				return ReadValuesByList(ids, RequestKind.IdList, out values, dataTypes, formatters);
			}
			else
			{
				return GetValuesById(ids[0], out values, 1, dataTypes != null && dataTypes.Count > 0 ? dataTypes[0] : (ushort)0, formatters != null && formatters.Count > 0 ? formatters[0] : null);
			}
		}

		/// <summary>
		/// Liest angeforderte Namen und Werte der gewünschten Systemvariablen aus der Gegenstelle aus.
		/// </summary>
		/// <param name="index">Index der Systemvariable.</param>
		/// <param name="values">Liste der eingelesenen Wertobjekt(e).</param>
		/// <param name="numberOfVariables">Anzahl der Systemvariablen, von denen die Namen und Werte angefordert werden.</param>
		/// <param name="dataType">Datentyp/Datenformat innerhalb der Systemvariable.</param>
		/// <param name="formatter">Spezielles Ausgabeformat.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool GetValuesByIndex(short index, out IList<IVariableValue> values, short numberOfVariables = 1, ushort dataType = 0, string formatter = null)
		{
			if (dataType == 0 || IecTypeTable.GetSizeInBytes(dataType) >= 4)
			{
				return ReadValues(ConvertIndex(index), RequestKind.SingleByIndex, out values, numberOfVariables, dataType, formatter);
			}
			else
			{
				return ReadValuesByList(new List<short> { ConvertIndex(index) }, RequestKind.IndexList, out values, new List<ushort> { dataType }, formatter != null ? new List<string> { formatter } : null);
			}
		}

		/// <summary>
		/// Liest mehrere angeforderte Namen und Werte der gewünschten Systemvariablen aus der Gegenstelle aus.
		/// </summary>
		/// <param name="indexes">Liste von Indizes der Systemvariablen.</param>
		/// <param name="values">Liste der eingelesenen Wertobjekt(e).</param>
		/// <param name="dataTypes">Liste(n) von Datentypen der einzelnen Variable in den Systemvariablen.</param>
		/// <param name="formatters">Liste(n) von Ausgabeformaten für die Systemvariablen.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool GetValuesByIndexes(IList<short> indexes, out IList<IVariableValue> values, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			// A single index always takes the single-read path, whether or not types were given.
			if (indexes.Count != 1)
			{
				return ReadValuesByList(ConvertIndexList(indexes), RequestKind.IndexList, out values, dataTypes, formatters);
			}
			else
			{
				return GetValuesByIndex(indexes[0], out values, 1, dataTypes != null && dataTypes.Count > 0 ? dataTypes[0] : (ushort)0, formatters != null && formatters.Count > 0 ? formatters[0] : null);
			}
		}

		/// <summary>
		/// Liest ein Slot einer bestimmten Systemvariable aus.
		/// </summary>
		/// <param name="index">Index der Systemvariable</param>
		/// <param name="slot">Anzuzeigendes Slot</param>
		/// <param name="value">Slot-Wert.</param>
		/// <param name="dataType">Datentyp</param>
		/// <param name="formatter">Formatter</param>
		/// <returns>Erfolgsstatus des Lesevorgangs.</returns>
		public bool GetValueFromSlot(short index, byte slot, out IVariableValue value, ushort dataType = 0, string formatter = null)
		{
			value = null;

			// The layout is command, two-byte index, then the slot byte.
			byte[] data = new byte[4];
			EndianBitConverter.WriteByte(data, 0, (byte)RequestKind.Raw, isLittleEndian);
			EndianBitConverter.WriteInt16(data, 1, index, isLittleEndian);
			EndianBitConverter.WriteByte(data, 3, slot, isLittleEndian);

			IDeviceProtocolMessage response;
			protocol.SendRead(new DeviceProtocolMessage(0x0b, data, MessageType.ANSWER), out response);

			// A first answer byte of 0xFF marks a failed slot read.
			if ((byte)response.Data[0] == 0xFF)
			{
				LogError(EncodedStrings.DecodeString(43512), null);
				return false;
			}

			// Only one value is decoded, starting right after the first answer byte.
			value = new ChannelLabelValue(dataType != 0 ? dataType : (ushort)response.Data[0], isLittleEndian, response.Data, 1, 0, formatter);

			return true;
		}

		/// <summary>
		/// Schreibt Wert des Wertobjektes in der gewünschten Systemvariablen mit angefragter ID.
		/// </summary>
		/// <param name="id">Identifier der Systemvariable.</param>
		/// <param name="value">Wertobjekt.</param>
		/// <param name="status">Status des Schreibvorganges.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool SetValueById(short id, IVariableValue value, out byte status)
		{
			return WriteValue(id, defaultCommand | AccessFlags.Write, value, out status);
		}

		/// <summary>
		/// Schreibt Wert der gewünschten Systemvariablen mit angefragtem Index.
		/// </summary>
		/// <param name="index">Index der Systemvariable.</param>
		/// <param name="value">Wertobjekt.</param>
		/// <param name="status">Status des Schreibvorganges.</param>
		/// <returns>Gibt true für erfolgreichen Variablenzugriff zurück; false bei nicht erfolgreichem Zugriff.</returns>
		public bool SetValueByIndex(short index, IVariableValue value, out byte status)
		{
			// The Write flag is added to the default flags, as for the write by id.
			return WriteValue(ConvertIndex(index), defaultCommand | AccessFlags.Write, value, out status);
		}

		/// <summary>
		/// Schreibt ein Slot einer bestimmten Systemvariablen.
		/// </summary>
		/// <param name="index">Index der Systemvariable.</param>
		/// <param name="slot">Anzuschreibendes Slot.</param>
		/// <param name="value">Wert.</param>
		/// <param name="status">Status des Schreibvorganges.</param>
		/// <returns>Erfolgsstatus des Schreibvorganges.</returns>
		public bool SetValueToSlot(short index, byte slot, IVariableValue value, out byte status)
		{
			// The index is passed as given, without ConvertIndex.
			return WriteValue(index, defaultCommand | AccessFlags.Write | AccessFlags.WithSlot, value, out status, 0, slot);
		}

		/// <summary>
		/// Liest mehrere angeforderte Namen und Werte der gewünschten Systemvariablen aus der Gegenstelle aus.
		/// Erstellt aus den final im Speicher liegenden Daten die entsprechenden Objekte.
		/// </summary>
		/// <param name="ids">Liste der Identifikatoren der einzulesenden Systemvariablen bzw. Indizes der einzulesenden Systemvariablen.</param>
		/// <param name="command">MELVORA-Protokollkommando.</param>
		/// <param name="values">Liste der eingelesenen Wertobjekt(e).</param>
		/// <param name="dataTypes">Liste der Datentypen bzw. null. Muss dieselbe Länge wie <code>ids</code> haben.</param>
		/// <param name="formatters">Liste der Formatter bzw. null. Muss dieselbe Länge wie <code>ids</code> haben.</param>
		/// <returns>Erfolgsstatus des Lesevorgangs.</returns>
		private bool ReadValuesByList(IList<short> ids, RequestKind command, out IList<IVariableValue> values, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			// Anzahl der gleichzeitig zu lesenden Werte aus dem Protokollstandard
			int blockSize = 10;

			// Get modifyable lists
			List<short> idList = new List<short>(ids);
			// Copies are made so the caller's lists are never changed by the clearing and
			// refilling below.
			List<ushort> dataTypeList = dataTypes == null ? null : new List<ushort>(dataTypes);
			List<string> formatterList = formatters == null ? null : new List<string>(formatters);

			// Initalize final list
			List<IVariableValue> result = new List<IVariableValue>();
			// values is set this early so it is assigned on every return path, including the early
			// returns.
			values = result;

			// When data types are important we have to
			// read every value with different protocols
			// due to the constraint to read data in
			// one step (only as enhanced read)
			IList<int> separateIndexes = null;
			IList<IVariableValue> separateValues = null;
			if (dataTypes != null)
			{
				separateIndexes = new List<int>();
				separateValues = new List<IVariableValue>();
				// The copies are emptied and refilled with only the entries whose type is smaller
				// than 4 bytes. Those go through the block read, and the larger ones are read one
				// by one below.
				idList.Clear();
				dataTypeList.Clear();
				if (formatterList != null)
				{
					formatterList.Clear();
				}

				RequestKind singleCommand;
				switch (command)
				{
					case RequestKind.IndexList:
						singleCommand = RequestKind.SingleByIndex;
						break;

					case RequestKind.IdList:
						singleCommand = RequestKind.SingleById;
						break;

					default:
						singleCommand = command;
						break;
				}

				for (int i = 0; i < ids.Count; i++)
				{
					if (IecTypeTable.GetSizeInBytes(dataTypes[i]) >= 4)
					{
						separateIndexes.Add(i);

						string formatter;
						if (formatters != null)
						{
							formatter = formatters[i];
						}
						else
						{
							formatter = null;
						}

						IList<IVariableValue> singleValues;
						// A single failed read ends the whole call. The caller then gets result,
						// which at this point is still empty.
						if (!ReadValues(ids[i], singleCommand, out singleValues, 1, dataTypes[i], formatter))
						{
							return false;
						}

						separateValues.Add(singleValues[0]);
					}
					else
					{
						idList.Add(ids[i]);
						dataTypeList.Add(dataTypes[i]);
						if (formatterList != null)
						{
							formatterList.Add(formatters[i]);
						}
					}
				}
			}

			// Ids are sent in blocks of at most blockSize, so 23 ids become requests of 10, 10 and
			// 3. The three GetRange calls use the same start and length, so idList, dataTypeList
			// and formatterList must stay equally long.
			for (int i = 0; i < idList.Count; i += blockSize)
			{
				List<short> blockIds = idList.GetRange(i, Math.Min(blockSize, idList.Count - i));
				List<ushort> blockDataTypes = dataTypeList == null ? null : dataTypeList.GetRange(i, Math.Min(blockSize, idList.Count - i));
				List<string> blockFormatters = formatterList == null ? null : formatterList.GetRange(i, Math.Min(blockSize, idList.Count - i));

				IList<IVariableValue> blockValues = new List<IVariableValue>();
				// If any block fails, the method returns false. values then still points at result
				// and holds only the blocks read before the failure.
				if (!ReadValueBlock(blockIds, command, out blockValues, blockDataTypes, blockFormatters))
				{
					return false;
				}

				result.AddRange(blockValues);
			}

			// The block results in result skip the ids that were read singly, so the original
			// order is rebuilt here. With ids A,B,C,D where only B was read singly,
			// separateIndexes is {1}, result is A,C,D and merged becomes A,B,C,D. This relies on
			// separateIndexes being ascending, which the loop above guarantees.
			if (separateIndexes != null)
			{
				int separateIndex = 0;
				int blockIndex = 0;
				List<IVariableValue> merged = new List<IVariableValue>();
				for (int i = 0; i < ids.Count; i++)
				{
					if (separateIndex < separateIndexes.Count && separateIndexes[separateIndex] == i)
					{
						merged.Add(separateValues[separateIndex]);
						separateIndex++;
					}
					else
					{
						merged.Add(result[blockIndex]);
						blockIndex++;
					}
				}

				values = merged;
			}

			return true;
		}

		/// <summary>
		/// Liest mehrere angeforderte Datenwerte der gewünschten Systemvariablen aus der Gegenstelle aus.
		/// Erstellt aus den final im Speicher liegenden Daten die entsprechenden Objekte.
		/// </summary>
		/// <param name="ids">Liste der Identifikatoren der einzulesenden Systemvariablen bzw. Indizes der einzulesenden Systemvariablen.</param>
		/// <param name="command">MELVORA-Protokollkommando.</param>
		/// <param name="values">Liste der eingelesenen Wertobjekt(e).</param>
		/// <param name="dataTypes">Liste der Datentypen bzw. null. Muss dieselbe Länge wie <code>ids</code> haben.</param>
		/// <param name="formatters">Liste der Formatter bzw. null. Muss dieselbe Länge wie <code>ids</code> haben.</param>
		/// <returns>Erfolgsstatus des Lesevorgangs.</returns>
		private bool ReadValueBlock(IList<short> ids, RequestKind command, out IList<IVariableValue> values, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			values = null;

			// The layout is command, count, sequence, then two bytes per id, so 10 ids give 23
			// bytes. The count is written as a single byte, which works because blocks never
			// exceed blockSize.
			byte[] data = new byte[3 + 2 * ids.Count];
			// Every block request uses a fresh sequence number. The byte counter wraps from 255 to
			// 0 without an error.
			byte sequence = sequenceNumber++;
			EndianBitConverter.WriteByte(data, 0, (byte)command, isLittleEndian);
			EndianBitConverter.WriteByte(data, 1, (byte)ids.Count, isLittleEndian);
			EndianBitConverter.WriteByte(data, 2, sequence, isLittleEndian);

			for (int i = 0; i < ids.Count; i++)
			{
				EndianBitConverter.WriteInt16(data, 3 + i * 2, ids[i], isLittleEndian);
			}

			IDeviceProtocolMessage response;
			protocol.SendRead(new DeviceProtocolMessage(0x0b, data, MessageType.ANSWER), out response);

			// The answer must echo the sequence number in its first byte. A one-byte answer
			// carries no values and is treated as a failure too.
			if (response.Data[0] != sequence || response.Data.Length == 1)
			{
				LogError(EncodedStrings.DecodeString(43547), null);
				return false;
			}

			values = new List<IVariableValue>();

			int offset = 1;
			int position = 0;
			// Decoding stops at whichever runs out first: the answer bytes or the requested ids.
			while (offset < response.Data.Length && position < ids.Count)
			{
				// Without a type list, every value in the block is decoded as type 0x0007.
				ushort dataType = 0x0007;

				string formatter = null;

				if (dataTypes != null)
				{
					dataType = dataTypes[position];
				}

				if (formatters != null)
				{
					formatter = formatters[position];
				}

				// Types of one byte are preceded by an extra byte in the answer, which is skipped
				// before decoding.
				if (IecTypeTable.GetSizeInBytes(dataType) == 1)
				{
					offset++;
				}

				ChannelLabelValue variable = new ChannelLabelValue(dataType, isLittleEndian, response.Data, offset, 0, formatter);
				// A value that decodes to no bytes would never move offset forward, so the read
				// stops there instead of looping.
				if (variable.ValueAsBinary.Length == 0)
				{
					return false;
				}

				offset += variable.ValueAsBinary.Length;
				values.Add(variable);

				position++;
			}

			return true;
		}

		/// <summary>
		/// Liest Namen und Werte der gewünschten Systemvariable aus der Gegenstelle aus.
		/// </summary>
		/// <param name="id">Identifikator der Systemvariablen bzw. Index der einzulesenden Systemvariablen.</param>
		/// <param name="command">MELVORA-Protokollkommando.</param>
		/// <param name="values">Liste(n) der Wertobjekt(e).</param>
		/// <param name="count">Anzahl der Variablen.</param>
		/// <param name="dataType">Datentyp/Datenformat innerhalb der Systemvariable</param>
		/// <param name="formatter">Spezielles Ausgabeformat.</param>
		/// <returns>Erfolgsstatus des Lesevorgangs.</returns>
		private bool ReadValues(short id, RequestKind command, out IList<IVariableValue> values, short count, ushort dataType = 0, string formatter = null)
		{
			values = null;

			// The request is command plus a two-byte id. A count is appended only when more than
			// one variable is wanted, giving 5 bytes.
			byte[] data = new byte[3];
			if (count > 1)
			{
				data = new byte[5];
			}
			EndianBitConverter.WriteByte(data, 0, (byte)command, isLittleEndian);
			EndianBitConverter.WriteInt16(data, 1, id, isLittleEndian);

			if (count > 1)
			{
				EndianBitConverter.WriteInt16(data, 3, count, isLittleEndian);
			}

			IDeviceProtocolMessage response;
			protocol.SendRead(new DeviceProtocolMessage(0x0b, data, MessageType.ANSWER), out response);

			// A first answer byte of 0xFF marks a failed read.
			if ((byte)response.Data[0] == 0xFF)
			{
				LogError(EncodedStrings.DecodeString(43610), null);
				return false;
			}

			values = new List<IVariableValue>();

			int offset = 1;
			// Values are decoded back to back until the answer is used up. Each value starts right
			// where the previous one ended.
			while (offset < response.Data.Length)
			{
				// Without an explicit type, the first answer byte is used as the type code for
				// every value.
				ChannelLabelValue variable = new ChannelLabelValue(dataType != 0 ? dataType : (ushort)response.Data[0], isLittleEndian, response.Data, offset, 0, formatter);
				if (variable.ValueAsBinary.Length == 0)
				{
					return false;
				}

				offset += variable.ValueAsBinary.Length;
				values.Add(variable);
			}

			return true;
		}

		/// <summary>
		/// Schreibt Wert des Wertobjektes in die gewünschten Systemvariablen mit der angefragten ID.
		/// </summary>
		/// <param name="id">Identifier der Systemvariable bzw. Index der Systemvariable.</param>
		/// <param name="command">MELVORA-Protokollkommando.</param>
		/// <param name="value">Wertobjekt.</param>
		/// <param name="status">Status des Schreibvorganges.</param>
		/// <param name="variableNumber">Nummer der Variablen innerhalb der Systemvariable.</param>
		/// <param name="slot">Slot, in welches zu schreiben ist.</param>
		/// <returns>Erfolgsstatus des Schreibvorganges.</returns>
		private bool WriteValue(short id, AccessFlags command, IVariableValue value, out byte status, ushort variableNumber = 0x00, byte slot = 0x00)
		{
			byte[] data = null;
			// WithDataType is tested before WithSlot, so a command with both flags uses the typed
			// layout and the slot is not sent.
			if ((command & AccessFlags.WithDataType) == AccessFlags.WithDataType)
			{
				// The typed layout is command, two-byte id, two-byte variable number, then the raw
				// value bytes.
				data = new byte[5 + value.ValueAsBinary.Length];
				EndianBitConverter.WriteByte(data, 0, (byte)command, isLittleEndian);
				EndianBitConverter.WriteInt16(data, 1, id, isLittleEndian);
				EndianBitConverter.WriteUInt16(data, 3, variableNumber, isLittleEndian);

				for (int i = 0; i < value.ValueAsBinary.Length; i++)
				{
					data[i + 5] = value.ValueAsBinary[i];
				}
			}
			else if ((command & AccessFlags.WithSlot) == AccessFlags.WithSlot)
			{
				// The slot layout is command, two-byte id, one slot byte, then the raw value
				// bytes.
				data = new byte[4 + value.ValueAsBinary.Length];
				EndianBitConverter.WriteByte(data, 0, (byte)command, isLittleEndian);
				EndianBitConverter.WriteInt16(data, 1, id, isLittleEndian);
				EndianBitConverter.WriteByte(data, 3, slot, isLittleEndian);

				for (int i = 0; i < value.ValueAsBinary.Length; i++)
				{
					data[i + 4] = value.ValueAsBinary[i];
				}
			}
			else
			{
				// The plain layout is command, two-byte id, then the raw value bytes.
				data = new byte[3 + value.ValueAsBinary.Length];
				EndianBitConverter.WriteByte(data, 0, (byte)command, isLittleEndian);
				EndianBitConverter.WriteInt16(data, 1, id, isLittleEndian);

				for (int i = 0; i < value.ValueAsBinary.Length; i++)
				{
					data[i + 3] = value.ValueAsBinary[i];
				}
			}

			IDeviceProtocolMessage response;
			protocol.SendWriteWithResponse(new DeviceProtocolMessage(0x0b, data, MessageType.ANSWER), out response);
			// The first answer byte is the controller's status, and only 0 counts as success. The
			// status is returned to the caller either way.
			status = response.Data[0];

			if (status == 0)
			{
				return true;
			}

			LogError(EncodedStrings.DecodeString(43661), null);
			return false;
		}
	}
}
