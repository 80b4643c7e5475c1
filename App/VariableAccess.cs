/*
 * Reads and writes device variables addressed by module, table and row triples through a
 * synchronous device protocol. Every request starts with a command code and the client's instance
 * number. It is sent with SendRead in a DeviceProtocolMessage built with 105, and the reply's
 * first byte is taken as a signed status for HandleErrorCode to judge. Single-value writes and
 * multi-variable reads use the byte order in isLittleEndian, while the batch write and the
 * reference lookup build their requests high byte first. References returned by the device are
 * rebuilt through the injected reference factory.
 */
namespace App
{
    using System.Text;

    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Transport.HMI.Object;

    public class VariableAccess : ProtocolClientBase, IDataAccessObject
    {
        /// <summary>
        /// Used only by GetMtr, to turn reply bytes into reference objects.
        /// </summary>
        private readonly IReferenceFactory referenceFactory;

        public VariableAccess(ISyncDeviceProtocol protocol, IReferenceFactory referenceFactory, ILogger logger, short instance = 0, ushort maxDataLength = 512)
            : base(protocol, logger, instance, maxDataLength)
        {
            this.referenceFactory = referenceFactory;
        }

        /// <summary>
        /// The request puts command 4 in byte 0, instance in bytes 1-2, module in 3-4, table in
        /// 5-6, row in 7-8 and the value length in 9-10, then the value from byte 11; a 3-byte
        /// value gives a 14-byte request. Returns true when HandleErrorCode reports no error.
        /// </summary>
        public bool SetVariableValue(IMtrReference mtr, byte[] value, out sbyte status)
        {
            byte[] data = new byte[11 + value.Length];
            EndianBitConverter.WriteByte(data, 0, (byte)VariableCommand.SetVariableValue2, isLittleEndian);
            EndianBitConverter.WriteInt16(data, 1, instance, isLittleEndian);
            EndianBitConverter.WriteInt16(data, 3, mtr.Module, isLittleEndian);
            EndianBitConverter.WriteInt16(data, 5, mtr.Table, isLittleEndian);
            EndianBitConverter.WriteInt16(data, 7, mtr.Row, isLittleEndian);
            EndianBitConverter.WriteUInt16(data, 9, (ushort)value.Length, isLittleEndian);
            for (int i = 0; i < value.Length; i++)
            {
                data[i + 11] = value[i];
            }

            IDeviceProtocolMessage answer;
            protocol.SendRead(new DeviceProtocolMessage(105, data, MessageType.ANSWER), out answer, 0);
            status = EndianBitConverter.ToSByte(answer.Data[0]);

            return !HandleErrorCode(status, "UnableToSetVariableValue");
        }

        /// <summary>
        /// Writes several values in one request. Unequal counts of references and values throw
        /// before anything is sent.
        /// </summary>
        public bool SetVariablesValues(System.Collections.Generic.IList<IMtrReference> mtrs, System.Collections.Generic.IList<string> values, out sbyte status)
        {
            status = 0;
            int count = mtrs.Count;
            if (count != values.Count)
            {
                throw new System.IO.InvalidDataException("Not equal number of references and values in batch request");
            }

            // The header is the command code, the instance high byte then low byte, and four zero
            // bytes, seven bytes in all.
            System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>
                                                             {
                                                                 (byte)VariableCommand.SetVariablesValues2, 
                                                                 (byte)(instance >> 8), 
                                                                 (byte)(instance & 255), 
                                                                 0, 
                                                                 0, 
                                                                 0, 
                                                                 0
                                                             };
            for (int i = 0; i < count; i++)
            {
                // Each entry's module, table and row go high byte first, six bytes regardless of
                // isLittleEndian.
                data.Add((byte)((mtrs[i].Module >> 8) & 255));
                data.Add((byte)(mtrs[i].Module & 255));
                data.Add((byte)((mtrs[i].Table >> 8) & 255));
                data.Add((byte)(mtrs[i].Table & 255));
                data.Add((byte)((mtrs[i].Row >> 8) & 255));
                data.Add((byte)(mtrs[i].Row & 255));
                string text = values[i];
                int i2 = 0;
                // Each char is cast to a byte, which keeps only its low 8 bits, and a 0 byte ends
                // the value: "12" adds 0x31, 0x32, 0x00. An empty string adds just the terminator.
                while (i2 < text.Length)
                {
                    char c = text[i2];
                    data.Add((byte)c);
                    i2++;
                }

                data.Add(0);
            }

            IDeviceProtocolMessage answer;
            protocol.SendRead(new DeviceProtocolMessage(105, data.ToArray(), MessageType.ANSWER), out answer, 0);
            status = EndianBitConverter.ToSByte(answer.Data[0]);
            return !HandleErrorCode(status, "UnableToSetVariableValue");
        }

        /// <summary>
        /// Looks up one reference per criterion. mtrs stays null unless the status passes and the
        /// reply holds a status byte plus six bytes per criterion, so two criteria need at least 13
        /// bytes.
        /// </summary>
        public bool GetVariableMtrs(System.Collections.Generic.IList<IMtnReference> criteria, out System.Collections.Generic.List<IMtrReference> mtrs, out sbyte status)
        {
            mtrs = null;
            int count = criteria.Count;
            // The header is the command code, the instance and the criteria count, each written
            // high byte first.
            System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>
                {
                    (byte)VariableCommand.GetVariableMtrs2, 
                    (byte)((instance >> 8) & 255), 
                    (byte)(instance & 255), 
                    (byte)(count >> 8), 
                    (byte)(count & 255)
                };
            for (int i = 0; i < count; i++)
            {
                data.Add((byte)((criteria[i].Module >> 8) & 255));
                data.Add((byte)(criteria[i].Module & 255));
                data.Add((byte)((criteria[i].Table >> 8) & 255));
                data.Add((byte)(criteria[i].Table & 255));
                // A null name adds no bytes, so that entry is just module, table and the 0
                // terminator.
                if (criteria[i].Name != null)
                {
                    data.AddRange(Encoding.UTF8.GetBytes(criteria[i].Name));
                }

                data.Add(0);
            }

            IDeviceProtocolMessage answer;
            protocol.SendRead(new DeviceProtocolMessage(105, data.ToArray(), MessageType.ANSWER), out answer, 0);
            status = EndianBitConverter.ToSByte(answer.Data[0]);
            if (HandleErrorCode(status, "UnableToGetListOfVariables") || answer.Data.Length < 1 + count * 6)
            {
                return false;
            }

            mtrs = new System.Collections.Generic.List<IMtrReference>();
            int offset = 1;
            // Reply references are decoded with isLittleEndian, unlike the request. They are read
            // in criteria order at offsets 1, 7, 13 and so on.
            for (int j = 0; j < count; j++)
            {
                IMtrReference item;
                GetMtr(answer.Data, offset, out item, isLittleEndian);
                mtrs.Add(item);
                offset += 6;
            }

            return true;
        }

        /// <summary>
        /// The request puts command 9 in byte 0, instance at 1, maxDataLength at 3 and four zero
        /// bytes at 5-8, then six bytes per reference from byte 9. Two references give 21 bytes,
        /// with the second at offset 15.
        /// </summary>
        public bool GetVariables(System.Collections.Generic.IList<IMtrReference> mtrs, out System.Collections.Generic.IList<ushort> variableTypes, out System.Collections.Generic.IList<byte[]> values, out sbyte status)
        {
            byte[] data = new byte[9 + mtrs.Count * 6];
            EndianBitConverter.WriteByte(data, 0, (byte)VariableCommand.GetVariables2, isLittleEndian);
            EndianBitConverter.WriteInt16(data, 1, instance, isLittleEndian);
            EndianBitConverter.WriteUInt16(data, 3, maxDataLength, isLittleEndian);
            EndianBitConverter.WriteInt32(data, 5, 0, isLittleEndian);
            for (int i = 0; i < mtrs.Count; i++)
            {
                SetMtr(data, i * 6 + 9, mtrs[i], isLittleEndian);
            }

            IDeviceProtocolMessage answer;
            protocol.SendRead(new DeviceProtocolMessage(105, data, MessageType.ANSWER), out answer, 0);
            status = EndianBitConverter.ToSByte(answer.Data[0]);
            bool flag;
            // An error status, or a reply shorter than six bytes, returns false with both lists
            // null.
            if (HandleErrorCode(status, "WriteVariableValuesCommandError") || answer.Data.Length < 6)
            {
                values = null;
                variableTypes = null;
                flag = false;
            }
            else
            {
                values = new System.Collections.Generic.List<byte[]>();
                variableTypes = new System.Collections.Generic.List<ushort>();
                // num2 is the read position after the status byte and num3 counts decoded entries.
                // Each entry is a 2-byte value length num4, a 2-byte type num5, then num4 value
                // bytes.
                int num2 = 1;
                int num3 = 0;
                while (num3 < mtrs.Count)
                {
                    if (answer.Data.Length < num2 + 4)
                    {
                        return false;
                    }

                    ushort num4 = EndianBitConverter.ReadUInt16(answer.Data, num2, isLittleEndian);
                    ushort num5 = EndianBitConverter.ReadUInt16(answer.Data, num2 + 2, isLittleEndian);
                    num2 += 4;
                    // A truncated entry returns false with the lists already partly filled. The
                    // 4-byte header is checked above and the length of the data is checked here.
                    if (answer.Data.Length < num2 + (int)num4)
                    {
                        return false;
                    }

                    byte[] array = new byte[(int)num4];
                    for (int j = 0; j < (int)num4; j++)
                    {
                        array[j] = answer.Data[num2 + j];
                    }

                    // Entries are taken in request order. An entry at offset 1 with length 3 holds
                    // its value at bytes 5-7, and the next entry starts at 8.
                    variableTypes.Add(num5);
                    values.Add(array);
                    num2 += num4;
                    num3++;
                }
                flag = true;
            }

            return flag;

        }

        /// <summary>
        /// Writes the six-byte reference layout used by GetVariables: module, table and row at
        /// offset, offset + 2 and offset + 4.
        /// </summary>
        private static void SetMtr(byte[] data, int offset, IMtrReference mtr, bool littleEndian)
        {
            EndianBitConverter.WriteInt16(data, offset, mtr.Module, littleEndian);
            EndianBitConverter.WriteInt16(data, offset + 2, mtr.Table, littleEndian);
            EndianBitConverter.WriteInt16(data, offset + 4, mtr.Row, littleEndian);
        }

        /// <summary>
        /// Reads the same six-byte layout and builds the reference through referenceFactory, which
        /// is why this is an instance method.
        /// </summary>
        private void GetMtr(byte[] data, int offset, out IMtrReference mtr, bool littleEndian)
        {
            mtr = this.referenceFactory.CreateHmiMtrReference(EndianBitConverter.ReadInt16(data, offset, littleEndian), EndianBitConverter.ReadInt16(data, offset + 2, littleEndian), EndianBitConverter.ReadInt16(data, offset + 4, littleEndian));
        }

        /// <summary>
        /// Values written to byte 0 of each variable request.
        /// </summary>
        private enum VariableCommand
        {
            SetVariableValue2 = 4,
            GetVariableMtrs2 = 8,
            GetVariables2 = 9,
            SetVariablesValues2 = 10
        }
    }
}
